/*
 * Drives the client screen. It starts the GUI and an EveClient controller, shows a login panel,
 * and connects with the entered details. Download progress appears on a thin bar, and once a scene
 * is ready its images are turned into textures and the scene tree is passed to msSceneController
 * for listing. Awake must run before Start, because the login handler in Start uses the controller
 * created in Awake. The back button slides in or out depending on the type of the shown node's
 * first child, and logout tears the session down and shows a fresh login panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;

public class eve_model : MonoBehaviour
{
	IEveClientController m_eve = null;
	List<UnityEngine.Tree> model = null;
	/// <summary>
	/// Holds the textures created for the current scene. It is emptied before each scene's images
	/// are loaded, on logout, and when this object is destroyed.
	/// </summary>
	ResourcesManager m_resources = new ResourcesManager();
	
	msSceneController ctrl = new msSceneController();
	
	private syvelinIGui3dButtonProController _back = null;
	private syvelinIGui3dButtonProController _logout = null;
	private syvelinIGui3dLoginProController login = null;
	private syvelinIGui3dSliderProController _downloadSlider = null;
	
	/// <summary>
	/// Set to true only when the show animation ends and to false when the hide animation ends. The
	/// resize handler reads it to keep the back button either on screen or parked off the left
	/// edge.
	/// </summary>
	private bool _backIsVisible = false;
	
	void Awake()
	{
		try
		{
			// UNITS
			msUtility.UseFahrenheit = false;
			
			// Storage setting
			syvelin.Storage.Data.Setting.pathDb = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + "setting.eden";
			syvelin.Storage.Data.Setting.Create();
			
			syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve);
			
			syvelinGui3dSystem.BuildSharedResources();
			
			this.gameObject.AddComponent<MediaStreamManager>();
			
			// The controller comes from the EveClient component added to this object. Its
			// callbacks are how info, errors, download progress and the finished scene reach this
			// class.
			m_eve = this.gameObject.AddComponent<EveClient>().syvelinController;
			m_eve.syncDb = true;
			m_eve.onInfoCallback += onInfo;
			m_eve.onErrorCallback += onError;
			m_eve.onSceneReadyCallback += onSceneReady;
			m_eve.onSceneLoadingCallback += onSceneLoading;
			
			ctrl.EveController = m_eve;
			// Clicks inside the scene lists come back to Buid, so choosing a node rebuilds the
			// lists from that node.
			ctrl.onClickedCallback += this.Buid;
			
			// BACK
			_back = syvelin.Unity.Gui.System.CreateButton();
			_back.item.name = "backButton";
			_back.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {	
				Back();
			};
			_back.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			// The button starts one width left of worldViewMin.x, so it is hidden until showHome
			// slides it in. For example, with worldViewMin.x at -5 and a width of 0.8 it sits at x
			// -5.8. The first resize resets it to a square.
			_back.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f) + syvelin.Unity.Gui.System.mainCamera.pixelSize.y, 0f);
			_back.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x - _back.item.size.x, 1f + syvelin.Unity.Gui.System.mainCamera.pixelSize.y, -0.01f);
			_back.item.onScreenChangedCallback = delegate(float w, float h) {
			
				// Recomputes from the current camera view. When visible, the left edge is at
				// worldViewMin.x; when hidden, it moves one button width further left.
				if (_backIsVisible)
				{
					_back.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f), 0f);
					_back.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x , 1f , -0.01f);
				}
				else
				{
					_back.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f), 0f);
					_back.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x - _back.item.size.x, 1f , -0.01f);
				}
				
			};
			
			_back.text.text = string.Empty;
			_back.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			};
			_back.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveHomeBackground;
			_back.item.mesh.color = Color.white;
			_back.Update();
			// Both buttons stay inactive until onSceneReady turns them on and again after Logout.
			_back.item.isActive = false;
			
			// Logout
			_logout = syvelin.Unity.Gui.System.CreateButton();
			_logout.item.name = "logoutButton";
			_logout.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {	
				Logout();
			};
			_logout.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
			_logout.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f), 0f);
			// Draws the texture at half scale inside the button. mesh.Update applies the new
			// scale.
			_logout.item.mesh.scale = new Vector3(0.5f, 0.5f);
			_logout.item.mesh.Update();
			
			// Shares the visible back button's x and y but uses z -0.005 instead of -0.01, so the
			// two overlap at different depths.
			_logout.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x, 1f , -0.005f);
			_logout.item.onScreenChangedCallback = delegate(float w, float h) {	
				_logout.item.size = new Vector3(msUtility.CalculateHeightRow(0f), msUtility.CalculateHeightRow(0f), 0f);
				_logout.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x , 1f , -0.005f);
			};
			
			_logout.text.text = string.Empty;
			_logout.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			};
			_logout.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveSettingBackground;
			_logout.item.mesh.color = Color.white;
			_logout.Update();
			_logout.item.isActive = false;	
		}
		catch (Exception E)
		{
			// Setup failures are only logged, and the component carries on.
			Debug.Log (E);
		}
	}
	
	void OnDestroy()
	{
		try
		{
			// Any error while freeing textures is ignored.
			m_resources.DestroyAllResources();
		}
		catch (Exception)
		{
			
		}
	}
	
	void Start()
	{
		try
		{
			// Login
			login = msTest.create_login();
		
			// Download arrow
			_downloadSlider = syvelin.Unity.Gui.System.CreateSlider();
			// The bar spans the full view width at 30% of a row's height and is pinned to the
			// bottom-left at z -0.1. The resize handler repeats the same three steps.
			_downloadSlider.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0f) * 0.3f);
			_downloadSlider.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
			_downloadSlider.item.transform.localPosition = new Vector3(_downloadSlider.item.transform.localPosition.x, _downloadSlider.item.transform.localPosition.y, -0.1f);
			_downloadSlider.item.onScreenChangedCallback = delegate(float w, float h) {
				_downloadSlider.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msUtility.CalculateHeightRow(0f) * 0.3f);
				_downloadSlider.item.AlignToScreen(syvelinAlignUtility.EMode.BottomLeft);
				_downloadSlider.item.transform.localPosition = new Vector3(_downloadSlider.item.transform.localPosition.x, _downloadSlider.item.transform.localPosition.y, -0.1f);
			};
			
			// Clearing the handle and track textures and making them transparent leaves only the
			// filled area visible. Together with isInteractive being false, this makes the slider
			// a display-only progress bar.
			_downloadSlider.handler.item.mesh.texture = null;
			_downloadSlider.handler.item.mesh.color = new Color(0f,0f,0f,0f);
			_downloadSlider.item.mesh.texture = null;
			
			_downloadSlider.item.mesh.color = new Color(0f, 0f, 0f, 0f);
			_downloadSlider.item.isActive = false;	
			_downloadSlider.item.isInteractive = false;
	
			// On connect the bar is reset to zero in the selection color and shown. The controller
			// then starts on the fixed port 18000 with the entered host, user, password and
			// connection name. Logout installs an identical handler on its new panel.
			login.onConnectLoginCallback= delegate(syvelinIGui3dLoginProController sender, syvelinGui3dLoginProController.Login loginData){
				_downloadSlider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
				_downloadSlider.SetValue(0f);
				
				_downloadSlider.item.isActive = true;
				m_eve.Start(loginData.hostAddress, 18000, loginData.userName, loginData.userPassword, loginData.connectionName);
				
			};
		}
		catch (Exception)
		{
			
		}
	}
	
	void onInfo(IEveClientController sender, string strInfo)
	{
	}
	
	void onError(IEveClientController sender, string strInfo)
	{
		// If an error arrives while the bar is hidden and the login panel still exists, a full bar
		// is shown for the flash. If the bar is already showing, it flashes at its current value.
		// If neither case applies, nothing visible happens.
		if (_downloadSlider != null && _downloadSlider.item.isActive == false && login != null)
		{
			_downloadSlider.item.isActive = true;
			_downloadSlider.SetValue(1f);
			StartCoroutine("co_DownloadSliderError");
		}
		else if (_downloadSlider != null && _downloadSlider.item.isActive == true)
		{
			StartCoroutine("co_DownloadSliderError");
		}	
	}
	
	/// <summary>
	/// Started by name, so this method's name must match both StartCoroutine strings. It holds a
	/// fixed fill color for one second, then restores the previous color and hides the bar.
	/// </summary>
	IEnumerator co_DownloadSliderError()
	{
		Color32 tmp = _downloadSlider.filledAreaColor;
		_downloadSlider.filledAreaColor = new Color32(0xFF, 0x4F, 0x00, 0x64);
		yield return new WaitForSeconds(1f);
		_downloadSlider.filledAreaColor = tmp;
		_downloadSlider.item.isActive = false;
	}
	
	void onSceneReady(IEveClientController sender)
	{	
		// The steps run in order: hide the bar, clear the lists, destroy the login panel, show
		// both buttons, then free the previous textures before creating the new ones. Any
		// exception after the clearing is swallowed.
		if (_downloadSlider != null && _downloadSlider.item.isActive == true)
		{
			_downloadSlider.item.isActive = false;
		}
		
		ctrl.Clean ();
		
		if (login != null)
		{
			GameObject.Destroy(login.item.gameObject);
			login = null;
		}
		
		_back.item.isActive = true;
		_logout.item.isActive = true;
		
		// Pre load resources (also remove the old ones)
		m_resources.DestroyAllResources();
		try
		{
			Scene scene = m_eve.scene;
			
			syvelinGui3dMeshText.isArabic = scene.isArabic;
			
			// Images in the Scene
			foreach (var kp in scene.images)
			{
				// Each image is stored under its id, and its selected variant under the id plus
				// "_selected". For example, id "lamp" yields keys "lamp" and "lamp_selected".
				// Missing data skips that texture.
				if (kp.Value.data != null)
				{
					m_resources.CreateTexture2D (kp.Value.id, kp.Value.data);
				}
				if (kp.Value.dataSelected != null)
				{
					m_resources.CreateTexture2D (kp.Value.id + "_selected", kp.Value.dataSelected);
				}
			}
			
			m_eve.QueryAllParametersValue();
			
			// The root is built with a null sender, the same way a click builds a child node.
			Buid(null, scene);
		}
		catch (Exception)
		{
			
		}
	}
	
	void onSceneLoading(IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
	{
		// Shows the bar if it is hidden and forces the selection color, in case an error flash
		// left a different one, before showing the reported percentage.
		if (_downloadSlider != null && _downloadSlider.item.isActive == false)
		{
			_downloadSlider.item.isActive = true;
			_downloadSlider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
		}
		
		if (_downloadSlider.filledAreaColor != syvelin.Unity.Gui.System.skin.eveSelectionColor)
		{
			_downloadSlider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
		}
		
		_downloadSlider.SetValue(iDonwload.percentage);
	}
	
	// Build
	void Buid(syvelinIGui3dBaseController sender, syvelin.Eden.SceneGraph.Base node)
	{	
		// Handlers are attached only while unset, so repeated builds do not stack them.
		if (ctrl.RowList != null && ctrl.RowList.onBackCallback == null)
		{
			ctrl.RowList.onBackCallback = delegate(syvelinIGui3dEveListProController senders) {	
				BackRow();
			};
		}
		
		// A node with no children changes nothing beyond the handler wiring above.
		if (node.children.Count > 0)
		{
			syvelin.Eden.SceneGraph.Base firstChild = node.children[0] as syvelin.Eden.SceneGraph.Base;
			
			// A MainBar first child slides the back button out; any other first child slides it
			// in.
			if (firstChild.eType == syvelin.Eden.SceneGraph.EType.MainBar)
			{
				hideHome();
			}
			else
			{
				showHome();
			}
			
			ctrl.PopulateList (node, m_resources);
			
			// Attached after PopulateList. When the row list finishes hiding,
			// MediaStreamManager.OnHideRow is called.
			if (ctrl.RowList.onEndHide == null)
			{
				ctrl.RowList.onEndHide = delegate () {
					MediaStreamManager.OnHideRow();
				};
			}
		}
	}
	
	/// <summary>
	/// Acts only below the root. It hides the back button, hides the row and tab lists, and shows
	/// the main list. At the root it does nothing.
	/// </summary>
	void Back()
	{
			if (ctrl.CurrentNode.parent != null)
			{
				hideHome();
				
				ctrl.RowList.Hide();
				ctrl.TabList.Hide();
				ctrl.MainList.Show();
			}
	}
	
	/// <summary>
	/// Steps up one level. From a MainBar node it first runs Back, and in every case it then
	/// repopulates from the parent. At the root it does nothing.
	/// </summary>
	void BackRow()
	{
			if (ctrl.CurrentNode.parent != null)
			{
				if (ctrl.CurrentNode.eType == syvelin.Eden.SceneGraph.EType.MainBar)
				{
					Back();
				}
				ctrl.PopulateList (ctrl.CurrentNode.parent as syvelin.Eden.SceneGraph.Base, m_resources);
			}
	}
	
	#region Extension
	
	void showHome()
	{
		// Each call adds a new clip component to the back button. The target is recomputed from
		// the camera on every update and at the end, so a resize during the 0.3 s slide still
		// lands at worldViewMin.x, y 1. end is only a copy of the start and is used by the start
		// callback alone.
		syvelinAnimationClipEmpty item = _back.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
		syvelinIAnimationClip iClip = item.syvelinAnimationClip;
		iClip.duration = 0.3f;
		iClip.easeType = syvelinAnimatorEase.EType.OutLinear;
		iClip.start = _back.item.transform.position;
		iClip.end = new Vector3(_back.item.transform.position.x, _back.item.transform.position.y, _back.item.transform.position.z);
		iClip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {	
				_back.item.transform.position = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
			};
		
		iClip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {	
				Vector3 wMin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
				Vector3 go_to = new Vector3(wMin.x , 1f , _back.item.transform.position.z);
				_back.item.transform.position = Vector3.Lerp((Vector3)sender.start, go_to, easeDelta);
			};
		
		iClip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {	
			Vector3 wMin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
			Vector3 go_to = new Vector3(wMin.x , 1f , _back.item.transform.position.z);
			_back.item.transform.position = Vector3.Lerp((Vector3)sender.start, go_to, easeDelta);
			
			_backIsVisible = true;
		};
		
		iClip.Start(0f);
	}
	
	void hideHome()
	{
		// Mirror of showHome: the target is one button width left of worldViewMin.x, for example
		// -5 - 0.8 = -5.8. _backIsVisible turns false only when the clip ends.
		syvelinAnimationClipEmpty item = _back.item.gameObject.AddComponent<syvelinAnimationClipEmpty>();
		syvelinIAnimationClip iClip = item.syvelinAnimationClip;
		iClip.duration = 0.3f;
		iClip.easeType = syvelinAnimatorEase.EType.OutLinear;
		iClip.start = _back.item.transform.position;
		iClip.end = new Vector3(_back.item.transform.position.x - _back.item.size.x, _back.item.transform.position.y, _back.item.transform.position.z);
		iClip.onStartCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {	
				_back.item.transform.position = Vector3.Lerp((Vector3)sender.start, (Vector3)sender.end, easeDelta);
			};
		
		iClip.onUpdateCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {	
				Vector3 wMin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
				Vector3 go_to = new Vector3(wMin.x - _back.item.size.x, 1f , _back.item.transform.position.z);
				_back.item.transform.position = Vector3.Lerp((Vector3)sender.start, go_to, easeDelta);
			};
		
		iClip.onEndCallback += delegate(syvelinIAnimationClip sender, float easeDelta) {	
			Vector3 wMin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;
			Vector3 go_to = new Vector3(wMin.x - _back.item.size.x, 1f , _back.item.transform.position.z);
			_back.item.transform.position = Vector3.Lerp((Vector3)sender.start, go_to, easeDelta);
			
			_backIsVisible = false;
		};
		
		iClip.Start(0f);
	}
	
	void Logout()
	{
			// Stops the connection first, then frees the textures, clears the lists, hides both
			// buttons, and builds a new login panel with the same connect handler as Start.
			m_eve.Stop();
			m_resources.DestroyAllResources();	
			ctrl.Clean();
			_back.item.isActive = false;
			_logout.item.isActive = false;
			
				// Login
		     	login = msTest.create_login();
				login.onConnectLoginCallback= delegate(syvelinIGui3dLoginProController sender, syvelinGui3dLoginProController.Login loginData) {	
					_downloadSlider.filledAreaColor = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					_downloadSlider.SetValue(0f);
					
					_downloadSlider.item.isActive = true;
		
					m_eve.Start(loginData.hostAddress, 18000, loginData.userName, loginData.userPassword, loginData.connectionName);
		
				};
	}
	#endregion
}
