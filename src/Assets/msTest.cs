/*
 * A Unity MonoBehaviour that sets the settings database path and creates the settings store when
 * its Awake runs. It then starts the syvelin GUI system and shows an error row, and it shuts the
 * GUI system down in OnDestroy. Most of the class is static factories. Each one makes a
 * GameObject, adds one widget component and takes its syvelinController. It sizes the widget from
 * the main camera's world view and msUtility.CalculateHeightRow, puts it on the main layer,
 * usually aligns it and calls Update, and returns the controller. The factories read mainCamera,
 * mainLayerID and skin from syvelin.Unity.Gui.System, and Awake calls Init before its first
 * factory call, create_errorRow. A few private instance methods build sample screens out of these
 * widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class msTest : MonoBehaviour
{

	static syvelinGui3dLoginProEvent _syvelinGui3dLoginProEvent = null;
	static syvelinGui3dNumericPadProNumberEvent _syvelinGui3dNumericPadProNumberEvent = null;
	static syvelinGui3dDaysProControllerEvent _syvelinGui3dDaysProControllerEvent = null;
	static syvelinGui3dTabProEvent _syvelinGui3dTabProEvent = null;

	// Use this for initialization
	void Awake ()
	{

		// Any exception from storage or GUI setup is caught and written to syvelin.Console rather
		// than propagated. A throw from Setting.Create therefore also skips Init and
		// create_errorRow, and the component keeps running with no GUI system started.
		try {
			// The database path is the user-data directory, the platform separator character and
			// the file name, joined in that order. It is assigned before Setting.Create so that
			// Create runs with the path already in place.
			syvelin.Storage.Data.Setting.pathDb = syvelin.Globals.DirectoryUserData
				+ syvelin.Globals.DirectorySeparatorChar + "setting.eden";
			syvelin.Storage.Data.Setting.Create ();
			// Init is given this component, the value 60, true and the Eve skin. It runs before
			// create_errorRow because that factory, like every factory below, reads mainCamera and
			// mainLayerID from syvelin.Unity.Gui.System.
			syvelin.Unity.Gui.System.Init (this, 60, true, syvelinEGui3dSkinPro.Eve);
			// The returned controller is discarded. The row lives on as its GameObject in the
			// scene, not through any reference held by this class.
			create_errorRow ();
		} catch (System.Exception e) {
			syvelin.Console.WriteLine (e);
		}
	}

	/// <summary>
	/// Counterpart of Awake: it terminates the GUI system that Awake initialized. Any exception is
	/// logged, so destruction of the component is not interrupted.
	/// </summary>
	void OnDestroy ()
	{
		try {
			syvelin.Unity.Gui.System.Term ();
		} catch (System.Exception e) {
			syvelin.Console.WriteLine (e);
		}
	}

	/// <summary>
	/// Builds a draggable MyItem labelled "Eve Row", 1.5 by 0.15 world units, on the main layer and
	/// centred on screen. The controller comes from the component's syvelinController after
	/// AddComponent.
	/// </summary>
	void create_myitem ()
	{
		GameObject go = syvelin.Unity.Gui.System.CreateObject ();
		MyItem sc = go.AddComponent<MyItem> ();
		IMyItemController item = sc.syvelinController;

		item.label = "Eve Row";
		item.item.isDraggable = true;
		item.item.size = new Vector3 (1.5f, 0.15f, 0);
		item.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		item.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
	}

	/// <summary>
	/// Fills a full-screen pop-up with a vertical, scrollable list of 30 rows: 10 pulse rows, then
	/// 10 lock rows, then 10 slider rows. Each group is named "0" to "9", so every name appears
	/// three times. oneItem is set to false on the pop-up before any rows are added.
	/// </summary>
	public void createPopUpListClassic ()
	{
		syvelinIGui3dEvePopUpProController popUp;

		popUp = create_popUp ();
		popUp.oneItem = false;
		popUp.list.scrollable = true;
		popUp.list.horizontal = false;

		for (int i = 0; i < 10; i++) {
			syvelinIGui3dBaseController item;

			item = create_rowPulse (i.ToString ());

			// This overrides the width the row factory gave. The factory width is worldViewDelta.x
			// - h + h/4, and here it becomes the pop-up's width, which create_popUp set to
			// worldViewDelta.x. Example: delta.x 4 and h 0.4 give 3.7 from the factory and 4 after
			// this line. The height stays one row.
			item.item.size = new Vector3 (popUp.item.size.x, msUtility.CalculateHeightRow ());
			item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

			// Update runs after the size and mesh changes so that they are applied before the row
			// is handed to the list with AddItem.
			item.Update ();
			popUp.list.AddItem (item);
		}

		for (int i = 0; i < 10; i++) {
			syvelinIGui3dBaseController item;

			item = create_rowLock (i.ToString ());

			item.item.size = new Vector3 (popUp.item.size.x, msUtility.CalculateHeightRow ());
			item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

			item.Update ();
			popUp.list.AddItem (item);
		}

		for (int i = 0; i < 10; i++) {
			syvelinIGui3dBaseController item;

			item = create_rowSlider (i.ToString ());

			item.item.size = new Vector3 (popUp.item.size.x, msUtility.CalculateHeightRow ());
			item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

			item.Update ();
			popUp.list.AddItem (item);
		}
	}


	///	<summary>
	///	Creates the EVE button matrix.
	///	</summary>
	///	<returns>
	///	The button matrix.
	///	</returns>
	///	<param name='parent'>
	///	Parent.
	///	</param>
	///	<param name='layerID'>
	///	Layer.
	///	</param>
	public static syvelinIGui3dEveButtonMatrixProController CreateButtonMatrix (Transform parent, int layerID)
	{
		// Unlike the factories below, this one creates its GameObject directly instead of through
		// Gui.System.CreateObject. It parents the object to the given transform and adds a unit
		// box collider, 1 by 1 with zero depth. Only the layer is set. No matrix cells are created
		// here, so the caller must call CreateMatrix, as CreateButtonMatrixTest does.
		GameObject go = new GameObject ("syvelin.Unity.ButtonMatrix");
		go.transform.parent = parent;

		BoxCollider boxCollider = go.AddComponent<BoxCollider> ();
		boxCollider.size = new Vector3 (1.0f, 1.0f, 0);

		syvelinGui3dEveButtonMatrixPro buttonmatrix = go.AddComponent<syvelinGui3dEveButtonMatrixPro> ();
		buttonmatrix.syvelinController.item.layer = layerID;

		return buttonmatrix.syvelinController;
	}

	///	<summary>
	///	Creates the EVE button matrix remote control.
	///	</summary>
	///	<returns>
	///	The button matrix remote control.
	///	</returns>
	///	<param name='parent'>
	///	Parent.
	///	</param>
	///	<param name='layerID'>
	///	Layer.
	///	</param>
	public static syvelinIGui3dEveRemoteControlButtonMatrixProController CreateButtonMatrixRemoteControl (Transform parent, int layerID)
	{
		// Same construction as CreateButtonMatrix, but it adds the remote-control variant of the
		// matrix component. It returns that variant's controller, with only its layer set.
		GameObject go = new GameObject ("syvelin.Unity.ButtonMatrixRemote");
		go.transform.parent = parent;

		BoxCollider boxCollider = go.AddComponent<BoxCollider> ();
		boxCollider.size = new Vector3 (1.0f, 1.0f, 0);

		syvelinGui3dEveRemoteControlButtonMatrixPro buttonmatrix = go.AddComponent<syvelinGui3dEveRemoteControlButtonMatrixPro> ();
		buttonmatrix.syvelinController.item.layer = layerID;

		return buttonmatrix.syvelinController;
	}

	///	<summary>
	///	Creates the EVE button matrix comes with object item.
	///	</summary>
	///	<returns>
	///	The button matrix comes with object item.
	///	</returns>
	public static syvelinIGui3dEveButtonMatrixProController CreateButtonMatrixTest ()
	{
		// Builds a button matrix on the main layer and creates its cells with CreateMatrix(6, 2).
		// It aligns the matrix to the top-left of the screen and then attaches a resize handle to
		// it.
		GameObject go = new GameObject ("syvelin.Unity.ButtonMatrix");
		go.transform.parent = go.transform;

		BoxCollider boxCollider = go.AddComponent<BoxCollider> ();
		boxCollider.size = new Vector3 (1.0f, 1.0f, 0);

		syvelinGui3dEveButtonMatrixPro buttonmatrix = go.AddComponent<syvelinGui3dEveButtonMatrixPro> ();
		buttonmatrix.syvelinController.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		// The cells are created before alignment, so AlignToScreen works on the matrix after its
		// contents exist.
		buttonmatrix.syvelinController.CreateMatrix (6, 2);
		buttonmatrix.syvelinController.item.AlignToScreen (syvelinAlignUtility.EMode.TopLeft);

		// The resize controller that is returned is not kept here. It stays bound to the matrix
		// through AttachTo inside attactToResize.
		attactToResize (buttonmatrix.syvelinController);

		return buttonmatrix.syvelinController;
	}




	/// <summary>
	/// Createsthe main list.
	/// </summary>
	/// <returns>EVE's main EVE List controller.</returns>
	public static syvelinIGui3dEveMainListProController create_mainList () 
	{ 
		// Only the layer and the object name are set. No size, alignment or Update call is made,
		// so the caller has to lay the list out.
		GameObject go = syvelin.Unity.Gui.System.CreateObject();
		syvelinGui3dEveMainListPro b = go.AddComponent<syvelinGui3dEveMainListPro>();
		syvelinIGui3dEveMainListProController controler = b.syvelinController; 
		
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.name = "mainList"; 
		return controler; 
	}

	/// <summary>
	/// Createsthe pop up.
	/// </summary>
	/// <returns>EVE's  Pop up controller.</returns>
	public static syvelinIGui3dEvePopUpProController create_popUp () 
	{ 
		// Creates a pop-up covering the whole camera view, centres it, moves it to local z -0.001
		// and clears its text.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 

		syvelinGui3dEvePopUpPro p = go.AddComponent<syvelinGui3dEvePopUpPro>(); 

		syvelinIGui3dEvePopUpProController controler = p.syvelinController; 

		// The two-argument Vector3 constructor leaves z at 0. Width and height equal the camera's
		// world-view extent, so the pop-up spans the full view.
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		// This runs after AlignToScreen and changes only z. The centred x and y stay as they were,
		// and the pop-up sits slightly off the z = 0 plane used by the other widgets.
		controler.item.transform.localPosition = new Vector3(controler.item.transform.localPosition.x, controler.item.transform.localPosition.y, -0.001f);
		controler.text.text = string.Empty;
		// Update applies the emptied text. Rows added later to popUp.list, as in
		// createPopUpListClassic, do not depend on it.
		controler.text.Update (); 

		return controler; 
	} 

	/// <summary>
	/// Createsthe e list.
	/// </summary>
	/// <returns>EVE's EVE List controller.</returns>
	public static syvelinIGui3dEveListProController create_EveList () 
	{ 
		// Width comes from worldViewMax.x, not worldViewDelta.x as in the other factories. Height
		// is a fixed 2 world units, and the existing size.z is kept. The list is aligned top-left.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveListPro p = go.AddComponent<syvelinGui3dEveListPro>(); 
		syvelinIGui3dEveListProController controler = p.syvelinController; 

		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMax.x, 2, controler.item.size.z); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		controler.item.name = "EveList"; 
		return controler; 
	} 
	/// <summary>
	/// Createsthe eve row list.
	/// </summary>
	/// <returns>EVE's EVE Row List controller.</returns>
	public static syvelinIGui3dEveRowListProController create_eveRowList () 
	{ 
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowListPro p = go.AddComponent<syvelinGui3dEveRowListPro>(); 
		syvelinIGui3dEveRowListProController controler = p.syvelinController;
		 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		// The width leaves one row height free. Example: worldViewDelta.x 4 and CalculateHeightRow
		// 0.4 give 3.6 by 2. The current size.z is reused.
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), 2, controler.item.size.z); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		controler.item.name = "EveRowList"; 
		return controler; 
	} 

	/// <summary>
	/// Createsthe eve button preset.
	/// </summary>
	/// <returns>EVE's EVE Button Preset controller.</returns>
	public static syvelinIGui3dEveButtonPresetProController create_eveButtonPreset () 
	{ 
		// A square one row high on each side, centred. Update applies the size before the
		// controller is returned.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveButtonPresetPro p = go.AddComponent<syvelinGui3dEveButtonPresetPro>(); 
		syvelinIGui3dEveButtonPresetProController controler = p.syvelinController; 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID;
		 
		controler.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow()); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.item.name = "EvePresetButton"; 
		controler.Update (); 
		return controler; 
	} 


	/// <summary>
	/// Createsthe eve chronothermostat.
	/// </summary>
	/// <returns>EVE's EVE Chronothermostat controller.</returns>
	public static syvelinIGui3dEveChronothermostatProController create_eveChronothermostat (string name) 
	{ 
		// Full view width and 2 units high. The -0.001 here goes into the size's z component, not
		// into the position. The object name comes from the caller.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveChronothermostatPro p = go.AddComponent<syvelinGui3dEveChronothermostatPro>(); 
		syvelinIGui3dEveChronothermostatProController controler = p.syvelinController; 

		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2, -0.001f); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft); 
		controler.item.name = name; 
		return controler; 
	} 

	/// <summary>
	/// Createsthe eve tab list.
	/// </summary>
	/// <returns>EVE's EVE Tab List controller.</returns>
	public static syvelinIGui3dEveTabListProController create_eveTabList () 
	{ 
		// Builds a vertical tab list with an invisible background, no scroll bar, no outline and
		// centred items. It places the list explicitly instead of calling AlignToScreen.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveTabListPro p = go.AddComponent<syvelinGui3dEveTabListPro>(); 
		syvelinIGui3dEveTabListProController controler = p.syvelinController; 

		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		// A null texture and a colour with zero alpha leave the list's own mesh transparent, so
		// only its items show.
		controler.item.mesh.texture = null; 
		controler.item.mesh.color = new Color32(0, 0, 0, 0); 
		controler.list.horizontal = false;
		// Width is the view width minus one row height, with height 2 and depth 0. Example:
		// delta.x 4 and h 0.4 give 3.6 by 2.
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(), 2, 0);
		// x is shifted one row height in from the view's left edge, y is 1 plus the height just
		// set (3), and the current z is kept. Example: worldViewMin.x -2 and h 0.4 give x -1.6 and
		// y 3. The size must be set first, because y reads it.
		controler.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(),1 + controler.item.size.y,  controler.item.transform.position.z); 
		controler.list.scrollBar.item.isActive = false; 
		controler.list.outline = false; 
		controler.item.name = "tabList";
		controler.list.centerItems = true;
		return controler; 
	} 

	/// <summary>
	/// Createsthe row drop down.
	/// </summary>
	/// <returns>EVE's EVE Row Drop Down controller.</returns>
	public static syvelinIGui3dEveRowDropDownProController create_rowDropDown (string name) 
	{ 
		// Row pattern shared by most row factories below. Width is delta.x - h plus h/4, which is
		// delta.x - 0.75h. Height is one row, h. Font size is 0.3h and the text is shifted 0.25h
		// along x. Example: delta.x 4 and h 0.4 give 3.7 by 0.4, font 0.12 and offset 0.1. The
		// feedback bar is hidden, Update applies all this, and the caller's name is set last.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowDropDownPro p = go.AddComponent<syvelinGui3dEveRowDropDownPro>(); 
		syvelinIGui3dEveRowDropDownProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		// Update runs after every layout and text setting above, so the first build already uses
		// them. The name is assigned after it.
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe row pulse.
	/// </summary>
	/// <returns>EVE's EVE Pulse controller.</returns>
	public static syvelinIGui3dEveRowPulseProController create_rowPulse (string name) 
	{ 
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowPulsePro p = go.AddComponent<syvelinGui3dEveRowPulsePro>(); 
		syvelinIGui3dEveRowPulseProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		// The initial value, true, is set before Update so the first build shows it.
		controler.SetValue(true);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 


	/// <summary>
	/// A loader covering the whole view and centred, with the same font size and text offset as a
	/// row (0.3h and 0.25h). It gets no object name.
	/// </summary>
	public static syvelinIGui3dEveLoaderProController create_Loader () 
	{ 
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveLoaderPro p = go.AddComponent<syvelinGui3dEveLoaderPro>(); 
		syvelinIGui3dEveLoaderProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		// Update applies size, alignment and text settings together after all of them are
		// assigned.
		controler.Update (); 

		return controler; 
	}

	/// <summary>
	/// Createsthe row info color.
	/// </summary>
	/// <returns>EVE's EVE Row Info Color controller.</returns>
	public static syvelinIGui3dEveRowInfoColorProController create_rowInfoColor (string name) 
	{ 
		// Follows the row pattern described at create_rowDropDown: 0.75h narrower than the view,
		// one row high, with its feedback bar hidden.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowInfoColorPro p = go.AddComponent<syvelinGui3dEveRowInfoColorPro>(); 
		syvelinIGui3dEveRowInfoColorProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe row info color text.
	/// </summary>
	/// <returns>EVE's EVE Row Info Color Text controller.</returns>
	public static syvelinIGui3dEveRowInfoColorTextProController create_rowInfoColorText (string name) 
	{ 
		// Same row pattern as create_rowInfoColor, applied to the text variant of the info-colour
		// row.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowInfoColorTextPro p = go.AddComponent<syvelinGui3dEveRowInfoColorTextPro>(); 
		syvelinIGui3dEveRowInfoColorTextProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe row switch.
	/// </summary>
	/// <returns>EVE's EVE Row Switch controller.</returns>
	public static syvelinIGui3dEveRowSwitchProController create_rowSwitch (string name) 
	{ 
		// Row pattern plus an initial value of false, set before Update and before the feedback
		// bar is hidden.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowSwitchPro p = go.AddComponent<syvelinGui3dEveRowSwitchPro>(); 
		syvelinIGui3dEveRowSwitchProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.SetValue(false);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe day.
	/// </summary>
	/// <returns>EVE's EVE Day controller.</returns>
	public static syvelinIGui3dEveDaysProController create_eveDay ()
	{ 
		// Row-pattern size and centring, but the text is cleared instead of given a font size and
		// offset. The object name is always "eveDay".
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveDaysPro p = go.AddComponent<syvelinGui3dEveDaysPro>(); 
		syvelinIGui3dEveDaysProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();

		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.text = string.Empty;
		controler.Update (); 
		controler.item.name = "eveDay";
		return controler; 
	} 

	/// <summary>
	/// Createsthe row scenario.
	/// </summary>
	/// <returns>EVE's EVE Row Scenario controller.</returns>
	public static syvelinIGui3dEveRowScenarioProController create_rowScenario (string name) 
	{ 
		// Row pattern with the feedback bar hidden and no initial value set.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowScenarioPro p = go.AddComponent<syvelinGui3dEveRowScenarioPro>(); 
		syvelinIGui3dEveRowScenarioProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 
	
	/// <summary>
	/// Createsthe row shutter.
	/// </summary>
	/// <returns>EVE's EVE Row Shutter controller.</returns>
	public static syvelinIGui3dEveRowShutterProController create_rowShutter (string name) 
	{ 
		// Row pattern, with SetValue(1) as the initial value before Update.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowShutterPro p = go.AddComponent<syvelinGui3dEveRowShutterPro>(); 
		syvelinIGui3dEveRowShutterProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();

		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.SetValue(1);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe row slider.
	/// </summary>
	/// <returns>EVE's EVE Row Slider controller.</returns>
	public static syvelinIGui3dEveRowSliderProController create_rowSlider (string name) 
	{ 
		// Row pattern with the feedback bar hidden. createPopUpListClassic calls this and then
		// overrides the width to the pop-up's.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowSliderPro p = go.AddComponent<syvelinGui3dEveRowSliderPro>(); 
		syvelinIGui3dEveRowSliderProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();

		
		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe row seeker.
	/// </summary>
	/// <returns>EVE's EVE Row Seeker controller.</returns>
	public static syvelinIGui3dEveRowSeekerProController create_rowSeeker (string name) 
	{ 
		// Row pattern with the feedback bar hidden and no initial value.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowSeekerPro p = go.AddComponent<syvelinGui3dEveRowSeekerPro>(); 
		syvelinIGui3dEveRowSeekerProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		
		
		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Row pattern plus the tuner's numeric setup: minValue, maxValue, increment, numberOfDigit and
	/// measurementUnit are copied unchanged from the arguments. None of them is checked here, so a
	/// minValue above maxValue or a zero increment reaches the controller as given.
	/// </summary>
	public static syvelinIGui3dEveRowTunerProController create_rowTuner (string name, float minValue, float maxValue, float increment, int numberOfDigit, string measurementUnit) 
	{ 
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRowTunerPro p = go.AddComponent<syvelinGui3dEveRowTunerPro> (); 
		syvelinIGui3dEveRowTunerProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
	
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.minValue = minValue;
		controler.maxValue = maxValue;
		controler.increment = increment;
		controler.numberOfDigit = numberOfDigit;
		controler.measurementUnit = measurementUnit;
		// Update comes after the range, step, digit count and unit are set, so the first build
		// uses them.
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Full view width with a height of two thirds of a row. Example: h 0.4 gives 0.4 / 1.5 ≈
	/// 0.267. It is neither aligned nor named.
	/// </summary>
	public static syvelinIGui3dEveChronothermostatSliderProController create_chronothermostatSlider () 
	{ 
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveChronothermostatSliderPro p = go.AddComponent<syvelinGui3dEveChronothermostatSliderPro>(); 
		syvelinIGui3dEveChronothermostatSliderProController controler = p.syvelinController; 
		
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow() / 1.5f, 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.Update (); 
		
		return controler; 
	}

	/// <summary>
	/// Builds the full-screen login panel and keeps it sized to the view on screen changes. It
	/// fills the panel from stored accounts and wires its remove, favourite and change events back
	/// to that storage.
	/// </summary>
	public static syvelinIGui3dLoginProController create_login ()
	{
		// The login controller comes from Gui.System.CreateLogin rather than from CreateObject
		// plus AddComponent.
		syvelinIGui3dLoginProController oLogin = syvelin.Unity.Gui.System.CreateLogin ();
		oLogin.item.size = new Vector3 (syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x,
			syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y);
		oLogin.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		// Add on screen resize
		Vector3 size = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
		// The handler ignores its width and height arguments. It re-reads worldViewDelta, forces z
		// to 0 so only x and y size the panel, applies the size and centres the panel again. The
		// captured local size is overwritten on every call, so its first value only matters before
		// the first screen change.
		oLogin.item.onScreenChangedCallback += (w, h) => {
			size = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
			size.z = 0.0f;
			oLogin.item.size = size;
			oLogin.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
		};


		// An account built in code is passed to the syvelinAccounts constructor. LoadStorage then
		// reads the stored accounts that the loops below walk.
		syvelinIAccount demoAccount = new syvelinAccount();
		demoAccount.name = "Live Demo !";
		demoAccount.host = "demo.home-panel.example";
		demoAccount.user = "demo";
		demoAccount.password = "demo";
		demoAccount.isFavorite = true;
		syvelinAccounts accounts = new syvelinAccounts(demoAccount);
		// LoadStorage must run before favoriteAccounts and accounts are read. Otherwise both loops
		// see only what the constructor put there.
		accounts.LoadStorage ();
		// add favorite
		for( int i = 0; i < accounts.favoriteAccounts.Count; ++i)
		{
			// Each account is turned field by field into a Login, in this order: name, host, user,
			// password, favourite flag, colour, colour name and image. The same order is used in
			// all three places a Login is built.
			syvelinIAccount currentAccount = accounts.favoriteAccounts[i];
			syvelinGui3dLoginProController.Login newLogin = 
				new syvelinGui3dLoginProController.Login (currentAccount.name,
				                                      currentAccount.host,
				                                      currentAccount.user,
				                                      currentAccount.password,
				                                      currentAccount.isFavorite,
				                                      currentAccount.color,
				                                      currentAccount.colorName,
				                                      currentAccount.image);
			// Favourites are added first, so they come before the other accounts in the panel's
			// add order.
			oLogin.AddLogin (newLogin);
		}
		// and the rest
		for( int i = 0; i < accounts.accounts.Count; ++i)
		{
			// The second loop converts accounts.accounts in the same way as the favourites loop
			// and adds them after the favourites.
			syvelinIAccount currentAccount = accounts.accounts[i];
			syvelinGui3dLoginProController.Login newLogin = 
				new syvelinGui3dLoginProController.Login (currentAccount.name,
				                                      currentAccount.host,
				                                      currentAccount.user,
				                                      currentAccount.password,
				                                      currentAccount.isFavorite,
				                                      currentAccount.color,
				                                      currentAccount.colorName,
				                                      currentAccount.image);
			oLogin.AddLogin (newLogin);
		}
		// add default
		if( accounts.favoriteAccounts.Count == 0 && accounts.accounts.Count == 0)
		{
			// This branch runs only when both lists are empty. An empty store still gives one
			// entry, taken from accounts.defaultAccount.
			syvelinIAccount currentAccount = accounts.defaultAccount;
			syvelinGui3dLoginProController.Login newLogin = 
				new syvelinGui3dLoginProController.Login (currentAccount.name,
				                                      currentAccount.host,
				                                      currentAccount.user,
				                                      currentAccount.password,
				                                      currentAccount.isFavorite,
				                                      currentAccount.color,
				                                      currentAccount.colorName,
				                                      currentAccount.image);
			oLogin.AddLogin (newLogin);
		}

		oLogin.onConnectLoginCallback += (sender,login) => {
			return;
		};
		// Removal is logged and then removed from storage by connectionName, so the storage entry
		// to drop is found by that name alone.
		oLogin.onRemovedLoginCallback += (sender,login) => {
			syvelin.Console.WriteLine("Removed :" + login);

			accounts.RemoveStorage(login.connectionName);
		};
		// The favourite flag is written to storage for the login's connectionName, using the value
		// the panel now holds.
		oLogin.onFavoriteCallback += (sender,login) => {
			syvelin.Console.WriteLine("Favorite :" + login);
			accounts.SetFavoriteStorage(login.connectionName, login.isFavorite);
		};


		// Both the new and the old Login are turned back into syvelinAccount objects, field for
		// field, as the inverse of the Login constructor above. The old account is passed first
		// and the new one second to ChangeStorage.
		oLogin.onChangeLoginCallback += (sender, newLogin, oldLogin) => {
			syvelin.Console.WriteLine ("Login changed from " + oldLogin + " to " + newLogin);
			syvelinAccount newAccount =  new syvelinAccount();
			newAccount.name = newLogin.connectionName;
			newAccount.host = newLogin.hostAddress;
			newAccount.user = newLogin.userName;
			newAccount.password = newLogin.userPassword;
			newAccount.isFavorite = newLogin.isFavorite;
			newAccount.color = newLogin.color;
			newAccount.colorName = newLogin.colorName;
			newAccount.image = newLogin.image;

			syvelinAccount oldAccount =  new syvelinAccount();
			oldAccount.name = oldLogin.connectionName;
			oldAccount.host = oldLogin.hostAddress;
			oldAccount.user = oldLogin.userName;
			oldAccount.password = oldLogin.userPassword;
			oldAccount.isFavorite = oldLogin.isFavorite;
			oldAccount.color = oldLogin.color;
			oldAccount.colorName = oldLogin.colorName;
			oldAccount.image = oldLogin.image;


			// ChangeStorage receives full account objects, not just names, so every edited field
			// travels with the change.
			accounts.ChangeStorage ( oldAccount, newAccount );
		};


		
		// The handlers above capture accounts and oLogin, so those objects stay reachable for as
		// long as the handlers stay subscribed.
		return oLogin;
	}

	/// <summary>
	/// Createsthe row.
	/// </summary>
	/// <returns>EVE's EVE Row controller.</returns>
	public static syvelinIGui3dEveRowProController create_row (string name)
	{
		// Full view width, one row high, and not aligned. Update runs before the name is set.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRowPro p = go.AddComponent<syvelinGui3dEveRowPro>(); 
		syvelinIGui3dEveRowProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.Update (); 
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe remote control.
	/// </summary>
	/// <returns>EVE's EVE Remote Control controller.</returns>
	public static syvelinIGui3dEveRemoteControlProController create_remoteControl (RemoteControllerModel remote)
	{ 
		// Full-screen and centred. Init(remote) is called before Update so the first build uses
		// the model. The object name is always "remoteControl".
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRemoteControlPro p = go.AddComponent<syvelinGui3dEveRemoteControlPro> (); 
		syvelinIGui3dEveRemoteControlProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.Init (remote); 
		controler.Update (); 
		controler.item.name = "remoteControl";
		return controler; 
	} 

	/// <summary>
	/// Createsthe remote control, to be initialized with its model.
	/// </summary>
	/// <returns>EVE's EVE Remote Control controller.</returns>
	public static syvelinIGui3dEveRemoteControlProController create_remote (string name)
	{ 
		// The same full-screen remote control as create_remoteControl, but Init is not called here
		// and the name comes from the caller. A model has to be supplied through Init afterwards.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRemoteControlPro p = go.AddComponent<syvelinGui3dEveRemoteControlPro> (); 
		syvelinIGui3dEveRemoteControlProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.Update (); 
		controler.item.name = name;
		return controler; 
	} 



	/// <summary>
	/// Full-screen, centred navigator with a fixed name. Here the name is set before Update, not
	/// after it.
	/// </summary>
	public static syvelinIGui3dEveRemoteNavigatorProController create_remoteNavigator ()
	{ 
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRemoteNavigatorPro p = go.AddComponent<syvelinGui3dEveRemoteNavigatorPro> (); 
		
		syvelinIGui3dEveRemoteNavigatorProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0); 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.name = "remoteNavigator";
		controler.Update ();

		return controler; 
	} 

	/// <summary>
	/// Createsthe row info.
	/// </summary>
	/// <returns>EVE's EVE Info Row controller.</returns>
	public static syvelinIGui3dEveRowInfoProController create_rowInfo (string name)
	{ 
		// Full view width and one row high, not aligned. The name is set before Update.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRowInfoPro p = go.AddComponent<syvelinGui3dEveRowInfoPro>(); 
		syvelinIGui3dEveRowInfoProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.name = name; 
		controler.Update (); 
		return controler; 
	} 







	/// <summary>
	/// Width is the view width minus one row and height is five rows. Example: delta.x 4 and h 0.4
	/// give 3.6 by 2.0. It is not aligned.
	/// </summary>
	public static syvelinIGui3dEveIPCameraProController create_IPCamera (string name)
	{
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveIPCameraPro p = go.AddComponent<syvelinGui3dEveIPCameraPro>();
		syvelinIGui3dEveIPCameraProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();

		controler.item.size = new Vector3(width, msUtility.CalculateHeightRow() * 5 , 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.name = name;
		controler.Update (); 

		return controler; 




	}




	/// <summary>
	/// Createsthe row lock.
	/// </summary>
	/// <returns>EVE's EVE Row Lock controller.</returns>
	public static syvelinIGui3dEveRowLockProController create_rowLock (string name) 
	{ 
		// Row pattern with the feedback bar hidden. createPopUpListClassic calls this and
		// overrides the width.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		syvelinGui3dEveRowLockPro p = go.AddComponent<syvelinGui3dEveRowLockPro>(); 
		syvelinIGui3dEveRowLockProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();


		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe remote control button.
	/// </summary>
	/// <returns>EVE's EVE Remote Control Button controller.</returns>
	public static syvelinIGui3dEveRemoteControlButtonProController create_remoteControlButton ()
	{ 
		// Row-pattern size, font and offset, but no name and no change to the feedback bar.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRemoteControlButtonPro p = go.AddComponent<syvelinGui3dEveRemoteControlButtonPro>(); 
		
		syvelinIGui3dEveRemoteControlButtonProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();

		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 

		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.Update ();

		return controler; 
	} 
	
	/// <summary>
	/// Createsthe RGB row.
	/// </summary>
	/// <returns>EVE's EVE RGB Row controller.</returns>
	public static syvelinIGui3dEveRGBRowProController create_RGBRow(string name)
	{
		// Row pattern at double height, 2h. Example: h 0.4 gives 0.8. The object name is the fixed
		// string set below.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRGBRowPro p = go.AddComponent<syvelinGui3dEveRGBRowPro>(); 
		
		syvelinIGui3dEveRGBRowProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		
		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow() * 2, 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.isFeedbackBarVisible = false; 
		controler.Update ();
		controler.item.name = "RGBLigth";
		return controler; 
	}
	
	/// <summary>
	/// Createsthe chronothermostat row.
	/// </summary>
	/// <returns>EVE's EVE Chronothermostat Row controller.</returns>
	public static syvelinIGui3dEveChronothermostatRowProController create_ChronotermostatRow (string name)
	{
		// Row pattern with no change to the feedback bar and no initial value.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveChronothermostatRowPro p = go.AddComponent<syvelinGui3dEveChronothermostatRowPro>(); 
		
		syvelinIGui3dEveChronothermostatRowProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		
		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.Update ();
		controler.item.name = name;
		return controler; 
	}



	/// <summary>
	/// Createsthe remote control row.
	/// </summary>
	/// <returns>EVE's EVE Remote Control Row controller.</returns>
	public static syvelinIGui3dEveRemoteControlRowProController create_remoteControlRow (string name)
	{ 
		// Row pattern for a remote-control row, with the feedback bar left as the component sets
		// it.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveRemoteControlRowPro p = go.AddComponent<syvelinGui3dEveRemoteControlRowPro>(); 
		syvelinIGui3dEveRemoteControlRowProController controler = p.syvelinController; 
		float width = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow();
		
		controler.item.size = new Vector3(width + msUtility.CalculateHeightRow() / 4, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.text.offset = new Vector3(msUtility.CalculateHeightRow() * 0.25f, 0.0f,0);
		controler.Update ();
		controler.item.name = name;
		return controler; 
	} 

	/// <summary>
	/// Createsthe icon.
	/// </summary>
	/// <param name="icon">Icon.</param>
	/// <param name="iconTextureSize">Icon texture UV size.</param>
	/// <param name="iconTextureOffset">Icon texture UV offset.</param>
	/// <param name="iconColor">Icon color.</param>
	/// <param name="iconSelected">Icon selected.</param>
	/// <param name="iconSelectedTextureSize">Icon selected texture UV size.</param>
	/// <param name="iconSelectedTextureOffset">Icon selected texture UV offset.</param>
	/// <param name="iconColorSelected">Icon selected color.</param>
	public static syvelinIGui3dEveIconProController create_Icon (string name, Texture2D icon, Vector2 iconTextureSize, Vector2 iconTextureOffset, Color iconColor, 
	                                Texture2D iconSelected, Vector2 iconSelectedTextureSize, Vector2 iconSelectedTextureOffset , Color iconColorSelected, int iconID)
	{
		// Full view width and 1.8 rows high, for example 0.72 when h is 0.4, with a transparent
		// background. The normal and selected icon images, their UV size and offset and their
		// colours are bundled into one IconTexture along with iconID. Update then applies
		// everything.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		
		syvelinGui3dEveIconPro icon_ = go.AddComponent<syvelinGui3dEveIconPro>(); 
		
		syvelinIGui3dEveIconProController controler = icon_.syvelinController; 
		
		controler.item.transform.parent = go.transform;
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow() * 1.8f, 0);
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.item.mesh.texture = null;
		controler.item.mesh.color = new Color32(0, 0, 0, 0); 
		
		// IconTexture carries the normal and selected icon settings as one object. Note that the
		// selected offset is assigned before the selected size, the reverse of the parameter
		// order.
		IconTexture t = new IconTexture();
		t.icon = icon;
		t.iconTextureSize = iconTextureSize;
		t.iconTextureOffset = iconTextureOffset;
		t.iconColor = iconColor;
		t.iconSelected = iconSelected;
		t.iconSelectedTextureOffset = iconSelectedTextureOffset;
		t.iconSelectedTextureSize = iconSelectedTextureSize;
		t.iconColorSelected= iconColorSelected;
		controler.icons = t;
		// iconID is set together with icons, before Update, so the first build can use both.
		controler.iconID = iconID;
		controler.Update ();
		controler.item.name = name;
		
		return controler;
	}

	public static syvelinIGui3dEveRGBProController create_color (string name)
	{
		// Builds a colour picker covering the view width and 2 units high, with a transparent
		// background. It fills nine preset slots, 0 to 8, and starts on gray.
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		
		syvelinGui3dEveRGBPro icon_ = go.AddComponent<syvelinGui3dEveRGBPro>(); 
		
		syvelinIGui3dEveRGBProController controler = icon_.syvelinController; 
		
		controler.item.transform.parent = go.transform;
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		controler.item.mesh.texture = null;
		controler.item.mesh.color = new Color32(0, 0, 0, 0); 
		
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 2, 0);
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		// Presets go into fixed slots 0 to 8 in this order: red, yellow, green, cyan, blue,
		// magenta, black, gray, white.
		controler.SetPresetColor (0, Color.red);
		controler.SetPresetColor (1, Color.yellow);
		controler.SetPresetColor (2, Color.green);
		controler.SetPresetColor (3, Color.cyan);
		controler.SetPresetColor (4, Color.blue);
		controler.SetPresetColor (5, Color.magenta);
		controler.SetPresetColor (6, Color.black);
		controler.SetPresetColor (7, Color.gray);
		controler.SetPresetColor (8, Color.white);
		// The starting colour is gray, the same colour as preset slot 7.
		controler.SetColor (Color.gray);
		
		controler.Update ();
		controler.item.name = name;
		
		return controler;
	}

	/// <summary>
	/// Short overload. It sets only the layer, centres the icon and names it, with no size and no
	/// icon textures, so the caller supplies those.
	/// </summary>
	public static syvelinIGui3dEveIconProController create_Icon (string name)
	{
		GameObject go = syvelin.Unity.Gui.System.CreateObject(); 
		// The GameObject is first named "icon". The caller's name is then assigned through
		// controler.item.name after Update.
		go.name = "icon";
		syvelinGui3dEveIconPro icon_ = go.AddComponent<syvelinGui3dEveIconPro>(); 
		
		syvelinIGui3dEveIconProController controler = icon_.syvelinController; 
		
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

		controler.Update ();
		controler.item.name = name;
		
		return controler;
	}
	///	<summary>
	///	Attacts to resize.
	///	</summary>
	///	<returns>
	///	The to resize.
	///	</returns>
	///	<param name='obj'>
	///	Object.
	///	</param>
	public static syvelinIGui3dResizeProController attactToResize (syvelinIGui3dBaseController obj)
	{

		// The resize handle comes from Gui.System.CreateResize and is given a 0.1 by 0.1 size. It
		// is bound to the target with AttachTo and built with Update. Callers may ignore the
		// return value, as CreateButtonMatrixTest does.
		syvelinIGui3dResizeProController controler = syvelin.Unity.Gui.System.CreateResize();
		controler.item.size = new Vector3(0.1f, 0.1f);
		controler.AttachTo (obj);
		controler.Update ();

		return controler;

	}

	public static syvelinIGui3dEveImageProController create_image ()
	{
		// Builds the image under Gui.System's transform on the main layer and returns only its
		// controller.
		return CreateImage (syvelin.Unity.Gui.System.transform, syvelin.Unity.Gui.System.mainLayerID).syvelinController;
	}
	
	public static syvelinIGui3dEveErrorRowProController create_errorRow ()
	{ 
		// Full view width and one row high, named "errorRow". Awake calls this as its first
		// factory call, right after Gui.System.Init.
		GameObject go = syvelin.Unity.Gui.System.CreateObject (); 
		syvelinGui3dEveErrorRowPro p = go.AddComponent<syvelinGui3dEveErrorRowPro>(); 
		syvelinIGui3dEveErrorRowProController controler = p.syvelinController; 
		controler.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(), 0); 
		controler.item.layer = syvelin.Unity.Gui.System.mainLayerID; 
		controler.item.name = "errorRow"; 
		controler.Update (); 
		return controler; 
	} 

	
	/// <summary>
	/// Same manual construction as CreateButtonMatrix: a new GameObject parented to the given
	/// transform, with a unit box collider and the layer set on the controller. It returns the
	/// component, not the controller, and create_image unwraps it.
	/// </summary>
	private static syvelinGui3dEveImagePro CreateImage (Transform parent, int layerID)
	{
		GameObject go = new GameObject ("syvelin.Unity.Image");
		go.transform.parent = parent;
		
		BoxCollider boxCollider = go.AddComponent<BoxCollider> ();
		boxCollider.size = new Vector3 (1.0f, 1.0f, 0);
		
		syvelinGui3dEveImagePro button = go.AddComponent<syvelinGui3dEveImagePro> ();
		button.syvelinController.item.layer = layerID;
		
		return button;
	}

	/// <summary>
	/// Creates a 1 by 1 numeric pad, centred. Every number entered is written to syvelin.Console
	/// through onNumberCallback.
	/// </summary>
	void create_numeric_pad ()
	{
		syvelinIGui3dNumericPadProController numpad = syvelin.Unity.Gui.System.CreateNumbericPad (); 
		numpad.onNumberCallback += (sender)=>{
			syvelin.Console.WriteLine(sender.lastNumber);
		};
		numpad.item.size = new Vector3 (1.0f, 1.0f);
		numpad.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
		numpad.Update ();
	}

	/// <summary>
	/// Creates a 1 by 0.2 day selector, centred, in toggle mode with at least one day always
	/// selected. It starts from a fixed bit mask and logs the mask on every change.
	/// </summary>
	void create_days ()
	{
		syvelinIGui3dDaysProController d = syvelin.Unity.Gui.System.CreateDays();
		d.onChangeCallback += (sender) => {
			syvelin.Console.WriteLine("Mask " + sender.maskDays);
		};
		d.toggle = true;
		d.alwaysOneSelected = true;
		// maskDays is set after toggle and alwaysOneSelected and before Update, so the first build
		// shows this mask.
		d.maskDays = 0x4a;
		d.item.size = new Vector3( 1, 0.2f);
		d.item.AlignToScreen( syvelinAlignUtility.EMode.Center);
		d.Update();
	}

	/// <summary>
	/// Builds a rotating tab strip with tabs "0", "1" and "2" and two buttons used as content
	/// cards. The tab's interaction events drive each card's label, visibility, transparency, x
	/// position and rotation.
	/// </summary>
	void create_tab()
	{
		syvelinIGui3dTabProController tab = syvelin.Unity.Gui.System.CreateTab();
		tab.mode = syvelinGui3dTabProController.EMode.Rotate;
		tab.item.size = new Vector3( syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, 0.5f);
		tab.item.mesh.color = Color.blue;
		tab.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
		for(int i = 0; i < 3; i++)
			tab.AddTab( i.ToString() );

		syvelinIGui3dButtonProController oItem1 = syvelin.Unity.Gui.System.CreateButton ();
		// Both cards start at the tab's world position, shifted -0.005 on their local z, and take
		// the tab's visibleSize.
		oItem1.item.transform.position = tab.item.transform.position;
		oItem1.item.transform.Translate( 0, 0, -0.005f );
		oItem1.item.size = tab.visibleSize;
		syvelinIGui3dButtonProController oItem2 = syvelin.Unity.Gui.System.CreateButton ();
		oItem2.item.transform.position = tab.item.transform.position;
		oItem2.item.transform.Translate( 0, 0, -0.005f );
		oItem2.item.size = tab.visibleSize;

		// The cards are parented after they are positioned. Assigning transform.parent in Unity
		// keeps the world position, so the placement above is kept.
		oItem1.item.transform.parent = tab.item.transform;
		oItem2.item.transform.parent = tab.item.transform;

		tab.onChangedCallback += (sender) => {
			syvelin.Console.WriteLine("Current Tab: " + sender.currentID);
		};
		// For a drag start, card n shows tab index indices[n] and is hidden when that index is -1.
		// Its transparency is deltas[n], and it moves at once (time 0) to x positions[n] with
		// rotation rotations[n]. Example: indices [2, -1] gives card 1 "C 2", active, and card 2
		// "C -1", inactive.
		tab.onInteractStartCallback += (sender,indices,deltas,positions,rotations) => {
			oItem1.item.gameObject.name = oItem1.label = "C " + indices[0].ToString();
			// The expression is true exactly when indices[0] is not -1.
			oItem1.item.isActive = indices[0]==-1?false:true;
			oItem1.item.transparency = deltas[0];
			
			oItem2.item.gameObject.name = oItem2.label = "C " + indices[1].ToString();
			oItem2.item.isActive = indices[1]==-1?false:true;
			oItem2.item.transparency = deltas[1];
			
			Vector3 position = oItem1.item.transform.position;
			position.x = positions[0];
			oItem1.item.TranslateInTime( position, 0.0f );
			oItem1.item.RotateInTime( rotations[0], 0.0f);

			position = oItem2.item.transform.position;
			position.x = positions[1];
			oItem2.item.TranslateInTime( position, 0.0f );
			oItem2.item.RotateInTime( rotations[1], 0.0f);
		};
		// The same mapping as the start handler, applied on every interaction step, with zero-time
		// moves so the cards follow the input directly.
		tab.onInteractCallback += (sender,indices,deltas,positions,rotations) => {
			oItem1.item.gameObject.name = oItem1.label = "C " + indices[0].ToString();
			oItem1.item.isActive = indices[0] == -1?false:true;
			oItem1.item.transparency = deltas[0];
			
			oItem2.item.gameObject.name = oItem2.label = "C " + indices[1].ToString();
			oItem2.item.isActive = indices[1] == -1?false:true;
			oItem2.item.transparency = deltas[1];

			Vector3 tmp = oItem1.item.transform.position;
			tmp.x = positions[0];
			oItem1.item.TranslateInTime( tmp, 0.0f );
			oItem1.item.RotateInTime( rotations[0], 0.0f);

			tmp = oItem2.item.transform.position;
			tmp.x = positions[1];
			oItem2.item.TranslateInTime( tmp, 0.0f );
			oItem2.item.RotateInTime( rotations[1], 0.0f);
		};
		// At the end of the interaction the labels, visibility and transparency are updated as
		// before. Active cards then animate to their final x and rotation over 0.5, while inactive
		// cards are placed there at once by writing the transform.
		tab.onInteractEndCallback += (sender,indices,deltas,positions,rotations) => {
			oItem1.item.gameObject.name = oItem1.label = "C " + indices[0].ToString();
			oItem1.item.isActive = indices[0] == -1?false:true;
			oItem1.item.transparency = deltas[0];
			
			oItem2.item.gameObject.name = oItem2.label = "C " + indices[1].ToString();
			oItem2.item.isActive = indices[1] == -1?false:true;
			oItem2.item.transparency = deltas[1];

			Vector3 tmp = oItem1.item.transform.position;
			// Visibility was just set from the index, so this branch depends on the assignment a
			// few lines above.
			if( oItem1.item.isActive )
			{
				tmp.x = positions[0];
				oItem1.item.TranslateInTime( tmp, 0.5f );
				oItem1.item.RotateInTime( rotations[0], 0.5f);
			}
			else
			{
				tmp.x = positions[0];
				oItem1.item.transform.position = tmp;
				oItem1.item.transform.rotation = rotations[0];
			}

			tmp = oItem2.item.transform.position;
			if( oItem2.item.isActive )
			{
				tmp.x = positions[1];
				oItem2.item.TranslateInTime( tmp, 0.5f );
				oItem2.item.RotateInTime( rotations[1], 0.5f);
			}
			else
			{
				tmp.x = positions[1];
				oItem2.item.transform.position = tmp;
				oItem2.item.transform.rotation = rotations[1];
			}
		};
		
		tab.currentID = 3;
		// Update builds the tab with the chosen current ID. AlignToScreen then centres it again
		// after the build, before Show is called with immediate timing (0.0).
		tab.Update ();
		tab.item.AlignToScreen (syvelinAlignUtility.EMode.Center);
		tab.item.Show( true, true, 0.0f, true);
	}
}
