using System;
using System.Collections.Generic;
using System.Linq;
using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using static syvelin.Unity.Gui.System;
using UnityEngine;

/// <summary>
/// A simple implementation of a gui scene controller
/// Using the gui3d-core Component API
/// </summary>
public partial class msSceneController
{
	private syvelin.Unity.IEveClientController m_eve = null;
	/// <summary>
	/// [[Read-Only]] The curved gui3d main list. Contains the main tabs and side buttons
	/// </summary>
	private syvelinIGui3dEveMainListProController mainList;
	/// <summary>
	/// [[Read-Only]] The curved gui3d tab list. Contains the curved tabs
	/// </summary>
	private syvelinIGui3dEveTabListProController tabList;
	/// <summary>
	/// [[Read-Only]] The gui3d list. Contains all inner widgets
	/// </summary>
	private syvelinIGui3dEveRowListProController rowList;
	/// <summary>
	/// [[Read-Only]] The gui3d pop-up. Used to show the robot's constantly updated statistics (RPM, Temperature, etc.)
	/// </summary>
	private syvelinIGui3dEvePopUpProController popup;
	/// <summary>
	/// [[Read-Only]] The safe button. Blocker for are row and main list inputs. Covers the camera's view
	/// </summary>
	private syvelinIGui3dButtonProController _safeButton;

	/// <summary>
	/// Used to check which controller this event was called from
	/// </summary>
	private int iconID = 0;
	/// <summary>
	/// The previous robot body model?
	/// </summary>
	private Base prevModel = null;
	/// <summary>
	/// The icon of the main bar or tab entry last opened.
	/// </summary>
	private Icon selectedIcon = null;
	/// <summary>
	/// Used to pass events beyond this class
	/// </summary>
	private msButtonProEvent _onClickedCallback;
	/// <summary>
	/// [[Read-Only]] _currentNode
	/// </summary>
	private Base _currentNode;
	/// <summary>
	/// Alternating row background flag
	/// </summary>
	private bool rowBkgColorA = true;
	
	/// <summary>
	/// Shared by every instance of this class, mapping each gui3d controller to the EDEN node it
	/// shows. It lives until InitDictionary replaces it.
	/// </summary>
	private static Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base> controller = new Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base>();

	/// <summary>
	/// Gets the current main list
	/// </summary>
	/// <value>The current main list</value>
	public syvelinIGui3dEveMainListProController MainList {
		get {
			return mainList;
		}
	}
	
	/// <summary>
	/// Gets the current tab list.
	/// </summary>
	/// <value>The current tab list.</value>
	public syvelinIGui3dEveTabListProController TabList {
		get {
			return tabList;
		}
	}

	/// <summary>
	/// Gets the current row list.
	/// </summary>
	/// <value>The current row list.</value>
	public syvelinIGui3dEveRowListProController RowList {
		get {
			return rowList;
		}
	}
	
	/// <summary>
	/// Gets/Sets the pop-up
	/// </summary>
	/// <value>The current pop-up</value>
	public syvelinIGui3dEvePopUpProController PopUp {
		get {
			return popup;
		}
		set
		{
			popup = value;
		}
	}

	/// <summary>
	/// Gets/Sets <see cref="m_eve"/>
	/// </summary>
	public syvelin.Unity.IEveClientController EveController {
		get {
			return m_eve;
		}
		set
		{
			m_eve = value;
		}
	}
	
	/// <summary>
	/// [[Read-Only]] Gets _currentNode (The selected row)
	/// </summary>
	public syvelin.Eden.SceneGraph.Base CurrentNode { get { return _currentNode; } }
	/// <summary>
	/// [[Read-Only]] Gets prevModel (the previously selected row)
	/// </summary>
	public syvelin.Eden.SceneGraph.Base PreviousNode { get { return prevModel; } }
	
	/// <summary>
	/// Gets the controller value
	/// </summary>
	/// <returns>the controller's value</returns>
	/// <param name="sender">Sender is the gui3d controller that the EDEN model is attached to</param>
	public static syvelin.Eden.SceneGraph.Base Get(syvelinIGui3dBaseController sender)
	{
		syvelin.Eden.SceneGraph.Base tmp = null;
		// An unregistered sender gives null, so callers must handle a null node.
		if (controller.ContainsKey(sender))
			controller.TryGetValue(sender, out tmp);

		return tmp;
	}

	/// <summary>
	/// Initializes the dictionary.
	/// </summary>
	public static void InitDictionary() {
		// Replaces the map rather than clearing it, so every earlier registration is dropped and
		// Get returns null for old controllers.
		controller = new Dictionary<syvelinIGui3dBaseController, syvelin.Eden.SceneGraph.Base>();
	}

	/// <summary>
	/// Adds a controller to the dictionary
	/// </summary>
	/// <param name="key">The gui3d controller</param>
	/// <param name="value">The attached EDEN node</param>
	public static void Add(syvelinIGui3dButtonProController key, syvelin.Eden.SceneGraph.Base value) {
		// Dictionary.Add throws if the same controller is registered twice or the key is null.
		// Call InitDictionary first when rebuilding a whole set of buttons.
		controller.Add(key, value);
	}

	/// <summary>
	/// Gets/Sets the _onClickedCallback
	/// </summary>
	/// <value>Any entity that makes use of the _onClickedCallback</value>
	public msButtonProEvent onClickedCallback { 
		get
		{
			return _onClickedCallback;
		}
		set 
		{
			_onClickedCallback = value;
		}
	}

	/// <summary>
	/// Populates the list(s).
	/// </summary>
	/// <param name="model">The EDEN robot body model</param>
	/// <param name="m_resources">The resources manager reference(Used to obtain cached textures/images)</param>
	public void PopulateList(syvelin.Eden.SceneGraph.Base model, syvelin.Unity.ResourcesManager m_resources)
	{
		this.m_resources = m_resources;
		// NOTE: animations are causing some unusual bugs, I suspect that they are being made asynchronous but at the present time this hasn't been confirmed
		// Keeping in mind that gui3d animations are Matrix only operations
		if (rowList != null)
		{
			// Reassigned on every call so the closure rebuilds rows for the newest model, not the
			// model captured when the list was created. Rows are rebuilt only after the row list's
			// animation ends.
			rowList.onEndAnimation = () => {
				if (rowList.list.children.Count > 0)
				{
					rowList.RemoveAllItems(true);
				}
				buildRowList(model, m_resources);
			};
		}
		
		// As long as we haven't actively gone through the gui3d hierarchy then do somethin'. I noticed when I got here that
		// mainList.ChildCount is always different from model.children[0]. If you select, Economy then Items then List then add
		// something to your cart the size will be 1 less each time. Now, I really should change from iteratively calling this
		// function...
		if( mainList == null || mainList.ChildCount != 0 && (((model.children[0] as Base).eType != EType.MainBar))) // stable
		{
			// If the previous node has the current node in its children, then set the icon to the current iteration
			// If we were on any list OTHER than the MainBar or TabBar (MainBar controlled surrounding side buttons)...
			if(prevModel != null)
			{
				// The header icon changes only when the model was reached from a main bar or tab
				// bar. Deeper rows keep that icon. The model needs at least one icon.
				if(((model.parent.children[0] as Base).eType == EType.MainBar) || ((model.parent.children[0] as Base).eType == EType.TabBar))
				{
					selectedIcon = model.icons[0];
				}
			}
			
			_currentNode = model;
			// Each rebuild starts the alternating row background on colour A.
			rowBkgColorA = true;
			
			// Any failure below is logged and swallowed. Fields already assigned, such as
			// _currentNode, keep their new values.
			try 
			{

				// If the model has children then create the gui3d lists...
				if (model.children.Count > 0)
				{
					// Create the gui3d main list (A list of the surrounding side buttons and top most tabs)
					if(mainList == null)
					{
						mainList = msTest.create_mainList();
						// Size the list to be viewwidth
						mainList.item.size = new Vector3(mainCamera.worldViewDelta.x, 2.0f, 0.0f);
						// When started, just show the safe, collider wall button...
						mainList.onStartAnimation = () => {
							// Create, but don't show the safe button
							CreateSafeButton();
						};
						// When finished be sure to get rid of said button...
						mainList.onEndAnimation = () => {
							// Remove the safe button
							DestroySafeButton();
						};
					}
					// Create the EveTabList
					if(tabList == null)
					{
						tabList = msTest.create_eveTabList();
						
						tabList.onStartAnimation = () => {
							// Create, but don't show the safe button
							CreateSafeButton();
						};
						
						tabList.onEndAnimation = () => {
							// Remove the safe button
							DestroySafeButton();
						};
					}
					
					// Create the EveRowList (Can be a list of body models or a list of content objects)
					if(rowList == null)
					{
						rowList = msTest.create_eveRowList();
						
						// Don't make it a horizontal list
						rowList.list.horizontal = false;
						
						// Size it and move it into place
						rowList.item.size = new Vector3(mainCamera.worldViewDelta.x - msUtility.CalculateHeightRow(0), 2.0f, 0.0f);
						rowList.item.transform.localPosition = new Vector3(mainCamera.worldViewMax.x, 1.0f, -0.001f);
						
						// Disable it's scroll bar, don't outline it, cause we're jerks, and set it's name for easier debugging
						rowList.list.scrollBar.item.isActive = false;
						rowList.list.outline = false;
						rowList.item.name = "rowList";
						
						rowList.onEndAnimation = () => {
							if (rowList.list.children.Count > 0)
							{
								rowList.RemoveAllItems(true);
							}
							
							buildRowList(model, m_resources);
						};
					}
					
					// If we just came from the main bar, or the tab bars, then remove all children from the lists
					// and set a new titleList, and setup the rowlist
					switch((model.children[0] as Base).eType)
					{
					case EType.MainBar:
						if(prevModel != null && prevModel.children != null)
						{
							// Detach the old model's children from their value callbacks before
							// their gui items are removed.
							for(int i = 0; i < prevModel.children.Count; i++)
							{
								(prevModel.children[i] as Base).onValueChangeCallback = null;
							}
						}

						// Both bars are emptied here because buildMainList below fills them again.
						mainList.RemoveAllItems(true);
						
						tabList.RemoveAllItems(true);
						break;
					case EType.TabBar:
						tabList.Animate(false);

						if(prevModel != null && prevModel.children != null)
						{
							for(int i = 0; i < prevModel.children.Count; i++)
							{
								(prevModel.children[i] as Base).onValueChangeCallback = null;
							}
						}

						tabList.RemoveAllItems(true);
						break;
					default:
						if(prevModel != null && prevModel.children != null)
						{
							for(int i = 0; i < prevModel.children.Count; i++)
							{
								(prevModel.children[i] as Base).onValueChangeCallback = null;
							}
						}

						rowList.Animate(false);
						tabList.Hide();
						break;
					}
				}

				// This must come after the switch, because the callback loops above read the old
				// prevModel. It is set only when the switch above left the children and lists in a
				// usable state.
				prevModel = model;
				
				// If it's NOT to be mainlist
				// AND NOT to be a tabbar, then Animate in the row
				if((model.children[0] as Base).eType != EType.MainBar && (model.children[0] as Base).eType != EType.TabBar)
				{
					// The model must have at least one child. Otherwise indexing children[0]
					// throws and the catch logs it.
					rowList.Animate(true);
					mainList.Hide();
					
				}
				else if((model.children[0] as Base).eType == EType.TabBar)
				{
					rowList.Hide();

					tabList.Animate(true);

					mainList.Hide();
				}

				// Set the icon
				if((model.children[0] as Base).eType != EType.MainBar && (model.children[0] as Base).eType != EType.TabBar)
				{
					// selectedIcon must already have been set by an earlier pass through a main
					// bar or tab bar. If it is null, this throws into the catch.
					rowList.icon.texture = m_resources.GetTexture2D(selectedIcon.srcId);
					// The offset and size arrays each need at least two elements (x, y).
					rowList.icon.textureOffset = new Vector2(selectedIcon.textureTransform.offset[0], selectedIcon.textureTransform.offset[1]);
					rowList.icon.textureSize = new Vector2(selectedIcon.textureTransform.size[0], selectedIcon.textureTransform.size[1]);
					
					if(selectedIcon.enableColors)
					{	
						rowList.icon.color = new Color32( selectedIcon.color.r, selectedIcon.color.g, selectedIcon.color.b, selectedIcon.color.a );
					}
					else
					{
						// If the icon's colours are disabled, white leaves the texture untinted.
						rowList.icon.color = Color.white;
					}

					rowList.titleList = model.name;
				}
				
				// If the typeof of the children is MainBar, and they haven't been buttonified, 
				if((model.children[0] as Base).eType == EType.MainBar)
				{
					buildMainList(model, m_resources);
				}
				// else if it's to be a tabbar
				else if((model.children[0] as Base).eType == EType.TabBar)
				{
					buildTabList(model, m_resources);
				}
				
			} catch (Exception ex)
			{
				syvelin.Console.WriteLine(ex);
			}
		}
		else
		{
			// This runs when the main list already exists and is either empty or the model's first
			// child is a MainBar. The list is only shown again, not rebuilt.
			mainList.Show();
		}
	}
}
