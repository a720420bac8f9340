/*
 * Builds a 3D control scene from a stored project and keeps it in step with a remote driver.
 * StartBuild tears down the previous scene and starts co_build, which Update advances one step per
 * frame to read the project and user and create a side dock, one tab list per dock button, a
 * background per tab and the placed components. Controllers are grouped by parameter ID, letting
 * DispatchData route incoming frames and RefreshValues query each ID once. The selected dock
 * button and tab form a navigator position that taps, swipes, goto components and navigator frames
 * move.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

using syvelin;

using M = syvelin.Console;
using syvelin.Unity;
using syvelin.Storage;
using syvelin.Storage.Data;
using syvelin.Eden;

/// <summary>
/// One instance drives one scene at a time. The expected lifecycle is Init, then StartBuild (which
/// can be repeated), Update every frame, and finally Term. StopBuild and Term remove every object a
/// build created and every texture it cached.
/// </summary>
public class syvelinEdenScenePlantController : syvelinIEdenScenePlantController {

	#region Constants and Properties

	/// <summary>
	/// Both command IDs are cast to uint so they can be matched directly against IFrame.parameterID
	/// in the switch in DispatchData.
	/// </summary>
	private const uint		SID_SYSTEM_MESSAGE		= (uint)EEveCommand.CmdEdenMessage;
	private const uint		SID_RUNTIME_STATE		= (uint)EEveCommand.CmdRuntimeChange;

	/// <summary>
	/// Raised at the end of scene_begin, after the empty dock exists and before any dock button or
	/// tab is added to it.
	/// </summary>
	public delegate void	PtrOnStartBuildCallback(syvelinIEdenScenePlantController scene);
	public PtrOnStartBuildCallback onStartBuildCallback {
		get { return m_onStartBuildCallback; }
		set { m_onStartBuildCallback = value; }
	}

	/// <summary>
	/// Raised from scene_end after the dock has been laid out, just before the navigator is moved
	/// to dock 0, tab 0.
	/// </summary>
	public delegate void	PtrOnEndBuildCallback(syvelinIEdenScenePlantController scene);
	public PtrOnEndBuildCallback onEndBuildCallback {
		get { return m_onEndBuildCallback; }
		set { m_onEndBuildCallback = value; }
	}

	/// <summary>
	/// Raised by scene_update_navigator only when x or y changed. Both are 0-based: x is the tab
	/// index and y is the dock index. bUser is false while scene_set_navigator is moving the
	/// selection itself. Each build that finds navigator components adds on_navigator_change to
	/// this delegate.
	/// </summary>
	public delegate void	PtrOnNavigatorChangeCallback(syvelinIEdenScenePlantController scene, bool bUser, int x, int y);
	public PtrOnNavigatorChangeCallback onNavigatorChangeCallback {
		get { return m_onNavigatorChangeCallback; }
		set { m_onNavigatorChangeCallback = value; }
	}

	public delegate void	PtrOnDestroyCallback(syvelinIEdenScenePlantController scene);
	public PtrOnDestroyCallback onDestroyCallback {
		get { return m_onDestroyCallback; }
		set { m_onDestroyCallback = value; }
	}

	/// <summary>
	/// Raised when the logout dock button is clicked.
	/// </summary>
	public delegate void	PtrOnLogoutCallback(syvelinIEdenScenePlantController scene);
	public PtrOnLogoutCallback onLogoutCallback {
		get { return m_onLogoutCallback; }
		set { m_onLogoutCallback = value; }
	}

	/// <summary>
	/// Set by Init. Term clears it only while it still points to this instance, so an older
	/// instance's Term does not erase a newer instance's registration.
	/// </summary>
	public static syvelinIEdenScenePlantController currentInstance{
		get { return _currentInstance; }
	}

	private static 		syvelinIEdenScenePlantController	_currentInstance		= null;
	private 			PtrOnNavigatorChangeCallback	m_onNavigatorChangeCallback;
	private 			PtrOnStartBuildCallback			m_onStartBuildCallback;
	private 			PtrOnEndBuildCallback			m_onEndBuildCallback;
	private 			PtrOnDestroyCallback			m_onDestroyCallback;
	private				PtrOnLogoutCallback				m_onLogoutCallback;
	
	#endregion
	
	#region Variables

	/// <summary>
	/// Set by StartBuild and null until the first build. RefreshValues, Pause, the navigator sends
	/// and the cross button's info panel all read its driver, so they need a build to have started.
	/// </summary>
	private 	syvelinIEdenClientController			m_client			= null;
	/// <summary>
	/// Store path passed to Eden.LoadProject and Eden.LoadImage for the project and for every image
	/// resource.
	/// </summary>
	private		string								m_dbPath			= string.Empty;
	/// <summary>
	/// Compared exactly against each Users[].name entry to choose which UI gets built.
	/// </summary>
	private		string								m_userName			= string.Empty;

	/// <summary>
	/// Parent transform for the dock and every tab list. It is set once in Init.
	/// </summary>
	private		Transform							m_parent			= null;
	/// <summary>
	/// Build iterator created by co_build. StartBuild runs its first step at once, Update runs one
	/// step per frame until MoveNext returns false, and StopBuild sets it to null to abandon a
	/// build part-way.
	/// </summary>
	private		IEnumerator							m_coroutine			= null;
	private		syvelinIIBeaconReceiverController		m_oIBeaconReceiver	= null;

	/// <summary>
	/// Vertical list at the left or right edge, holding one button per UI node plus the optional
	/// logout button. It is recreated on every build.
	/// </summary>
	private		syvelinGui3dList						m_mainDock			= null;
	/// <summary>
	/// True places the dock at the right edge of the view (worldViewMax.x) instead of the left edge
	/// (worldViewMin.x).
	/// </summary>
	private		bool								m_mainDockFlip		= false;
	/// <summary>
	/// True puts the dock at the top edge with the cross button below it, and anchors the tab list
	/// at -1 plus the tab height. False puts the cross button at the top.
	/// </summary>
	private		bool								m_tabFlip			= false;
	private		float								m_mainPixelSize		= 0f;
	private		float								m_tabPixelSize		= 0f;
	/// <summary>
	/// Tab list of the dock button that is selected now. Only this list is active; the other tab
	/// lists are kept inactive.
	/// </summary>
	private		syvelinGui3dTabList						m_currentTab		= null;
	/// <summary>
	/// Scene background texture. It is shown on the camera background whenever the selected tab
	/// content is transparent.
	/// </summary>
	private		Texture2D							m_textureBackground	= null;
	/// <summary>
	/// Receives the drag start, move and end events forwarded below and reports swipe directions to
	/// on_gesture_broadcast.
	/// </summary>
	private		syvelinGestureCallbacks					m_gestureCallbacks	= null;
	private		syvelinSelectionCallbacks				m_selectionBroadcastCallbacks	= null;
	/// <summary>
	/// Corner button sized to the dock width by the tab height. A click shows an info panel, and in
	/// record mode the REC indicator is placed over it. Created once in Init and destroyed only in
	/// Term.
	/// </summary>
	private		syvelinIGui3dButtonProController		m_crossButton		= null;
	/// <summary>
	/// Created only when the project has a component of type shell. Logic commands arrive through
	/// it, and scene_update_navigator sends navigator_change messages to its uid.
	/// </summary>
	private		EdenLogicShellCallback				m_logicShellCallback	= null;

	/// <summary>
	/// Cache of decoded textures keyed by resource name, so an image used by many icons is loaded
	/// once. This instance owns the textures: destroy_resources destroys every value. A
	/// selected-state variant that failed to load is stored as null so it is not tried again.
	/// </summary>
	private		Dictionary<string, Texture2D>		m_mapTextures		= new Dictionary<string, Texture2D>();

	/// <summary>
	/// Maps each parameter ID to every controller bound to it. DispatchData hands each incoming
	/// frame to all controllers listed under the frame's ID.
	/// </summary>
	private		Dictionary<uint, List<syvelinIEdenParameterController>>	m_edenParameters	= new Dictionary<uint, List<syvelinIEdenParameterController>>();
	/// <summary>
	/// Maps each parameter ID to the GUIs whose hide or interactive state depends on it. Entries
	/// are added only for components whose hide or interactive mode is Logic.
	/// </summary>
	private		Dictionary<uint, List<syvelinIEdenConponentGui>>		m_edenGuis			= new Dictionary<uint, List<syvelinIEdenConponentGui>>();
	/// <summary>
	/// Each distinct parameter ID once, in the order first seen, so RefreshValues queries an ID
	/// once even when several controllers share it.
	/// </summary>
	private		List<uint>											m_edenSids			= new List<uint>();
	/// <summary>
	/// Mode string applied by SetStateMode. on_screen_change applies it again so the REC indicator
	/// follows the cross button when it moves.
	/// </summary>
	private 	string												m_state				= "normal";	// normal, record

	/// <summary>
	/// Parameter IDs of navigator components. Physical-scope frames on these IDs move the
	/// navigator, and moves made by the user are sent back on each of them.
	/// </summary>
	private		List<uint>											m_uiNavigatorEdenSids	= new List<uint>();
	/// <summary>
	/// JSON prefix listing the tab count of each dock button, for example {"1":3,"2":2, . co_build
	/// builds it, and each send appends y and x plus the closing brace.
	/// </summary>
	private		string												m_navigatorRanges		= string.Empty;

	/// <summary>
	/// Tint for the dock and tab lists. Init zeroes its alpha, and co_build replaces the whole
	/// color when the project sets barColor.
	/// </summary>
	private		Color								m_mainDockColor		= new Color(1f, 1f, 1f, 0.1f);
	/// <summary>
	/// Dock size in world units. x comes from the project's left bar. y is recomputed as 2 minus
	/// the tab height, because the layout spans y from -1 to 1.
	/// </summary>
	private		Vector3								m_mainDockSize		= new Vector3(0.3f, 2f, 0f);
	private		float								m_mainDockFontScale	= 1f;
	/// <summary>
	/// Set false when the project's left bar is 0. The dock is then pushed out by its own width and
	/// tab content takes the full width.
	/// </summary>
	private		bool								m_mainDockVisible	= true;
	/// <summary>
	/// Alpha applied to the text and icon color of dock buttons when they are created.
	/// </summary>
	private		float								m_unselectedAlpha	= 1f;
	private		float								m_selectedAlpha		= 1f;

	/// <summary>
	/// Only y is used: it is the tab strip height, taken from the project's top bar.
	/// </summary>
	private		Vector3								m_tabsSize			= new Vector3(1f, 0.3f, 0f);
	private		float								m_tabFontScale		= 1f;
	/// <summary>
	/// Set false when the project's top bar is 0. The tab list is then shifted outward by the tab
	/// height and content is centered in the full height.
	/// </summary>
	private		bool								m_tabVisible		= true;

	/// <summary>
	/// Last navigator position as (tab x, dock y), both 0-based. -1 means no position yet, so the
	/// first scene_set_navigator(0, 0) is not skipped as a repeat.
	/// </summary>
	private		Vector3								m_navigatorPosition	= new Vector3(-1f, -1f, -1f);

	/// <summary>
	/// Maps each dock button's GameObject to the tab list built for it. Used to switch tabs on a
	/// click or navigation, and to destroy the lists on teardown.
	/// </summary>
	private		Dictionary<GameObject, syvelinGui3dTabList>		m_mapTabs				= new Dictionary<GameObject, syvelinGui3dTabList>();
	/// <summary>
	/// Maps each tab background item to its image child, so a size change of the background can
	/// refit the image.
	/// </summary>
	private		Dictionary<syvelinIGui3dItem, syvelinIGui3dItem>	m_mapBackgroundImage	= new Dictionary<syvelinIGui3dItem, syvelinIGui3dItem>();

	/// <summary>
	/// Design canvas size in pixels, read from the project. Component pixel sizes and positions are
	/// divided by it.
	/// </summary>
	private		Vector2								m_canvasPixelSize	= Vector2.zero;
	/// <summary>
	/// Canvas width over height, for example 1.6 for 1600 x 1000. The layout treats the view width
	/// in world units as twice this value.
	/// </summary>
	private		float								m_canvasAspect		= 1f;
	/// <summary>
	/// World-unit area that canvas pixels map into, computed in scene_begin (see the worked example
	/// there).
	/// </summary>
	private		Vector2								m_canvasTabContent	= Vector2.zero;
	/// <summary>
	/// Held false while scene_set_navigator changes the selections. Navigator callbacks that run
	/// during that time report bUser as false, and on_navigator_change then does not send the move
	/// back to the navigator parameters.
	/// </summary>
	private		bool								m_update_navigator_from_user	= true;
	/// <summary>
	/// Extra width added to every tab button after its label or icon width.
	/// </summary>
	private		float								m_tab_space_length	= 0.05f;
	private		Color								m_userZoneColor		= new Color(0.3f, 0f, 0f, 1f);

	/// <summary>
	/// Week timers taken from components of type weektimer. When any exist, switch components gain
	/// long-press timer support and RefreshValues reads the default timer.
	/// </summary>
	private		syvelinTimerWeekCollection				m_timers			= new syvelinTimerWeekCollection();
	/// <summary>
	/// Shared recorder handed to most interactive components as they are created.
	/// </summary>
	private		syvelinRecorder							m_recorder			= new syvelinRecorder();

	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// Tears down any previous build, stores the inputs and runs the first step of co_build
	/// immediately; Update runs the remaining steps. Exceptions are logged, not thrown.
	/// </summary>
	public void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser){
		try{
			// Must run before the fields are replaced, because destroy_resources uses the previous
			// m_client to clear its logic messages and parameters.
			StopBuild();

			m_client	= client;
			m_dbPath	= strDbPath;
			m_userName	= strUser;
			
			m_coroutine	= co_build();
			m_coroutine.MoveNext();

		}catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// The iterator is dropped before teardown, so a later Update cannot step the build into
	/// objects that are being destroyed.
	/// </summary>
	public void StopBuild(){
		try{
			m_coroutine	= null;
			destroy_resources();
						
		}catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// Routes one incoming frame in three stages. First the system-message and runtime-state IDs
	/// get their own handling. Then the frame goes to every parameter controller and dependent GUI
	/// registered under its ID. Last, navigator frames move the navigator. No stage returns early,
	/// so every frame passes through all three.
	/// </summary>
	public void DispatchData(IFrame iFrame){
		try {

			switch(iFrame.parameterID){
				case SID_SYSTEM_MESSAGE:
				{
					// Only string payloads are parsed. The text is read as XML whose first node
					// carries a numeric level attribute and a text child.
					if(iFrame.typeValue == EValue.CharString){
						XmlDocument xml			= new XmlDocument();
						// Disables resolution of external resources while the incoming text is
						// loaded.
						xml.XmlResolver			= null;
						try{
							xml.LoadXml(iFrame.GetAsString());

							XmlNode oNoce	= xml.FirstChild;
							if(oNoce != null){
								// A missing level attribute, a non-numeric level or a missing text
								// child throws here, and the inner catch logs it.
								EPriorityLevel eLevel		= (EPriorityLevel)(int.Parse(oNoce.Attributes["level"].Value));
								string strText				= oNoce.FirstChild.Value;
								// Only Level_Alert is acted on. Other levels are parsed and then
								// dropped.
								switch(eLevel){
									case EPriorityLevel.Level_Alert:{
											syvelinIGui3dMessageBoxProController oCtrl = syvelinGui3dSystem.Create3dMessageBoxPro().syvelinController;
											oCtrl.message	= strText;
											// Only the first button, labelled OK, is enabled.
											oCtrl.SetButtons(true, "OK", false, "1", false, "2", false, "3");
											oCtrl.ExpandFromText();
											oCtrl.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
											oCtrl.Update();
											oCtrl.item.Show(true, true, 0f, true);
											// Pressing OK destroys the box and sets Time.timeScale
											// back to 1.
											oCtrl.onButtonCallback = delegate (syvelinIGui3dMessageBoxProController sender) {
												GameObject.Destroy(sender.item.gameObject);
												Time.timeScale	= 1f;
											};

											// Game time stays frozen while the alert is shown. The
											// OK callback above restores it.
											Time.timeScale	= 0;

										}break;									
								}
							}

						}catch(Exception e){
							M.WriteLine(e);
						}

						xml	= null;
						}
				}break;
				case SID_RUNTIME_STATE:{
					on_runtime_change(iFrame);
				} break;
			}

			// Each controller bound to this ID gets the frame, in the order the controllers were
			// registered during the build.
			if(m_edenParameters.ContainsKey(iFrame.parameterID)){

				List<syvelinIEdenParameterController> aEdenControllers	= m_edenParameters[iFrame.parameterID];
				foreach(syvelinIEdenParameterController c in aEdenControllers){
					c.onDataCallback(iFrame);
				}

			}
			
			// These GUIs use this parameter to decide whether they are hidden or interactive. Each
			// receives the ID and the decoded value; entries without a view callback are skipped.
			if(m_edenGuis.ContainsKey(iFrame.parameterID)){
				List<syvelinIEdenConponentGui> aEdenGuis	= m_edenGuis[iFrame.parameterID];
				foreach(syvelinIEdenConponentGui g in aEdenGuis){
					if(g.onViewCallback != null){
						g.onViewCallback(iFrame.parameterID, iFrame.GetAsObject());
					}
				}
			}

			// Only physical-scope frames move the navigator, so values with another scope on the
			// same ID leave the selection alone.
			if(m_uiNavigatorEdenSids.Contains(iFrame.parameterID) && iFrame.scope == EProtocolDataFrameScope.Physical){
				if(iFrame.typeValue == EValue.CharString){
					try{
						// The payload is JSON holding 1-based x (tab) and y (dock button). For
						// example {"x":2,"y":1} becomes 0-based (1, 0) below.
						JSONNode jsonNode	= JSON.Parse(iFrame.GetAsString());
						int x				= jsonNode["x"].AsInt;
						int y				= jsonNode["y"].AsInt;
						
						x--;
						y--;
						
						// scene_set_navigator clamps out-of-range indices and ignores a repeat of
						// the stored position.
						scene_set_navigator(x, y);
					}catch(Exception e) {
						M.WriteLine(e);
					}
				}
			}

		} catch(Exception e) {
			M.WriteLine(e);
		}
	}
	
	/// <summary>
	/// Asks the driver for the current value of every bound parameter, and also reads general logic
	/// data and the default timer. Does nothing while the driver is not ready. Before any build
	/// m_client is null, and the resulting exception is logged.
	/// </summary>
	public void RefreshValues(){
		try {
			if(m_client.driver.isReady){
				for(int i=0;i<m_edenSids.Count;i++){
					m_client.driver.eve.QueryParameterValue(m_edenSids[i]);
				}
				// m_recorder is created with the field and never reassigned in this class, so this
				// read runs whenever the driver is ready.
				if(m_recorder != null){
					m_client.driver.logic.ReadGeneral();
				}
				// Timers are read only when the project defined week timers. GetDefaultTimerID
				// chooses which timer.
				if(m_timers.TimerWeekCount > 0){
					m_client.driver.logic.ReadTimers(m_timers.GetDefaultTimerID());
				}
			}
		} catch(Exception e) {
			M.WriteLine(e);
		}
	}
	
	/// <summary>
	/// Has no try/catch, so calling it before StartBuild has set m_client throws to the caller.
	/// </summary>
	public void Pause(bool bPause){
		if(bPause){
			m_client.driver.Pause();
		}else{
			m_client.driver.Resume();
		}
	}

	/// <summary>
	/// Switches between normal and record mode. Record disables the cross button and lays the
	/// shared loader over it, showing REC in the skin's alert color. Normal enables the button
	/// again and hides the loader. Any other string is stored but changes nothing. Reads
	/// m_crossButton, so Init must have run first.
	/// </summary>
	public void SetStateMode(string strMode){
		m_state	= strMode;

		switch(m_state){
			case "normal":{
				m_crossButton.disable				= false;
				syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0, true);
				break;
			}
			case "record":{

				m_crossButton.disable				= true;
				syvelinIGui3dLoaderProController loader	= syvelinGui3dSystem.sharedLoaderPro;

				loader.text.color = loader.color	= syvelinGui3dSystem.skin.alertColor;
				loader.message						= "REC";

				loader.item.size	= m_crossButton.item.size;
				Vector3 p			= m_crossButton.item.transform.position;
				// Places the loader 0.05 further along negative z than the cross button, at the
				// same x and y and with the same size.
				p.z					-= 0.05f;

				loader.item.transform.position	= p;
				loader.item.Show(true, false, 0, true);
				loader.item.isInteractive		= false;
				break;
			}
		}
	}
	
	#endregion
	
	
	#region Unity Monobehaviour Interface
	/// <summary>
	/// Registers this instance as current, forwards drag events from the selection system to the
	/// gesture parser, and creates the cross button. It must run before StartBuild, StopBuild or
	/// Term, because all three reach m_crossButton.
	/// </summary>
	public void	Init(Transform oParent){
		
		_currentInstance	= this;
		m_parent			= oParent;
		
		m_gestureCallbacks	= new syvelinGestureCallbacks();
		m_gestureCallbacks.onGestureCallback		+= on_gesture_broadcast;

		m_selectionBroadcastCallbacks				= new syvelinSelectionCallbacks(null, false);
		// Start, move and end of a drag all feed the same parser, so it can classify the whole
		// drag as one swipe direction.
		m_selectionBroadcastCallbacks.onDragStartCallback	+= delegate (syvelinSelectionManager.SelectionData oData) {
			m_gestureCallbacks.ParseBegin(oData);
		};

		m_selectionBroadcastCallbacks.onDragEndCallback		+= delegate (syvelinSelectionManager.SelectionData oData) {
			m_gestureCallbacks.ParseEnd(oData);
		};

		m_selectionBroadcastCallbacks.onDragCallback		+= delegate (syvelinSelectionManager.SelectionData oData) {
			m_gestureCallbacks.ParseMove(oData);
		};

		// Zero alpha for now; co_build replaces the whole color when the project sets barColor.
		m_mainDockColor.a	= 0f;
		build_cross_button();
	}
	
	/// <summary>
	/// Full shutdown: tears down the build, returns to normal mode, then destroys the cross button.
	/// SetStateMode has to run before the button is destroyed, because it reads m_crossButton.
	/// </summary>
	public void	Term(){
		try {
			StopBuild();
			destroy_resources();
			SetStateMode("normal");

			GameObject.Destroy(m_crossButton.item.gameObject);
			m_crossButton = null;

			if(_currentInstance == this){
				_currentInstance	= null;
			}
		} catch(Exception e) {
			M.WriteLine(e);
		}
		
	}
	
	/// <summary>
	/// Advances co_build one step per call. Once MoveNext returns false the iterator is dropped, so
	/// later calls do nothing until the next StartBuild.
	/// </summary>
	public void	Update(){
		if(m_coroutine != null){
			if(!m_coroutine.MoveNext()){
				m_coroutine = null;
			}
		}
	}

	/// <summary>
	/// Undoes everything a build created: text locale settings, the parameter and GUI maps,
	/// navigator state, the record overlay, the driver's logic messages and parameters, the shell
	/// callback, every dock and tab object, the camera background and all cached textures.
	/// StartBuild reaches it through StopBuild, so each build begins from this state.
	/// </summary>
	private void destroy_resources() {
		try{

			// Restores the static text defaults that co_build may have changed from the user's
			// isArabic and locale settings. They are shared by every mesh text.
			syvelinGui3dMeshText.isArabic		= false;
			syvelinGui3dMeshText.locale			= "en-US";

			m_edenGuis.Clear();
			m_edenParameters.Clear();
			m_edenSids.Clear();
			m_uiNavigatorEdenSids.Clear();
			m_navigatorRanges				= string.Empty;
			SetStateMode("normal");
			
			// Skipped before the first StartBuild, when there is no client yet.
			if(m_client != null){
				m_client.driver.logic.ClearAllMessages();
				m_client.driver.logic.ClearAllParameters();
			}
			
			// The handlers are cleared before the reference is dropped, so the callback object no
			// longer reaches this controller through them.
			if(m_logicShellCallback != null){
				m_logicShellCallback.onAckCallback		= null;
				m_logicShellCallback.onCommandCallback	= null;
				m_logicShellCallback					= null;
			}
			
			scene_destroy();
			
			// Restores the skin's scene color and texture, replacing any background taken from the
			// selected tab.
			syvelinSystem.mainCamera.background.item.mesh.color		= syvelinGui3dSystem.skin.backgroundSceneColor;
			syvelinSystem.mainCamera.background.item.mesh.texture	= syvelinGui3dSystem.skin.backgroundSceneTexture;

			// Textures are destroyed after scene_destroy has removed the objects that use them.
			foreach (KeyValuePair<string, Texture2D> kvp in m_mapTextures) {
				GameObject.Destroy(kvp.Value);
			}
			m_mapTextures.Clear();

			// Frees assets that are no longer referenced and then forces a full garbage
			// collection. Both can take noticeable time in a single frame.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
		} catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// Redoes the layout after a screen change. The dock and cross button go first, because the tab
	/// list position depends on the dock. Then the current tab and its selected content are placed,
	/// and finally the camera background and the record overlay.
	/// </summary>
	private void on_screen_change(){
		update_main_dock_transform();

		if(m_currentTab != null){
			scene_align_tab_to_screen(m_currentTab);
			syvelinIGui3dBaseController selected	= m_currentTab.syvelinIGui3dTabListController.Get3dItemTab(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedItem);
			// Returns when no tab content is selected, which skips the background and record-mode
			// refresh below.
			if(selected == null) return;
			scene_center_tab_content_onselect(selected);
		}
		
		scene_update_camera_background();
		// Applies the mode again so the REC loader moves with the cross button.
		SetStateMode(m_state);
	}

	/// <summary>
	/// Places the dock and cross button at the left or right edge of the view. The dock height is
	/// the view height minus the tab height, for example 2 - 0.3 = 1.7. The cross button takes the
	/// dock width and the tab height, so together they fill that edge.
	/// </summary>
	private void update_main_dock_transform(){
		m_mainDockSize.y						= 2 - m_tabsSize.y;
		syvelinIGui3dListController mainDock		= m_mainDock.syvelinIGui3dListController;

		// The cross button uses the dock tint at 0.9 alpha. The Quadera skin uses the selection
		// color instead.
		Color colorMask							= m_mainDockColor;
		colorMask.a	= 0.9f;
		m_crossButton.item.mesh.color			= colorMask;
		
		if(syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera){
			m_crossButton.item.mesh.color		= syvelinSystem.skin.selectionColor;
		}

		m_crossButton.item.isActive				= true;

		m_crossButton.item.size					= new Vector3(m_mainDockSize.x, m_tabsSize.y, 0);

		mainDock.size							= m_mainDockSize;
		float dx;

		// Right edge: x is the view's maximum minus the dock width, so the dock ends exactly at
		// that edge.
		if(m_mainDockFlip){
			dx							= syvelinSystem.mainCamera.worldViewMax.x;

			// With tabFlip the dock starts at the top (y = 1) and the cross button sits at 1 minus
			// the dock height. Otherwise the button is at the top and the dock starts just below
			// it.
			if(m_tabFlip){
				mainDock.item.transform.position	= new Vector3(dx - m_mainDockSize.x, 1, 1);

				m_crossButton.item.transform.position	= new Vector3(dx - m_mainDockSize.x, 1 - m_mainDockSize.y, 0.5f);
			}else{

				mainDock.item.transform.position	= new Vector3(dx - m_mainDockSize.x, 1 - m_crossButton.item.size.y, 1);
				m_crossButton.item.transform.position	= new Vector3(dx - m_mainDockSize.x, 1, 0.5f);
			}

			// A hidden dock is pushed out by its own width: past the right edge in this branch,
			// past the left edge in the other.
			if(!m_mainDockVisible){
				mainDock.item.transform.Translate(m_mainDockSize.x, 0, 0);
			}

		}else{
			dx							= syvelinSystem.mainCamera.worldViewMin.x;

			if(m_tabFlip){
				mainDock.item.transform.position	= new Vector3(dx, 1, 1);
				m_crossButton.item.transform.position	= new Vector3(dx, 1 - m_mainDockSize.y, 0.5f);
			}else{
				mainDock.item.transform.position	= new Vector3(dx, 1 - m_crossButton.item.size.y, 1);
				m_crossButton.item.transform.position	= new Vector3(dx, 1, 0.5f);
			}

			if(!m_mainDockVisible){
				mainDock.item.transform.Translate(-m_mainDockSize.x, 0, 0);
			}
		}

		mainDock.ForceUpdate();
	}

	/// <summary>
	/// Sizes the current tab list to the view width the dock leaves free (the full width when the
	/// dock is hidden) and places it beside the dock. The tab strip goes at the top or bottom
	/// according to m_tabFlip. Acts on m_currentTab, which callers set before calling.
	/// </summary>
	private void scene_align_tab_to_screen(syvelinGui3dTabList oTab){
		Vector3 delta						= syvelinSystem.mainCamera.worldViewDelta;
		Vector3 min							= syvelinSystem.mainCamera.worldViewMin;
		
		Vector3 p							= m_currentTab.transform.position;
		// Example: a view 3.2 wide and a dock 0.3 wide give a list 2.9 wide; the height is the
		// full view.
		Vector3 newSize						= new Vector3(delta.x - m_mainDockSize.x, delta.y, 1);
		Vector3 driverLocalPosition			= m_currentTab.syvelinIGui3dTabListController.driverLocalPosition;
		
		if(!m_mainDockVisible){
			newSize.x						+= m_mainDockSize.x;
		}
		
		if(m_mainDockFlip){
			
			if(m_tabFlip){
				// driverLocalPosition places the tab strip relative to the list: y = 2 minus the
				// tab height when flipped, minus the tab height otherwise.
				driverLocalPosition			= new Vector3(0, 1 + (1 - m_tabsSize.y), 0);
				
				// With the dock on the right, the tab list starts at the view's left edge.
				p.x							= min.x;
				p.y							= -1 + m_tabsSize.y;
				
			}else{
				driverLocalPosition			= new Vector3(0, -m_tabsSize.y, 0);
				
				p.x							= min.x;
				p.y							= 1;
			}
			
		}else{
			if(m_tabFlip){
				driverLocalPosition			= new Vector3(0, 1 + (1 - m_tabsSize.y), 0);
				
				// With the dock on the left, the tab list starts at the dock's right edge.
				p.x							= m_mainDock.transform.position.x + m_mainDockSize.x;
				p.y							= -1 + m_tabsSize.y;
				
			}else{
				driverLocalPosition			= new Vector3(0, -m_tabsSize.y, 0);
				
				p.x							= m_mainDock.transform.position.x + m_mainDockSize.x;
				p.y							= 1;
			}
			
		}
		
		// Hidden strip: the list is shifted by the tab height, down when flipped and up otherwise,
		// so the strip moves outward by its own height.
		if(!m_tabVisible){
			if(m_tabFlip){
				p.y							-= m_tabsSize.y;
			}else{
				p.y							+= m_tabsSize.y;
			}
			
		}
		
		m_currentTab.transform.position		= p;
		m_currentTab.syvelinIGui3dTabListController.size				= newSize;
		m_currentTab.syvelinIGui3dTabListController.driverLocalPosition	= driverLocalPosition;
		
		m_currentTab.syvelinIGui3dTabListController.ForceUpdate();
		m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
	}

	/// <summary>
	/// Centers a tab's content horizontally in the width left beside the dock, and resets its scale
	/// to 1. This discards any zoom the image manipulator applied.
	/// </summary>
	private void scene_center_tab_content_onselect(syvelinIGui3dBaseController selected){
		Vector3	newLocalPosition	= selected.item.transform.localPosition;
		Vector3	newLocalScale		= selected.item.transform.localScale;

		if(m_mainDockFlip){

			float width				=  syvelinSystem.mainCamera.worldViewDelta.x - m_mainDockSize.x;
			if(!m_mainDockVisible){
				width				+= m_mainDockSize.x;
			}
			
			// Example: width 2.9 and content 2.5 give x = 0.2. Content wider than the space gives
			// a negative x: here it is doubled (width 2.9, content 3.3 gives -0.4), while the
			// other branch clamps it to 0.
			newLocalPosition.x		= (width - selected.item.size.x) * 0.5f;
			
			if(newLocalPosition.x < 0){
				newLocalPosition.x	= newLocalPosition.x * 2;
			}
			
			newLocalPosition.y		= 0;
			
		}else{
			
			float width				= syvelinSystem.mainCamera.worldViewDelta.x - m_mainDockSize.x;
			if(!m_mainDockVisible){
				width				+= m_mainDockSize.x;
			}
			
			newLocalPosition.x		= (width - selected.item.size.x) * 0.5f;
			
			if(newLocalPosition.x < 0){
				newLocalPosition.x	= 0;
			}
			
			newLocalPosition.y		= 0;
			
		}
		
		// With the tab strip hidden, content is moved to center it in the full view height. For
		// example, view height 2 and content 1.6 give y = -0.2 when not flipped.
		if(!m_tabVisible){
			
			float height			= syvelinSystem.mainCamera.worldViewDelta.y;
			
			if(m_tabFlip){
				
				newLocalPosition.y += m_tabsSize.y - ((height - selected.item.size.y) * 0.5f);
				
			}else{
				
				newLocalPosition.y -= (height - selected.item.size.y) * 0.5f;
				
			}
		}

		newLocalScale.x			= 1;
		newLocalScale.y			= 1;
		newLocalScale.z			= 1;
		
		selected.item.transform.localPosition	= newLocalPosition;
		selected.item.transform.localScale		= newLocalScale;
	}

	/// <summary>
	/// Turns swipes into navigator moves. Left raises the tab index x by 1 and Right lowers it; Up
	/// raises the dock index y and Down lowers it. scene_set_navigator clamps results that fall
	/// outside the lists.
	/// </summary>
	private void on_gesture_broadcast(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture){
		switch(eGesture){
			case syvelinGestureCallbacks.EGesture.Left:
				scene_set_navigator((int)m_navigatorPosition.x + 1, (int)m_navigatorPosition.y);
				break;

			case syvelinGestureCallbacks.EGesture.Right:
				scene_set_navigator((int)m_navigatorPosition.x - 1, (int)m_navigatorPosition.y);
				break;

			case syvelinGestureCallbacks.EGesture.Up:
				scene_set_navigator((int)m_navigatorPosition.x, (int)m_navigatorPosition.y + 1);
				break;

			case syvelinGestureCallbacks.EGesture.Down:
				scene_set_navigator((int)m_navigatorPosition.x, (int)m_navigatorPosition.y - 1);
				break;
		}
	}

	/// <summary>
	/// Sends moves made by the user to every navigator parameter. The payload is m_navigatorRanges
	/// with 1-based y and x appended: ranges {"1":3,"2":2, and position (0, 1) give
	/// {"1":3,"2":2,"y":2,"x":1}. Moves with bUser false are not sent.
	/// </summary>
	private void on_navigator_change(syvelinIEdenScenePlantController scene, bool bUser, int x, int y){
		try {
			if(m_client.driver.isReady){
				if(bUser){
					string strSend	= m_navigatorRanges;
					strSend += "\"y\":" + (y + 1) + ",\"x\":" + (x + 1) + "}";

					for(int i=0;i<m_uiNavigatorEdenSids.Count;i++){
						m_client.driver.eve.SendParameterValueAsString(m_uiNavigatorEdenSids[i], strSend);
					}
				}

			}
		} catch(Exception e) {
			M.WriteLine(e);
		}
	}
	#endregion

	#region Build Scene
	/// <summary>
	/// Forwards a click on the logout dock button to the logout callback, if one is set.
	/// </summary>
	private void on_logout_clicked(syvelinSelectionManager.SelectionData oData){
		if(m_onLogoutCallback != null){
			m_onLogoutCallback(this);
		}
	}

	/// <summary>
	/// Handles a click on a dock button. It hides the current tab list, shows the list mapped to
	/// the clicked object and aligns it, then selects a tab: index 0 the first time, otherwise the
	/// same index again. Finally it updates the background and the navigator.
	/// </summary>
	private void scene_maindock_item_onClickedCallback(syvelinSelectionManager.SelectionData oData){
		
		if(m_currentTab != null){
			m_currentTab.syvelinIGui3dItem.isActive	= false;
		}

		if(m_mapTabs.ContainsKey(oData.objectOver)){
			m_currentTab						= m_mapTabs[oData.objectOver];
			m_currentTab.syvelinIGui3dItem.isActive	= true;
			scene_align_tab_to_screen(m_currentTab);
			
			// selectedIndex is -1 when nothing has been selected yet in this list.
			if(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex == -1){
				m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(0);
			}else{
				int index	= m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex;
				m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(index);
			}
		}
		
		m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
		scene_update_camera_background();
		// Passes the flag, which is true outside scene_set_navigator, so a click counts as a user
		// move and is sent to the navigator parameters.
		scene_update_navigator(m_update_navigator_from_user);
	}
	
	/// <summary>
	/// Refits the background image each time its tab background changes size, as long as a tab list
	/// is current.
	/// </summary>
	private void scene_tab_content_onChangeSize(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){
		if(m_mapBackgroundImage.ContainsKey(oObj)){
			syvelinIGui3dItem oImg				= m_mapBackgroundImage[oObj];
			if(m_currentTab != null){
				scene_update_tab_image_transform(oObj, oImg);
			}
		}
	}

	/// <summary>
	/// Moves the selection to dock index y and tab index x, both 0-based, clamping each to its
	/// list. Returns at once when (x, y) already equals the stored position, and does nothing
	/// before the dock exists.
	/// </summary>
	private void scene_set_navigator(int x, int y){
		// The comparison uses the requested values before clamping, while the stored position
		// holds the clamped ones.
		if(m_navigatorPosition.x == x && m_navigatorPosition.y == y){
			return;
		}
		
		if(m_mainDock != null){
			
			// Cleared for the rest of this method, so callbacks triggered by the selections below
			// count as a programmatic move.
			m_update_navigator_from_user	= false;
			
			if(y < 0){
				y						= 0;
			}
			// y is capped at children.Count - 2; for example, with 5 children y = 7 becomes 3.
			if(y >= m_mainDock.syvelinIGui3dListController.children.Count - 1){
				y						= m_mainDock.syvelinIGui3dListController.children.Count - 2;
			}
			
			m_mainDock.syvelinIGui3dListController.SelectItemByIndex(y);
			syvelinIGui3dBaseController objItem	= m_mainDock.syvelinIGui3dListController.selectedItem;
			
			if(m_currentTab != null){
				m_currentTab.syvelinIGui3dItem.isActive	= false;
			}
			
			// Only dock buttons that have a tab list switch tabs. For any other button, such as
			// logout, m_currentTab keeps pointing at the list that was just made inactive.
			if(objItem != null && m_mapTabs.ContainsKey(objItem.item.gameObject)){
				
				m_currentTab					= m_mapTabs[objItem.item.gameObject];
				m_currentTab.syvelinIGui3dItem.isActive	= true;
				scene_align_tab_to_screen(m_currentTab);
				
				if(x < 0){
					x					= 0;
				}
				// x is capped at the last tab; for example, with 3 tabs x = 5 becomes 2.
				if(x >= m_currentTab.syvelinIGui3dTabListController.tabsList.children.Count){
					x					= m_currentTab.syvelinIGui3dTabListController.tabsList.children.Count - 1;
				}
				
				m_currentTab.syvelinIGui3dTabListController.tabsList.SelectItemByIndex(x);
				m_currentTab.syvelinIGui3dTabListController.tabsList.ForceUpdate();
			}
			
			scene_update_camera_background();
			
			// Stores the clamped position, so a later call with these values returns early.
			m_navigatorPosition.x			= x;
			m_navigatorPosition.y			= y;
			
			m_update_navigator_from_user	= true;
		}
	}
	
	/// <summary>
	/// Fits the image inside its background while keeping the texture's aspect ratio, using
	/// LetterBox.
	/// </summary>
	private void scene_update_tab_image_transform(syvelinIGui3dItem oBackground, syvelinIGui3dItem oImage){
		Texture2D			texture				= oImage.mesh.texture;
		Vector3				pos					= oImage.gameObject.transform.localPosition;
		Vector3 letterBox						= syvelinMathUtility.LetterBox(oBackground.size, new Vector3(texture.width, texture.height, 0));
		
		// When the fitted width differs from the background width, the image is centered
		// horizontally: background width 3 and fitted width 2 give x = 0.5. Otherwise it is moved
		// down by half the unused height.
		if(letterBox.x != oBackground.size.x){
			
			Vector3 newSize						= oBackground.size;
			pos.x								= (newSize.x - letterBox.x) * 0.5f;
			
		}else{
			
			pos.y								= (oBackground.size.y - letterBox.y) * -0.5f;
		}
		
		oImage.size								= letterBox;
		oImage.gameObject.transform.localPosition	= pos;
	}
	
	private void transform_uvw(syvelinIGui3dItem oItem, Camera oCamera, out Vector2 textureOffset, out Vector2 textureSize){
		textureOffset						= Vector2.zero;
		textureSize							= Vector2.zero;
		
		Bounds	bounds						= oItem.bounds;
		Vector3 min							= oCamera.WorldToViewportPoint(bounds.min);
		Vector3 max							= oCamera.WorldToViewportPoint(bounds.max);
		
		textureOffset						= (Vector2) min;
		textureSize							= (Vector2) (max - min);
	}
	
	/// <summary>
	/// Blurs the dock and tab strip, then sets the camera background from the selected tab content.
	/// Opaque content lends its color and no texture; transparent content shows the skin color with
	/// the scene background texture. Without an argument it reads the current tab list's selection,
	/// and it returns when nothing is selected.
	/// </summary>
	private void scene_update_camera_background(syvelinIGui3dBaseController selected = null){
		syvelinIGui3dItem oCameraBG				= syvelinSystem.mainCamera.background.item;
		if(selected == null && m_currentTab != null){
			selected						= m_currentTab.syvelinIGui3dTabListController.Get3dItemTab(m_currentTab.syvelinIGui3dTabListController.tabsList.selectedItem) ;
		}
		
		if(selected == null) return;
		
		syvelinGui3dSystem.SetBlurredBackground(m_mainDock.syvelinIGui3dListController.item);
		if(m_currentTab != null){
			syvelinGui3dSystem.SetBlurredBackground(m_currentTab.syvelinIGui3dTabListController.tabsList.item);
		}
		
		if(!selected.item.mesh.isTrasparent){
			oCameraBG.mesh.color		= selected.item.mesh.color;
			oCameraBG.mesh.texture		= null;
		}else{
			oCameraBG.mesh.color	= syvelinGui3dSystem.skin.backgroundSceneColor;
			oCameraBG.mesh.texture	= m_textureBackground;
		}
	}
	
	/// <summary>
	/// Reads the dock and tab selection back into m_navigatorPosition, using x = -1 when no tab
	/// list is current. It raises onNavigatorChangeCallback only when a value changed. When a shell
	/// logic component exists and the driver is ready, it also sends the position to it, whether or
	/// not anything changed.
	/// </summary>
	private void scene_update_navigator(bool bUser = true){
		int nx								= -1;
		int ny								= m_mainDock.syvelinIGui3dListController.selectedIndex;

		if(m_currentTab != null){
			nx								= m_currentTab.syvelinIGui3dTabListController.tabsList.selectedIndex; 
		}

		bool bChanged						= false;
		if(m_navigatorPosition.x != nx){
			m_navigatorPosition.x			= nx;
			bChanged						= true;
		}

		if(m_navigatorPosition.y != ny){
			m_navigatorPosition.y			= ny;
			bChanged						= true;
		}

		if(m_onNavigatorChangeCallback != null){
			if(bChanged){
				m_onNavigatorChangeCallback(this, bUser, nx, ny);
			}
		}

		if(m_client.driver.isReady && m_logicShellCallback != null){

			// Same payload as on_navigator_change, with 1-based indices. x is 0 when no tab list
			// is current.
			string strSend	= m_navigatorRanges;
			strSend += "\"y\":" + (ny + 1) + ",\"x\":" + (nx + 1) + "}";
			m_client.driver.logic.SendMessage(m_logicShellCallback.uid, "navigator_change", strSend);
		}
	}
	
	/// <summary>
	/// Slides tab contents when the tab changes. A move to a lower index sends the old content off
	/// to the right and brings the new one in from beyond the left edge; a move to a higher index
	/// does the opposite. When the index is unchanged only the new content slides in: from the
	/// right if lastIndex is above 0, otherwise from the left.
	/// </summary>
	private void scene_tab_item_change(syvelinIGui3dTabListController oTabListController, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost){
		
		int lastIndex						= oTabListController.tabsList.lastIndex;
		int selectedIndex					= oTabListController.tabsList.selectedIndex;
		
		// Set Swip Animation
		if(lastIndex > selectedIndex){
			
			// The old content is reactivated and its scale reset so it stays visible while
			// leaving. The end handler added below deactivates it.
			if(lost != null){
				lost.item.isActive			= true;
				lost.item.transform.localScale	= Vector3.one;
				syvelinIAnimatorPosition oAnim		= lost.item.animator.syvelinIAnimatorPosition;
				Vector3 p0						= lost.item.transform.position;
				Vector3 p1						= syvelinSystem.mainCamera.worldViewMax;
				p1.y							= p0.y;
				p1.z							= p0.z;
				
				oAnim.start						= p0;
				oAnim.end						= p1;
				oAnim.onEndCallback				+= delegate(syvelinIAnimatorBase sender) {
					lost.item.isActive			= false;
				};
				
				oAnim.Start();
			}
			
			if(selected != null){
				scene_center_tab_content_onselect(selected);
				syvelinIAnimatorPosition oAnim		= selected.item.animator.syvelinIAnimatorPosition;
				Vector3 p0						= syvelinSystem.mainCamera.worldViewMin;
				Vector3 p1						= selected.item.transform.position;
				// Starts one content width left of the view's left edge, so the content enters
				// entirely from outside.
				p0.x							-= selected.item.size.x;
				p0.y							= p1.y;
				p0.z							= p1.z;
				
				oAnim.start						= p0;
				oAnim.end						= p1;
				// Clearing the handlers stops a hide-on-end handler, added when this same item
				// last slid out, from hiding it after it arrives.
				oAnim.onEndCallback				= null;
				oAnim.Start();
			}
			
			
			
		}else if(lastIndex < selectedIndex){
			if(lost != null){
				lost.item.isActive				= true;
				lost.item.transform.localScale	= Vector3.one;
				syvelinIAnimatorPosition oAnim		= lost.item.animator.syvelinIAnimatorPosition;
				Vector3 p0						= lost.item.transform.position;
				Vector3 p1						= syvelinSystem.mainCamera.worldViewMin;
				p1.x							-= lost.item.size.x;
				p1.y							= p0.y;
				p1.z							= p0.z;
				
				oAnim.start						= p0;
				oAnim.end						= p1;
				oAnim.onEndCallback				+= delegate(syvelinIAnimatorBase sender) {
					lost.item.isActive			= false;
				};
				
				oAnim.Start();
			}
			
			
			if(selected != null){
				scene_center_tab_content_onselect(selected);
				syvelinIAnimatorPosition oAnim		= selected.item.animator.syvelinIAnimatorPosition;
				Vector3 p0						= syvelinSystem.mainCamera.worldViewMax;
				Vector3 p1						= selected.item.transform.position;
				p0.y							= p1.y;
				p0.z							= p1.z;
				
				oAnim.start						= p0;
				oAnim.end						= p1;
				oAnim.onEndCallback				= null;
				oAnim.Start();
			}
			
		}else if(selected != null){
			scene_center_tab_content_onselect(selected);
			syvelinIAnimatorPosition oAnim			= selected.item.animator.syvelinIAnimatorPosition;
			
			if(lastIndex > 0){
				Vector3 p0						= syvelinSystem.mainCamera.worldViewMax;
				Vector3 p1						= selected.item.transform.position;
				p0.y							= p1.y;
				p0.z							= p1.z;
				
				oAnim.start						= p0;
				oAnim.end						= p1;
				oAnim.onEndCallback				= null;
				oAnim.Start();
			}else{
				Vector3 p0						= syvelinSystem.mainCamera.worldViewMin;
				Vector3 p1						= selected.item.transform.position;
				p0.x							-= selected.item.size.x;
				p0.y							= p1.y;
				p0.z							= p1.z;
				
				oAnim.start						= p0;
				oAnim.end						= p1;
				oAnim.onEndCallback				= null;
				oAnim.Start();
			}
		}

	}

	/// <summary>
	/// Creates the cross button with a logo child whose look follows the button's state, keeps the
	/// logo's aspect as the button is resized, and on click opens a modal panel with version and
	/// connection details. The button starts inactive; update_main_dock_transform activates it.
	/// </summary>
	private void build_cross_button(){
		syvelinIGui3dButtonProController logo	= syvelinGui3dSystem.Create3dButtonPro().syvelinController;
		logo.item.name						= "logo";
		logo.text.text						= string.Empty;
		logo.item.isInteractive				= false;
		
		m_crossButton						= syvelinGui3dSystem.Create3dButtonPro().syvelinController;
		m_crossButton.item.name				= "m_crossButton";
		m_crossButton.text.text				= string.Empty;
		m_crossButton.item.mesh.texture		= null;
		m_crossButton.item.mesh.color		= Color.red;

		logo.item.transform.parent			= m_crossButton.item.transform;
		// The logo sits 0.01 along negative z in the button's local space.
		logo.item.transform.localPosition	= new Vector3(0, 0, -0.01f);
		
		// Icon rectangle from the skin's atlas: x and y are used as the texture size, z and w as
		// the offset.
		Vector4 uv4 = syvelinGui3dSystem.skin.icons.Get("logo");
		logo.item.mesh.textureSize			= new Vector3(uv4.x, uv4.y);
		logo.item.mesh.textureOffset		= new Vector3(uv4.z, uv4.w);
		
		logo.onGfxStateCallback 			+= delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			
		};
		
		m_crossButton.onGfxStateCallback 	+= delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			switch(eState){
				case syvelinGui3dButtonProController.EGfxState.Selected:
					logo.item.mesh.texture	= syvelinGui3dSystem.skin.iconsSelected.texture;
					logo.item.mesh.color	= syvelinGui3dSystem.skin.selectionColor;
					logo.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.NotSelected:
					logo.item.mesh.texture	= syvelinGui3dSystem.skin.icons.texture;
					logo.item.mesh.color	= Color.white;
					logo.text.Update();
					break;
				
				case syvelinGui3dButtonProController.EGfxState.Disable:
					logo.item.mesh.color	= new Color(1, 1, 1, 0);
					logo.text.Update();
					break;
			}
		};
		
		m_crossButton.item.onSizeChangedCallback	+= delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
			Vector3 uvSize				= Vector3.one;
			// Keeps the logo's aspect. A 0.3 x 0.2 button has aspect 1.5, so the logo's UV x scale
			// becomes 1 / 1.5, about 0.67. A taller button multiplies UV y by the aspect instead.
			float aspect				= newSize.x / newSize.y;
			if(aspect >= 1f){
				uvSize.x				= uvSize.x / aspect;
			}else{
				uvSize.y				= uvSize.y * aspect;
			}
			
			logo.item.mesh.scale		= uvSize;
			logo.item.size				= newSize;
		};
		
		// Reads m_client when the click happens, so it relies on a build having set the client.
		m_crossButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			string info					= string.Empty;

			info						+= "EVE Remote:\nv." + eden_main.VERSION + "\n\n";
			info						+= "EVE Server:\nv." + m_client.driver.version + "\n";
			info						+= m_client.driver.connectionName + "\n";
			info						+= "Serial " + m_client.driver.serial + "\n";
			info						+= "Connection IP " + m_client.driver.connectionAddress + "\n";

			syvelinIGui3dButtonProController oInfo = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
			oInfo.item.name						= "info_view";
			oInfo.item.isInteractive			= false;
			oInfo.item.mesh.isTrasparent		= true;
			oInfo.label							= info;
			oInfo.onGfxStateCallback 			+= delegate (syvelinIGui3dButtonProController senderInfo, syvelinGui3dButtonProController.EGfxState eState) {
				senderInfo.text.color			= syvelinGui3dSystem.skin.textColor;
			};
			
			oInfo.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			oInfo.Update();
			oInfo.item.Show(true, true, 0f, true);
			Vector3 p	= oInfo.item.transform.position;
			p.z			= -9f;
			oInfo.item.transform.position = p;
			
			// The modal region receives a delegate that destroys the info panel.
			syvelinGui3dSystem.ShowModalRegionUnder(oInfo.item, true, false, delegate() {
				GameObject.Destroy(oInfo.item.gameObject);
			});
		};
		
		m_crossButton.Update();
		m_crossButton.item.isActive		= false;
	}
	
	/// <summary>
	/// Prepares the layout for a new build. It stores the bar sizes and canvas, computes the world
	/// area that canvas pixels map into, creates the empty dock with its selection styling, and
	/// then raises onStartBuildCallback.
	/// </summary>
	private void scene_begin(Vector2 v2PixelCanvas, float mainDockWidth, float tabsHeight, Texture2D background = null){
		
		// Resets to the -1 sentinel so the scene_set_navigator(0, 0) in scene_end is not skipped
		// as a repeat.
		m_navigatorPosition				= new Vector3(-1, -1, -1);
		
		m_mainDockSize.x				= mainDockWidth;
		m_tabsSize.y					= tabsHeight;
		
		m_canvasPixelSize				= v2PixelCanvas;
		m_canvasAspect					= m_canvasPixelSize.x / m_canvasPixelSize.y;
		
		// Free area beside the bars, widened by the size of any hidden bar.
		Vector2 size					= new Vector2(m_canvasAspect * 2f - m_mainDockSize.x, 2 - m_tabsSize.y);
		
		if(!m_mainDockVisible){
			size.x						+= m_mainDockSize.x;
		}
		if(!m_tabVisible){
			size.y						+= m_tabsSize.y;
		}
		
		float aspect					= size.x / size.y;
		m_canvasTabContent				= new Vector2(m_canvasAspect * 2f, 2f);
		
		// Example: canvas 1600 x 1000 (aspect 1.6), dock 0.2, tabs 0.4. The free area is 3.0 x
		// 1.6, aspect 1.875, which is at least 1.6. With visible tabs, the full 3.2 x 2 area is
		// scaled by 1 - 0.4/2 = 0.8 to give 2.56 x 1.6. A narrower free area is scaled by the
		// dock's share of the width instead.
		if(aspect >= m_canvasAspect){
			
			if(m_tabVisible){
				m_canvasTabContent		*= 1f - (m_tabsSize.y / m_canvasTabContent.y);
			}
			
		}else if(m_mainDockVisible){
			
			m_canvasTabContent			*= 1f - (m_mainDockSize.x / m_canvasTabContent.x);
		}

		m_textureBackground				= background;
		syvelinSystem.mainCamera.background.item.mesh.texture		= m_textureBackground;
		
		m_mainDock						= syvelinGui3dSystem.Create3dList(false);
		m_mainDock.syvelinIGui3dItem.layer	= syvelinGui3dSystem.layerNoBlurID;
		m_mainDock.name					= "m_mainDock";
		m_mainDock.syvelinIGui3dItem.mesh.color	= m_mainDockColor;
		m_mainDock.syvelinController.horizontal	= false;
		m_mainDock.syvelinController.outline	= false;
		
		syvelinIGui3dListController oLC		= m_mainDock.syvelinIGui3dListController;
		oLC.scrollVertical				= true;

		m_mainDock.transform.parent		= m_parent;
		update_main_dock_transform();

		// Marks the newly selected dock button as selected and the previous one as unselected. The
		// list's cursor is shown only when the selected button has no selected-state texture.
		m_mainDock.syvelinIGui3dListController.onSelectionChangeCallback += delegate(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost){
			syvelinIGui3dButtonController oBtnController	= null;

			if(selected != null){
				oBtnController							= selected as syvelinIGui3dButtonController;
				if(oBtnController != null){
					oBtnController.selected				= true;
					oBtnController.Update();

					sender.cursorEnabled				= (oBtnController.textureSelected == null);
				}
			}
			
			if(lost != null){
				oBtnController							= lost as syvelinIGui3dButtonController;
				if(oBtnController != null){
					oBtnController.selected				= false;
					oBtnController.Update();
				}
			}
		};

		if(m_onStartBuildCallback != null){
			m_onStartBuildCallback(this);
		}
	}

	/// <summary>
	/// Removes the screen-change handler, hides the cross button, destroys the dock and every tab
	/// list, and clears the tab and image maps. It reads m_crossButton, so Init must have run.
	/// </summary>
	private void scene_destroy(){
		// Removed first so no layout pass runs against objects being destroyed; scene_end adds it
		// back.
		syvelinSystem.onScreenChangedCallback	-= on_screen_change;
		
		m_crossButton.item.isActive			= false;

		if(m_mainDock != null){
			GameObject.Destroy(m_mainDock.gameObject);
		}
		foreach(KeyValuePair<GameObject, syvelinGui3dTabList> kvp in m_mapTabs){
			if(kvp.Value != null){
				GameObject.Destroy(kvp.Value.gameObject);
			}
		}

		m_mainDock							= null;
		m_currentTab						= null;
		m_mapTabs.Clear();
		m_mapBackgroundImage.Clear();
	}
	
	/// <summary>
	/// Finishes a build: subscribes to screen changes, lays out the dock, raises
	/// onEndBuildCallback, and selects tab 0 of dock button 0.
	/// </summary>
	private void scene_end(){
		syvelinSystem.onScreenChangedCallback += on_screen_change;

		m_mainDock.syvelinIGui3dListController.ForceUpdate();

		if(m_onEndBuildCallback != null){
			m_onEndBuildCallback(this);
		}

		scene_set_navigator(0, 0);
	}
	
	/// <summary>
	/// Adds a dock button whose size is given as a fraction of the dock width: (1, 1) with dock
	/// width 0.3 gives 0.3 x 0.3. The label hangs under the icon, so the list slot is made taller
	/// by the text height; text 0.05 high makes the slot 0.3 x 0.35. Returns null if creation
	/// fails.
	/// </summary>
	private syvelinIGui3dItem scene_add_item_to_dock(string name, Vector3 size, Color color, Texture2D oTexture, Texture2D oTextureSelected = null){
		syvelinIGui3dItem oItem					= null;
		try{

			syvelinGui3dButton oElement				= syvelinGui3dSystem.Create3dButton();
			syvelinIGui3dButtonController oCtrl	= oElement.syvelinController;
			oCtrl.texture						= oTexture;
			oCtrl.textureSelected				= oTextureSelected;
			size								*= m_mainDock.syvelinIGui3dListController.size.x;
			size.z								= 0;

			oElement.name						= name;
			
			oElement.syvelinController.item.size		= size;
			oElement.syvelinController.text.text	= name;
			oElement.syvelinController.text.anchor	= TextAnchor.LowerCenter;
			oElement.syvelinController.text.editable= false;
			oElement.syvelinController.text.eOverflow	= syvelinGui3dMeshText.EOverFlow.AddNewLine;
			oElement.syvelinController.text.overflow		= false;
			oElement.syvelinController.text.fontSize	= syvelinGui3dSystem.fontSize * m_mainDockFontScale;
			oElement.syvelinController.text.Update();

			// The label is offset down by its own height so it sits under the icon.
			oElement.syvelinController.text.offset		= new Vector3(0, -oElement.syvelinController.text.textBounds.size.y, 0);
			// Icon and label share the given color, at the unselected alpha.
			oElement.syvelinController.text.color		= new Color(color.r, color.g, color.b, m_unselectedAlpha);
			oElement.syvelinController.text.Update();

			oElement.syvelinController.item.mesh.color	= oElement.syvelinController.text.color;
			oElement.syvelinController.item.mesh.texture	= oTexture;

			// offset.y is negative, so subtracting it adds the label height to the slot.
			size.y								-= oElement.syvelinController.text.offset.y;

			m_mainDock.syvelinIGui3dListController.AddGui3dItem(oCtrl, new Vector3(0, m_mainDock.syvelinIGui3dListController.driverSize.y, 0), size);
			oElement.gameObject.isStatic		= true;
			m_mainDock.syvelinIGui3dListController.ForceUpdate();
			
			oItem 							= oElement.syvelinController.item;

		}catch(Exception e){
			M.WriteLine(e);
		}

		return oItem;
	}

	/// <summary>
	/// Creates the tab list for one dock button, stores it in m_mapTabs under the button's
	/// GameObject, and makes a click on the button open it. The list starts inactive, at the
	/// button's position pushed 200 along z, until it is selected and aligned. Returns null if
	/// creation fails.
	/// </summary>
	private syvelinIGui3dTabListController scene_add_tablist_to_item_maindock(syvelinIGui3dItem oMainDockItem){
		syvelinIGui3dTabListController oTabListController	= null;

		try{

			float Zdepth				= 200f;
			
			syvelinGui3dTabList oElement	= syvelinGui3dSystem.Create3dTabList(false);
			oElement.syvelinIGui3dItem.layer				= syvelinGui3dSystem.layerNoBlurID;
			oElement.name				= "tabs_" + oMainDockItem.gameObject.name;
			oElement.syvelinIGui3dItem.mesh.color			= m_mainDockColor;
			
			oTabListController			= oElement.syvelinIGui3dTabListController;
			oTabListController.tabsSize	= m_tabsSize;
			
			oElement.transform.parent	= m_parent;
			oElement.transform.position	= oMainDockItem.transform.position;
			
			oElement.transform.Translate(0, 0, Zdepth);
			
			oTabListController.size		= new Vector3(1, 2, 0);
			// Every tab list shares the content canvas computed in scene_begin, so all contents
			// use one coordinate space.
			oTabListController.tabContentCanvas	= m_canvasTabContent;
			
			oElement.syvelinIGui3dItem.mesh.isTrasparent	= true;
			oTabListController.tabsList.item.mesh.color	= m_mainDockColor;
			
			oTabListController.tabsList.scrollHorizontal	= true;
			
			Vector3 p					= oTabListController.tabsList.item.transform.position;
			// The tab strip is placed 0.5 along z from the dock's z.
			p.z							= m_mainDock.transform.position.z + 0.5f;
			oTabListController.tabsList.item.transform.position	= p;
			
			// Added before the background and navigator handler further down; a multicast delegate
			// calls its handlers in the order they were added.
			oTabListController.onTabChangeCallback		+= scene_tab_item_change;
			oTabListController.ForceUpdate();
			
			oElement.syvelinIGui3dItem.isActive				= false;
			
			oMainDockItem.selectionCallbacks.onClickedCallback	+= scene_maindock_item_onClickedCallback;
			m_mapTabs.Add(oMainDockItem.gameObject, oElement);
			
			oTabListController.onTabChangeCallback		+= delegate(syvelinIGui3dTabListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) {
				scene_update_camera_background(selected);
				scene_update_navigator(m_update_navigator_from_user);
			};

			// Same selected and unselected styling as the dock, applied to the tab buttons.
			oTabListController.tabsList.onSelectionChangeCallback	+= delegate(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost){
				syvelinIGui3dButtonController oBtnController	= null;
				
				if(selected != null){
					oBtnController							= selected as syvelinIGui3dButtonController;
					if(oBtnController != null){
						oBtnController.selected				= true;
						oBtnController.Update();
						
						sender.cursorEnabled				= (oBtnController.textureSelected == null);
					}
				}
				
				if(lost != null){
					oBtnController							= lost as syvelinIGui3dButtonController;
					if(oBtnController != null){
						oBtnController.selected				= false;
						oBtnController.Update();
					}
				}
			};
		}catch(Exception e){
			M.WriteLine(e);
		}

		return oTabListController;
	}

	/// <summary>
	/// Adds a tab button whose width is the larger of the label width and the tab height, plus the
	/// 0.05 gap. The last argument is one minus the label height over the tab height; for example,
	/// label 0.06 and tab 0.3 give 0.8.
	/// </summary>
	private syvelinIGui3dBaseController scene_add_tab_to_tabList(syvelinIGui3dTabListController oTabList, string name, Vector3 size, Color color, Texture2D oTexture, Texture2D oTextureSelected = null){
		syvelinIGui3dBaseController oItem		= null;

		try{
			syvelinGui3dButton oTabElement			= syvelinGui3dSystem.Create3dButton();
			syvelinIGui3dButtonController oTabCtrl	= oTabElement.syvelinController;

			oTabCtrl.texture					= oTexture;
			oTabCtrl.textureSelected			= oTextureSelected;

			oTabElement.name					= name;
			
			oTabElement.syvelinController.text.text			= name;
			oTabElement.syvelinController.text.fontSize	= syvelinGui3dSystem.fontSize * m_tabFontScale;
			oTabElement.syvelinController.text.anchor		= TextAnchor.LowerCenter;
			oTabElement.syvelinController.text.Update();
			
			float tabNameHeight	= oTabElement.syvelinController.text.textBounds.size.y;
			oTabElement.syvelinController.text.editable		= false;
			oTabElement.syvelinController.text.offset		= new Vector3(0, -tabNameHeight, 0);
			oTabElement.syvelinController.text.color		= color;

			oTabElement.syvelinController.item.mesh.color	= color;
			oTabElement.syvelinController.item.mesh.texture	= oTexture;
			
			float customLabelWidth						= oTabElement.syvelinController.text.textBounds.size.x;
			if(customLabelWidth > oTabList.tabsSize.y){
				oTabList.AddGui3dItem(oTabCtrl, new Vector3(customLabelWidth + m_tab_space_length, 0f, 0f), 1f - tabNameHeight / oTabList.tabsSize.y);
			}else{
				oTabList.AddGui3dItem(oTabCtrl, new Vector3(oTabList.tabsSize.y + m_tab_space_length, 0f, 0f), 1f - tabNameHeight / oTabList.tabsSize.y);
			}

			oItem 						= oTabCtrl;

		}catch(Exception e){
			M.WriteLine(e);
		}

		return oItem;
	}

	/// <summary>
	/// Creates the content background for a tab, with an optional image child. When gesturable, the
	/// user can drag, pinch and rotate it, and clicking the tab resets the manipulator. Returns the
	/// background item, to which components are parented.
	/// </summary>
	private syvelinIGui3dItem scene_add_background_to_tab(syvelinIGui3dTabListController oTabList, syvelinIGui3dBaseController oTab, string name, Color color, bool bTrasparent, bool bVisible, Texture2D oTexture, bool bGesturable = true){
		syvelinIGui3dBaseController oItem		= null;
		
		try{
			syvelinGui3dBackground oInfo				= syvelinGui3dSystem.Create3dBackground();
			oInfo.name								= name;
			oItem									= oInfo.syvelinController;
			oItem.item.mesh.color					= color;
			oItem.item.mesh.isTrasparent			= bTrasparent;
			oItem.item.onSizeChangedCallback		+= scene_tab_content_onChangeSize;
			
			if(oTexture != null){
				syvelinGui3dBackground oImgInfo			= syvelinGui3dSystem.Create3dBackground();
				oImgInfo.name						= name + "_image";
				// oItem briefly holds the image so the lines below configure it; it is set back to
				// the background afterwards.
				oItem								= oImgInfo.syvelinController;
				oItem.item.isInteractive			= false;
				oItem.item.mesh.color				= Color.white;
				oItem.item.mesh.texture				= oTexture;
				// The image is hidden through the transparency flag when the map's image is marked
				// not visible.
				oItem.item.mesh.isTrasparent		= !bVisible;
				
				oImgInfo.transform.parent			= oInfo.transform;
				oImgInfo.transform.localPosition	= new Vector3(0, 0, -0.1f);
				
				// Registered so scene_tab_content_onChangeSize can refit the image when the
				// background is resized.
				m_mapBackgroundImage.Add(oInfo.syvelinController.item, oImgInfo.syvelinController.item);
			}
			
			oItem									= oInfo.syvelinController;
			
			if(bGesturable){
				syvelinImageManipulatorCallbacks oManipulator	= new syvelinImageManipulatorCallbacks();
				
				// Both direct touches and notifications from child components feed the
				// manipulator, so a gesture that starts on a component still moves the background.
				oItem.item.selectable.onSelectionCallBack			+= 	delegate(syvelinSelectionManager.SelectionData oData) {
					oManipulator.Parse(oData);
				};
				oTab.item.selectionCallbacks.onClickedCallback		+= delegate(syvelinSelectionManager.SelectionData oData) {
					oManipulator.Reset();
				};
				oItem.item.selectable.onChildrenNotify				+= delegate(syvelinSelectionManager.SelectionData oData) {
					oManipulator.Parse(oData);
				};
				
				oManipulator.Init(oItem.item.gameObject);
				oManipulator.onMoveCallback			+= delegate(syvelinImageManipulatorCallbacks sender, Vector3 position) {
					// Any running slide animation is stopped so the finger position takes over. z
					// is kept so the depth order does not change.
					oItem.item.animator.syvelinIAnimatorPosition.Stop();
					position.z						= oItem.item.transform.position.z;
					oItem.item.transform.position	= position;
				};
				
				oManipulator.onTransformCallback	+= delegate(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position) {
					
					oItem.item.animator.syvelinIAnimatorPosition.Stop();
					Vector3 newLocalScale	= oItem.item.transform.localScale;
					localScale.z			= newLocalScale.z;
					position.z				= oItem.item.transform.position.z;
					
					oItem.item.transform.localScale		= localScale;
					oItem.item.transform.rotation		= rot;
					oItem.item.transform.position		= position;
				};
				
				oManipulator.onStopCallback			+= delegate(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position) {
					
					Vector3 newLocalScale	= oItem.item.transform.localScale;
					localScale.z			= newLocalScale.z;
					position.z				= oItem.item.transform.position.z;
					
					oItem.item.transform.localScale		= localScale;
					oItem.item.transform.rotation		= rot;
					oItem.item.transform.position		= position;
				};
			}
			
			// The background, not the image, is added as the tab's content.
			oTabList.AddGui3dItemToTab(oItem, oTab);

		}catch(Exception e){
			M.WriteLine(e);
		}
		
		return oItem.item;
	}
	
	private void scene_add_eveitem_to_tab_background(syvelinIGui3dItem oTabBackground, syvelinIGui3dEveItemProController oItem, Vector2 pixelPosition, Vector2 pixelSize, float scaleFactor, float scaleFactorWidth, float scaleFactorHeight, float depth = -0.2f) {
		
		try {
			oItem.item.gameObject.transform.parent				= oTabBackground.gameObject.transform;
			
			oItem.item.size	= new Vector3(
									m_canvasTabContent.x * (pixelSize.x / m_canvasPixelSize.x) * scaleFactor * scaleFactorWidth,
									m_canvasTabContent.y * (pixelSize.y / m_canvasPixelSize.y) * scaleFactor * scaleFactorHeight,
									0f
								);
			
			oItem.item.gameObject.transform.localPosition		= new Vector3(
				m_canvasTabContent.x * (pixelPosition.x / m_canvasPixelSize.x),
				m_canvasTabContent.y * -(pixelPosition.y / m_canvasPixelSize.y),
				depth
			);

			oItem.item.selectionCallbacks.lostClickIfDragged = true;

		} catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// Parents a component to a tab background and converts canvas pixels into content units.
	/// Example: content 2.56 x 1.6 on a 1600 x 1000 canvas. A 160 x 100 pixel icon with all scale
	/// factors at 1 becomes 0.256 x 0.16, and pixel position (400, 500) becomes local (0.64, -0.8),
	/// so pixel y maps to negative local y.
	/// </summary>
	private void scene_add_component_to_tab_background(syvelinIGui3dItem oTabBackground, syvelinGui3dButton oItem, Vector2 pixelPosition, Vector2 pixelSize, float scaleFactor, float scaleFactorWidth, float scaleFactorHeight, float depth = -0.2f) {
		
		try {
			oItem.gameObject.transform.parent				= oTabBackground.gameObject.transform;
			
			oItem.syvelinController.item.size	= new Vector3(
									m_canvasTabContent.x * (pixelSize.x / m_canvasPixelSize.x) * scaleFactor * scaleFactorWidth,
									m_canvasTabContent.y * (pixelSize.y / m_canvasPixelSize.y) * scaleFactor * scaleFactorHeight,
									0f
								);
			
			oItem.gameObject.transform.localPosition		= new Vector3(
				m_canvasTabContent.x * (pixelPosition.x / m_canvasPixelSize.x),
				m_canvasTabContent.y * -(pixelPosition.y / m_canvasPixelSize.y),
				depth
			);

			oItem.syvelinController.item.selectionCallbacks.lostClickIfDragged = true;
		} catch(Exception e){
			M.WriteLine(e);
		}
	}

	private void scene_set_eveitem_gfx_from_icon(Dictionary<string, string> resourceDictionary, JSONNode iconNode, syvelinIGui3dEveItemProController oEveItem){
		bool iscolored	= false;
		scene_set_eveitem_gfx_from_icon(resourceDictionary, iconNode, oEveItem, out iscolored);
	}

	private void scene_set_eveitem_gfx_from_icon(Dictionary<string, string> resourceDictionary, JSONNode iconNode, syvelinIGui3dEveItemProController oEveItem, out bool o_isColored){
		o_isColored						= false;
		try{
			string srcIconPan						= (string)iconNode["srcId"];
			Vector2 position						= new Vector2(iconNode["position"]["x"].AsInt, iconNode["position"]["y"].AsInt);
			Vector2 size							= new Vector2(iconNode["size"]["w"].AsInt, iconNode["size"]["h"].AsInt);
			o_isColored								= iconNode["enableColors"].AsBool;
			Color rgb								= new Color32((byte)iconNode["color"]["R"].AsInt, (byte)iconNode["color"]["G"].AsInt, (byte)iconNode["color"]["B"].AsInt, 255);
			if(!o_isColored){
				rgb = Color.white;
			}
			
			Texture2D oTexture						= null;
			string strResourceTextureName			= resourceDictionary[srcIconPan];
			if(!string.IsNullOrEmpty(strResourceTextureName)){
				if(!m_mapTextures.ContainsKey(strResourceTextureName)){
					byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName);
					
					if(png == null){
						throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
					}
					
					oTexture						= syvelinResourcesBuilder.BuildTexture2D(png);
					m_mapTextures.Add(strResourceTextureName, oTexture);
					
				}else{
					oTexture						= m_mapTextures[strResourceTextureName];
				}
			}else{
				oTexture							= null;
			}
			
			Vector2[] uv							= syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, position, size);
			oEveItem.mainButton.item.mesh.textureSize		= new Vector2(size.x / oTexture.width, size.y / oTexture.height);
			oEveItem.mainButton.item.mesh.textureOffset		= uv[1];
			oEveItem.mainButton.item.mesh.color				= rgb;
			oEveItem.mainButton.item.mesh.texture			= oTexture;
			oEveItem.mainButton.text.color					= rgb;
			
		}catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// Overload for callers that do not need the colored flag.
	/// </summary>
	private void scene_set_mesh_from_icon(Dictionary<string, string> resourceDictionary, Dictionary<string, object> iconNode, syvelinIGui3dButtonController oBtnController){
		bool iscolored	= false;
		scene_set_mesh_from_icon(resourceDictionary, iconNode, oBtnController, out iscolored);
	}
	
	/// <summary>
	/// Applies one icon entry to a button. It loads or reuses the atlas texture named by srcId,
	/// selects the icon rectangle within it, and tints the mesh and label. The color is used only
	/// when enableColors is true, otherwise white, and o_isColored returns that flag. A failure is
	/// logged and leaves the button partly set.
	/// </summary>
	private void scene_set_mesh_from_icon(Dictionary<string, string> resourceDictionary, Dictionary<string, object> iconNode, syvelinIGui3dButtonController oBtnController, out bool o_isColored){
		o_isColored						= false;
		try{
			
			Dictionary<string, object> positionNode	= iconNode["position"] as Dictionary<string, object>;
			Dictionary<string, object> sizeNode		= iconNode["size"] as Dictionary<string, object>;
			Dictionary<string, object> colorNode	= iconNode["color"] as Dictionary<string, object>;
			string srcIconPan						= iconNode["srcId"].ToString();
			
			Vector2 position						= new Vector2(float.Parse(positionNode["x"].ToString()), float.Parse(positionNode["y"].ToString()));
			Vector2 size							= new Vector2(float.Parse(sizeNode["w"].ToString()), float.Parse(sizeNode["h"].ToString()));
			o_isColored								= bool.Parse(iconNode["enableColors"].ToString());
			// R, G and B must parse as bytes from 0 to 255; alpha is always 255.
			Color rgb								= new Color32(byte.Parse(colorNode["R"].ToString()), byte.Parse(colorNode["G"].ToString()), byte.Parse(colorNode["B"].ToString()), 255);
			if(!o_isColored){
				rgb = Color.white;
			}

			Texture2D oTexture						= null;
			// A srcId that is not in the resource map throws KeyNotFoundException, which the catch
			// below logs.
			string strResourceTextureName			= resourceDictionary[srcIconPan];
			if(!string.IsNullOrEmpty(strResourceTextureName)){
				if(!m_mapTextures.ContainsKey(strResourceTextureName)){
					byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName);
					
					if(png == null){
						throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
					}
					
					oTexture						= syvelinResourcesBuilder.BuildTexture2D(png);
					m_mapTextures.Add(strResourceTextureName, oTexture);
					
				}else{
					oTexture						= m_mapTextures[strResourceTextureName];
				}
			}else{
				oTexture							= null;
			}
			
			Vector2[] uv							= syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, position, size);
			// Example: a 64 x 64 icon in a 512 x 256 atlas gives a texture size of (0.125, 0.25).
			// The offset is the second UV corner returned by the builder.
			oBtnController.item.mesh.textureSize			= new Vector2(size.x / oTexture.width, size.y / oTexture.height);
			oBtnController.item.mesh.textureOffset			= uv[1];
			oBtnController.item.mesh.color					= rgb;
			oBtnController.item.mesh.texture				= oTexture;
            oBtnController.text.color						= rgb;
			
		}catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// Adds a controller under its uid. The first controller for a uid also appends that uid to
	/// m_edenSids, so each ID is queried once however many controllers share it. The uid must be
	/// set before this call.
	/// </summary>
	private void scene_add_eden_controller_to_map(syvelinIEdenParameterController edenController){
		List<syvelinIEdenParameterController> aControllers		= null;

		if(m_edenParameters.ContainsKey(edenController.uid)){
			aControllers									= m_edenParameters[edenController.uid];
			aControllers.Add(edenController);
		}else{
			aControllers									= new List<syvelinIEdenParameterController>();
			aControllers.Add(edenController);
			m_edenParameters.Add(edenController.uid, aControllers);
			m_edenSids.Add(edenController.uid);
		}
	}

	/// <summary>
	/// Lists the GUI under each parameter that drives it: once for hide mode Logic and once for
	/// interactive mode Logic. ID 0 and duplicates are skipped, and one GUI can appear under two
	/// IDs.
	/// </summary>
	private void scene_add_eden_view_logic(uint driverHidePramID, uint driverInteractivePramID, syvelinIEdenConponentGui drivenGui){
		List<syvelinIEdenConponentGui> aGuis					= null;

		if(driverHidePramID > 0 && drivenGui.hideMode == syvelinEEdenComponentGuiHideMode.Logic){
			if(m_edenGuis.ContainsKey(driverHidePramID)){
				aGuis										= m_edenGuis[driverHidePramID];
				if(!aGuis.Contains(drivenGui)){
					aGuis.Add(drivenGui);
				}
			}else{
				aGuis										= new List<syvelinIEdenConponentGui>();
				aGuis.Add(drivenGui);
				m_edenGuis.Add(driverHidePramID, aGuis);
			}
		}

		aGuis												= null;

		if(driverInteractivePramID > 0 && drivenGui.interactiveMode == syvelinEEdenComponentGuiInteractiveMode.Logic){
			if(m_edenGuis.ContainsKey(driverInteractivePramID)){
				aGuis										= m_edenGuis[driverInteractivePramID];
				if(!aGuis.Contains(drivenGui)){
					aGuis.Add(drivenGui);
				}
			}else{
				aGuis										= new List<syvelinIEdenConponentGui>();
				aGuis.Add(drivenGui);
				m_edenGuis.Add(driverInteractivePramID, aGuis);
			}
		}
	}

	/// <summary>
	/// Builds one placed component. It creates a button, attaches the behaviour that matches the
	/// definition's type, binds parameter controllers by ID, applies the hide and interactive
	/// rules, and stores one graphic state per icon. compNode is the referenced definition;
	/// compNodeOverride is the placed instance, which supplies the icons and UI flags. The button
	/// is created before any parsing, so a later exception is logged and the partly configured
	/// button is still returned.
	/// </summary>
	private syvelinGui3dButton	create_component(	Dictionary<string, string> resourceDictionary, 
												Dictionary<string, Dictionary<string, object>> mapComponents, 
												Dictionary<string, object> compNode, Dictionary<string, object> compNodeOverride, 
												string name, Color color, 
												float scaleFactor, float scaleFactorWidth, float scaleFactorHeight, 
												syvelinEEdenConponentGuiViewMode viewMode,
												syvelinEEdenComponentGuiHideMode eHideMode			= syvelinEEdenComponentGuiHideMode.Never, 
												uint hidePrmID									= 0,
												object hideValue								= null,
												syvelinEEdenComponentGuiInteractiveMode eInteractiveMode	= syvelinEEdenComponentGuiInteractiveMode.Always,
												uint interactivePrmID							= 0,
												object interactiveValue							= null){
		syvelinGui3dButton oComponent 				= null;
		try{
			
			bool readOnly							= false;
			bool disableCircle						= false;
			
			// uiReadOnly and uiDisableCircle are read from the placed instance, not from the
			// definition.
			if(compNodeOverride != null){
				if( compNodeOverride.ContainsKey("uiReadOnly") ){
					readOnly = bool.Parse(compNodeOverride["uiReadOnly"].ToString());
				}
				if( compNodeOverride.ContainsKey("uiDisableCircle") ){
					disableCircle = bool.Parse(compNodeOverride["uiDisableCircle"].ToString());
				}
			}
			
			// The Quadera skin always turns the circle off.
			if(syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera){
				disableCircle						= true;
			}

			oComponent								= syvelinGui3dSystem.Create3dButton();
			oComponent.name							= name;
			oComponent.syvelinController.item.mesh.color					= color;
			oComponent.syvelinController.text.anchor						= TextAnchor.LowerCenter;
			oComponent.syvelinController.text.fontSize						= syvelinGui3dSystem.fontSize;
			oComponent.syvelinController.text.Update();
			oComponent.syvelinController.text.editable						= false;
			Bounds textBounds			= oComponent.syvelinController.text.textBounds;
			Vector3 boundsSize			= textBounds.size;
			// By default the label sits under the icon; several types below reset the offset to
			// zero.
			oComponent.syvelinController.text.offset						= new Vector3(0, -boundsSize.y, 0);

			uint pid					= 0;
			// A UId that is not a number leaves pid at 0.
			uint.TryParse(compNode["UId"].ToString(), out pid);

			// Icons come from the placed instance. Each loop below applies icon i and saves it as
			// graphic state i, so state indices follow the icon order.
			List<object> aIcons			= compNodeOverride["icons"] as List<object>;
			
			// The definition's read-only flag is set on the item, separately from the instance's
			// uiReadOnly, which is set on the GUI.
			if(compNode.ContainsKey("read-only")){
				oComponent.syvelinController.item.readOnly	= bool.Parse(compNode["read-only"].ToString());
			}

			switch(compNode["type"].ToString()){
				case "switch":
				{
					syvelinEdenSwitch oEden				= oComponent.gameObject.AddComponent<syvelinEdenSwitch>();
					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl	= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder				= m_recorder;
					oCCtrl.viewMode					= viewMode;
					oCCtrl.readOnly					= readOnly;
					oCCtrl.enableCircle				= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid						= pid;
					// withoutCache takes the cache key's value as is. A missing or non-bool cache
					// value throws and ends this component's setup.
					oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag					= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					// With week timers defined, the switch accepts a long press and gets its own
					// copy of the timer set tied to pid. Each timer is also linked to pid in the
					// logic channel.
					if(m_timers.TimerWeekCount > 0){
						
						syvelinSelectionCallbacks oSelectCb	= oComponent.syvelinController.item.selectionCallbacks;
						oSelectCb.downThresholdTime		= syvelinGui3dSystem.downThresholdTime;
						oSelectCb.enableLongDown		= true;
						
						syvelinTimerWeekCollection c		= new syvelinTimerWeekCollection(m_timers);
						c.SetParameterID(pid);
						oEden.syvelinTimerWeekCollection	= c;
						
						for(int i=0; i<m_timers.TimerWeekCount; ++i){
							uint id = m_timers.GetTimerWeekByIndex(i).tid;
							m_client.driver.logic.AddReference(id, pid, oEden.logicTimersCallbacks);
						}
					}
					
					bool bSwitchLogic				= bool.Parse(compNode["reversed"].ToString());
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				case "lock":
				{
					syvelinEdenLock	oEden				= oComponent.gameObject.AddComponent<syvelinEdenLock>();
					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl	= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder				= m_recorder;
					// The lock's password is taken as is from the definition.
					oEden.syvelinPassword				= compNode["password"].ToString();
					oCCtrl.viewMode					= viewMode;
					oCCtrl.readOnly					= readOnly;
					oCCtrl.enableCircle				= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid						= pid;
					oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag					= compNode["tag"].ToString();
					}

					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					bool bSwitchLogic				= bool.Parse(compNode["reversed"].ToString());
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				case "pulse":
				{
					// The label shows the name in bold at the top left, with its size multiplied
					// by scaleFactor.
					syvelinEdenPulse oEden				= oComponent.gameObject.AddComponent<syvelinEdenPulse>();
					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl	= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode					= viewMode;
					oCCtrl.readOnly					= readOnly;
					oCCtrl.enableCircle				= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid						= pid;
					oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag					= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					oEden.syvelinReversed				= bool.Parse(compNode["reversed"].ToString());

					oComponent.syvelinController.text.text				= "<b>" + name + "</b>";
					oComponent.syvelinController.text.fontSize			= syvelinGui3dSystem.fontSize * scaleFactor;
					oComponent.syvelinController.text.anchor			= TextAnchor.UpperLeft;
					oComponent.syvelinController.text.offset			= Vector3.zero;
					oComponent.syvelinController.text.Update();

					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				case "shutter":
				{
					syvelinEdenShutter oEden				= oComponent.gameObject.AddComponent<syvelinEdenShutter>();

					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl	= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder				= m_recorder;
					oCCtrl.viewMode					= viewMode;
					oCCtrl.readOnly					= readOnly;
					oCCtrl.enableCircle				= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid						= pid;
					oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag					= compNode["tag"].ToString();
					}

					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				case "slider":
				{
					syvelinEdenSlider oEden				= oComponent.gameObject.AddComponent<syvelinEdenSlider>();
					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl	= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder				= m_recorder;
					oCCtrl.viewMode					= viewMode;
					oCCtrl.readOnly					= readOnly;
					oCCtrl.enableCircle				= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid						= pid;
					oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag					= compNode["tag"].ToString();
					}

					// min, max, step and suffix are optional; the slider keeps its own values for
					// any that are absent.
					syvelinIGui3dSliderController oSC	= oEden.syvelinIGui3dSliderController;
					bool nolabel					= false;
					if(compNode.ContainsKey("nolabel")){
						nolabel						= bool.Parse(compNode["nolabel"].ToString());
					}
					
					if(compNode.ContainsKey("min")){
						oSC.min						= float.Parse(compNode["min"].ToString());
					}
					
					if(compNode.ContainsKey("max")){
						oSC.max						= float.Parse(compNode["max"].ToString());
					}
					
					if(compNode.ContainsKey("step")){
						oSC.step					= float.Parse(compNode["step"].ToString());
					}
					
					if(compNode.ContainsKey("suffix")){
						oSC.suffix					= compNode["suffix"].ToString();
					}
					
					if(compNode.ContainsKey("digits")){
						int iDigit					= int.Parse(compNode["digits"].ToString());
						// digits sets the number format: 2 digits show 3.14159 as "3.14 ". nolabel
						// is checked afterwards and, when true, replaces the format with empty
						// text.
						oSC.onFormatInfoCallback	= delegate(float value) {
							
								return value.ToString("F" + iDigit) + " ";
						};
					}
					
					if(nolabel){
						oSC.onFormatInfoCallback	= delegate(float value) {
							return string.Empty;
						};
					}
					
					// Each range adds a start/end pair in the 0 to 1 scale, where the start is the
					// previous end. "to" values of 30 and 70 give 0, 0.3, 0.3, 0.7.
					if(compNode.ContainsKey("values")){
						List<object> aRanges				= compNode["values"] as List<object>;
						float lastDelta						= 0f;
						for(int i=0;i<aRanges.Count;i++){
						   Dictionary<string, object> oRange= aRanges[i] as Dictionary<string, object>;
						   
						   oEden.syvelinRanges.Add(lastDelta);
						   
						   lastDelta						= float.Parse(oRange["to"].ToString()) / 100;
						   
						   oEden.syvelinRanges.Add(lastDelta);
						}
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				case "combo":
				{
					syvelinEdenCombo oEden				= oComponent.gameObject.AddComponent<syvelinEdenCombo>();
					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl	= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder				= m_recorder;
					oCCtrl.viewMode					= viewMode;
					oCCtrl.readOnly					= readOnly;
					oCCtrl.enableCircle				= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid						= pid;
					oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag					= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					// values needs at least as many entries as there are icons. State i gets icon
					// i and, when present, the description of value i. The text is cleared once
					// all states are saved.
					List<object> aValues			= compNode["values"] as List<object>;
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						Dictionary<string, object> valueNode	= aValues[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						if(valueNode.ContainsKey("description")){
							oComponent.syvelinController.text.text				= valueNode["description"].ToString();
							oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
						}
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					oComponent.syvelinController.text.text								= string.Empty;
					oComponent.syvelinController.text.fontSize							= syvelinGui3dSystem.fontSize * scaleFactor;
					
					break;
				}
				case "info":
				{
					// The gateway decides whether the info element is plain text or is bound to a
					// parameter.
					switch (compNode["gateway"].ToString()) {
						// eve-gui gives a text-only element with an empty mesh and no parameter
						// binding.
						case "eve-gui":{
							oComponent.syvelinController.item.mesh.isEmpty				= true;
							oComponent.syvelinController.item.isInteractive				= false;
							oComponent.syvelinController.item.mesh.Update();
							oComponent.syvelinController.text.color						= color;
							oComponent.syvelinController.text.anchor					= TextAnchor.UpperLeft;
							oComponent.syvelinController.text.offset					= Vector3.zero;
							oComponent.syvelinController.text.fontSize					= syvelinGui3dSystem.fontSize * scaleFactor;
						}break;
						// Any other gateway binds a text element to pid, with n.d. as its initial
						// text.
						default:{
							oComponent.syvelinController.item.isInteractive				= false;
							oComponent.syvelinController.text.text						= "n.d.";
							oComponent.syvelinController.text.fontSize					= syvelinGui3dSystem.fontSize * scaleFactor;
							oComponent.syvelinController.text.offset					= Vector3.zero;
							
							syvelinEdenInfoText oEden			= oComponent.gameObject.AddComponent<syvelinEdenInfoText>();
							syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
							syvelinIEdenConponentGui	oCCtrl		= oEden.syvelinIEdenConponentGui;
							
							// Optional textFormat.format list. Each entry supplies decimals,
							// digits, a divisor and a suffix, and is added in order to the GUI's
							// text formats.
							if(compNode.ContainsKey("textFormat")){
								
								
								List<object> format	= null;
								Dictionary<string, object> textFormatNode = compNode["textFormat"] as Dictionary<string, object>;
								if(textFormatNode != null){
									if(textFormatNode.ContainsKey("format")){
										format	= textFormatNode["format"] as List<object>;
									}
									

									if(format != null){
										for(int i=0;i<format.Count;i++){
											Dictionary<string, object> node = format[i] as Dictionary<string, object>;
											syvelinEdenConponentGui.TextFormat tf = new syvelinEdenConponentGui.TextFormat();
											tf.decimals	= byte.Parse(node["decimals"].ToString());
											tf.digits	= byte.Parse(node["digits"].ToString());
											tf.divisor	= double.Parse(node["div"].ToString());
											tf.suffix	= node["suffix"].ToString();
											oCCtrl.textFormats.Add(tf);
										}
									}
								}
							}
							
							
							oCCtrl.viewMode				= viewMode;
							oCCtrl.readOnly				= readOnly;
							oCCtrl.enableCircle			= !disableCircle;
							oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
							oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
							scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);

							
							oPCtrl.uid						= pid;
							oPCtrl.withoutCache				= bool.Parse(compNode["cache"].ToString());
							if(compNode.ContainsKey("tag")){
								oPCtrl.tag					= compNode["tag"].ToString();
							}
							
							if(m_client != null){ oPCtrl.edenDriver = m_client; }
							scene_add_eden_controller_to_map(oPCtrl);
							
							for(int i=0; i<aIcons.Count; i++){
								Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
								bool iscolored				= false;
								scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
								oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
								oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
							}
							break;
						}

						
					}
					break;
				}
				case "info-color":
				{
					oComponent.syvelinController.item.isInteractive				= false;
					syvelinEdenInfoColor oEden						= oComponent.gameObject.AddComponent<syvelinEdenInfoColor>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					// c0
					string txt										= compNode["color-0"].ToString().Replace("#", string.Empty);
					// Colors are six hex digits with an optional leading #; #FF8000 gives 255,
					// 128, 0.
					oEden.syvelinColor0									= new Color32(Convert.ToByte(txt.Substring(0,2),16), Convert.ToByte(txt.Substring(2,2),16), Convert.ToByte(txt.Substring(4,2),16), 255);
					
					// c1
					txt												= compNode["color-1"].ToString().Replace("#", string.Empty);
					oEden.syvelinColor1									= new Color32(Convert.ToByte(txt.Substring(0,2),16), Convert.ToByte(txt.Substring(2,2),16), Convert.ToByte(txt.Substring(4,2),16), 255);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				case "info-text":
				{
					oComponent.syvelinController.item.isInteractive				= false;
					syvelinEdenInfoTextColor oEden					= oComponent.gameObject.AddComponent<syvelinEdenInfoTextColor>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						// info-text needs text-i and color-i keys for every icon index i. Each
						// pair is saved as text state i.
						string text										= compNode["text-" + i].ToString();
						string txt										= compNode["color-" + i].ToString().Replace("#", string.Empty);
						oComponent.syvelinController.text.text				= text;
						oComponent.syvelinController.text.color				= new Color32(Convert.ToByte(txt.Substring(0,2),16), Convert.ToByte(txt.Substring(2,2),16), Convert.ToByte(txt.Substring(4,2),16), 255);
						oComponent.syvelinController.text.Update();
						oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
					}
					
					break;
				}
				case "tuner":
				{
					syvelinEdenTuner oEden						= oComponent.gameObject.AddComponent<syvelinEdenTuner>();
					syvelinIEdenParameterController oPCtrl		= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl			= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder						= m_recorder;
					oCCtrl.viewMode							= viewMode;
					oCCtrl.readOnly							= readOnly;
					oCCtrl.enableCircle						= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					bool bUpdateInChange					= false;
					string gateway							= compNode["gateway"].ToString();
					
					// Only the eve-ghost gateway, compared ignoring case, reads
					// ghost/updateonchange, and only a true value is passed to
					// syvelinSetUpdateOnChange.
					if(string.Equals(gateway, "eve-ghost", StringComparison.CurrentCultureIgnoreCase)){
						if(compNode.ContainsKey("ghost/updateonchange")){
							bUpdateInChange						= bool.Parse(compNode["ghost/updateonchange"].ToString());
						}
						if(bUpdateInChange){
							oEden.syvelinSetUpdateOnChange(bUpdateInChange);
						}
					}
					
					
					
					oPCtrl.uid							= pid;
					oPCtrl.withoutCache					= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag						= compNode["tag"].ToString();
					}
					
					syvelinIGui3dTunerController	oCtrl	= oEden.syvelinIGui3dTunerController;
					bool nolabel						= false;
					if(compNode.ContainsKey("nolabel")){
						nolabel							= bool.Parse(compNode["nolabel"].ToString());
					}
					if(compNode.ContainsKey("min")){
						oCtrl.min						= float.Parse(compNode["min"].ToString());
					}
					
					if(compNode.ContainsKey("max")){
						oCtrl.max						= float.Parse(compNode["max"].ToString());
					}
					
					if(compNode.ContainsKey("step")){
						oCtrl.step						= float.Parse(compNode["step"].ToString());
					}

					if(compNode.ContainsKey("suffix")){
						oCtrl.suffix					= compNode["suffix"].ToString();
					}
					
					if(compNode.ContainsKey("digits")){
						int iDigit						= int.Parse(compNode["digits"].ToString());
						oCtrl.tuner.onFormatInfoCallback= delegate(float value) {
							// Unlike the slider, the tuner appends the suffix: digits 1 and suffix
							// % show 21.5 as "21.5 %".
							return value.ToString("F" + iDigit) + " " + oCtrl.suffix;
						};
					}
					
					if(nolabel){
						oCtrl.tuner.onFormatInfoCallback = delegate(float value) { return string.Empty; };
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				
				case "thermostat":
				{
					syvelinEdenThermostat oEden							= oComponent.gameObject.AddComponent<syvelinEdenThermostat>();
					syvelinIEdenParameterController oPCtrl				= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl					= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder								= m_recorder;
					oCCtrl.viewMode									= viewMode;
					oCCtrl.readOnly									= readOnly;
					oCCtrl.enableCircle								= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid										= pid;
					oPCtrl.withoutCache								= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag									= compNode["tag"].ToString();
					}

					syvelinIGui3dTunerController oCtrl					= oEden.syvelinIGui3dTunerController;
					// The thermostat always uses °C; only min, max and step are read from the
					// definition.
					oCtrl.suffix									= "°C";
					
					if(compNode.ContainsKey("min")){
						oCtrl.min									= float.Parse(compNode["min"].ToString());
					}
					
					if(compNode.ContainsKey("max")){
						oCtrl.max									= float.Parse(compNode["max"].ToString());
					}
					
					if(compNode.ContainsKey("step")){
						oCtrl.step									= float.Parse(compNode["step"].ToString());
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				
				case "timed-thermostat":
				{
					syvelinEdenThermoWeek oEden							= oComponent.gameObject.AddComponent<syvelinEdenThermoWeek>();
					syvelinIEdenParameterController oPCtrl				= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl					= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode									= viewMode;
					oCCtrl.readOnly									= readOnly;
					oCCtrl.enableCircle								= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid										= pid;
					oPCtrl.withoutCache								= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag									= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					syvelinIGui3dTunerWeekController oCtrl				= oEden.syvelinIGui3dTunerWeekController;
					// Defaults of 5, 40 and 0.5 apply when min, max or step are absent. Values are
					// shown with one decimal.
					float fMin										= 5.0f;
					float fMax										= 40.0f;
					float fStep										= 0.50f;
					if(compNode.ContainsKey("min")){
						fMin										= float.Parse(compNode["min"].ToString());
					}
					
					if(compNode.ContainsKey("max")){
						fMax										= float.Parse(compNode["max"].ToString());
					}
					
					if(compNode.ContainsKey("step")){
						fStep										= float.Parse(compNode["step"].ToString());
					}
					
					oCtrl.SetParameters(fMin, fMax, fStep, string.Empty, delegate(float value) {
						return value.ToString("F1");
					});
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored				= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				
				case "datepicker":
				{
					syvelinEdenDatePicker oEden						= oComponent.gameObject.AddComponent<syvelinEdenDatePicker>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				
				case "ipcamera":
				{
					syvelinEdenVideoStream oEden					= oComponent.gameObject.AddComponent<syvelinEdenVideoStream>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;	
				}
				
				case "rgb-light":
				{
					syvelinEdenColor oEden							= oComponent.gameObject.AddComponent<syvelinEdenColor>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder							= m_recorder;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				
				case "scenario":
				{
					syvelinIEdenParameterController oPCtrl			= null;
					syvelinIEdenConponentGui	oCCtrl				= null;
					bool bHDScenario							= false;
					string gateway								= compNode["gateway"].ToString();

					List<object> aGhost							= null;
					if(compNode.ContainsKey("ghost")){
						aGhost									= compNode["ghost"] as List<object>;
					}

					if(aGhost == null){
						aGhost									= new List<object>();
					}
					
					// A scenario with no ghost entries and a gateway other than eve-ghost becomes
					// an HD scenario; any other becomes a VR scenario. Both apply their icons the
					// same way.
					if(aGhost.Count == 0 && !gateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase)){
						bHDScenario								= true;
						
						syvelinEdenHDScenario oEden						= oComponent.gameObject.AddComponent<syvelinEdenHDScenario>();
						oPCtrl										= oEden.syvelinIEdenParameterController;
						oCCtrl										= oEden.syvelinIEdenConponentGui;
					}else{
						bHDScenario								= false;
						
						syvelinEdenVRScenario oEden						= oComponent.gameObject.AddComponent<syvelinEdenVRScenario>();
						oPCtrl										= oEden.syvelinIEdenParameterController;
						oCCtrl										= oEden.syvelinIEdenConponentGui;
						
						
					}
					
					
					
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);

					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}

					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						
						
						
						if(bHDScenario){
							bool iscolored								= false;
							scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
							oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
							oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						}else{
							bool iscolored								= false;
							scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
							oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
							oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						}
					}
					break;
				}
				case "remoteScenario":
				{

					// Enables a long press, with the system's threshold time, on the remote
					// scenario.
					syvelinSelectionCallbacks oSelectCb	= oComponent.syvelinController.item.selectionCallbacks;
					oSelectCb.downThresholdTime		= syvelinGui3dSystem.downThresholdTime;
					oSelectCb.enableLongDown		= true;

					syvelinEdenRemoteScenario oEden		= oComponent.gameObject.AddComponent<syvelinEdenRemoteScenario>();
					syvelinIEdenParameterController oPCtrl	= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl		= oEden.syvelinIEdenConponentGui;
					oEden.syvelinIRecorder					= m_recorder;
					oCCtrl.viewMode						= viewMode;
					oCCtrl.readOnly						= readOnly;
					oCCtrl.enableCircle					= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);

					oPCtrl.uid							= pid;
					oPCtrl.withoutCache					= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag						= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					// Registered with the logic channel under its own uid rather than in
					// m_edenParameters. DispatchData therefore does not route frames to it, and
					// RefreshValues does not query it.
					m_client.driver.logic.AddReference(oPCtrl.uid, oPCtrl.uid, oEden.logicGeneralCallbacks);

					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				case "seeker":
				{
					syvelinEdenSeeker oEden						= oComponent.gameObject.AddComponent<syvelinEdenSeeker>();
					syvelinIEdenConponentGui	oCCtrl			= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode							= viewMode;
					oCCtrl.readOnly							= readOnly;
					oCCtrl.enableCircle						= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					List<object> aComponents				= compNode["widget/components"] as List<object>;
					uint widgetComponentID					= 0;


					// The first two widget component IDs become the Prev and Next controllers.
					// With fewer than two, neither is bound.
					if(aComponents.Count >= 2) {
						widgetComponentID								= uint.Parse(aComponents[0].ToString());
						oEden.syvelinIEdenParameterControllerPrev.uid		= widgetComponentID;
						oEden.syvelinIEdenParameterControllerPrev.withoutCache	= bool.Parse(compNode["cache"].ToString());
						if(compNode.ContainsKey("tag")){
							oEden.syvelinIEdenParameterControllerPrev.tag	= compNode["tag"].ToString();
						}
						
						if(m_client != null){ oEden.syvelinIEdenParameterControllerPrev.edenDriver = m_client; }
						scene_add_eden_controller_to_map(oEden.syvelinIEdenParameterControllerPrev);
						
						widgetComponentID								= uint.Parse(aComponents[1].ToString());
						oEden.syvelinIEdenParameterControllerNext.uid		= widgetComponentID;
						oEden.syvelinIEdenParameterControllerNext.withoutCache	= bool.Parse(compNode["cache"].ToString());
						if(compNode.ContainsKey("tag")){
							oEden.syvelinIEdenParameterControllerNext.tag	= compNode["tag"].ToString();
						}
						
						if(m_client != null){ oEden.syvelinIEdenParameterControllerNext.edenDriver = m_client; }
						scene_add_eden_controller_to_map(oEden.syvelinIEdenParameterControllerNext);
					}
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				
				case "bargraph":
				{
					syvelinEdenBarGraph oEden						= oComponent.gameObject.AddComponent<syvelinEdenBarGraph>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					// The bar graph's parameter ID is the value key of the first gui component,
					// not the definition's UId.
					List<object> aBarComponents					= compNode["gui/components"] as List<object>;
					Dictionary<string, object> componentNode	= aBarComponents[0] as Dictionary<string, object>;
					oPCtrl.uid									= uint.Parse(componentNode["value"].ToString());
					
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode							= aIcons[i] as Dictionary<string, object>;

						bool iscolored												= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						
						oComponent.syvelinController.text.Update();
						oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
					}
					
					syvelinIGui3dBarGraphController oCtrl							= oEden.syvelinIGui3dBarGraphController;
					if(compNode.ContainsKey("gui/range-min")){
						oCtrl.min												= float.Parse(compNode["gui/range-min"].ToString());
					}
					
					if(compNode.ContainsKey("gui/range-max")){
						oCtrl.max												= float.Parse(compNode["gui/range-max"].ToString());
					}
					
					int bars													= 0;
					int mode													= 0;
					int direction												= 0;
					if(compNode.ContainsKey("gui/number-bars")){
						bars													= int.Parse(compNode["gui/number-bars"].ToString());
					}
					
					if(compNode.ContainsKey("gui/mode")){
						mode													= int.Parse(compNode["gui/mode"].ToString());
					}
					
					if(compNode.ContainsKey("gui/direction")){
						direction												= int.Parse(compNode["gui/direction"].ToString());
					}
					// number-bars, mode and direction default to 0 when absent, before the casts
					// to the enum types.
					oCtrl.meshBarGraph.Rebuild(bars, (EBarGraphVisual)mode, (EBarGraphOrientation)direction);
					
					oCtrl.meshBarGraph.SetDefaultColors();
					
					
					oCtrl.meshBarGraph.Update();
					
					break;
				}
				
				
				case "chart":
				{
					syvelinEdenChart oEden						= oComponent.gameObject.AddComponent<syvelinEdenChart>();
					syvelinIEdenParameterController oPCtrl		= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl			= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode							= viewMode;
					oCCtrl.readOnly							= readOnly;
					oCCtrl.enableCircle						= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid								= pid;
					
					oPCtrl.withoutCache						= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode			= aIcons[i] as Dictionary<string, object>;
						
						bool iscolored								= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						
						oCCtrl.AddCurrentStateAs(i);
					}
					break;
				}
				
				case "label":
				{
					syvelinEdenLabel oEden							= oComponent.gameObject.AddComponent<syvelinEdenLabel>();
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oComponent.syvelinController.text.text							= name;
					oComponent.syvelinController.text.fontSize						= syvelinGui3dSystem.fontSize * scaleFactor;
					oComponent.syvelinController.text.anchor						= TextAnchor.UpperLeft;
					oComponent.syvelinController.text.offset						= Vector3.zero;

					oComponent.syvelinController.item.mesh.isTrasparent				= true;
					oComponent.syvelinController.item.isInteractive					= false;

					// A label stores text states only; its mesh is transparent and
					// non-interactive.
					bool iscolored												= false;
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode						= aIcons[i] as Dictionary<string, object>;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.text.Update();
						oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
					}

					break;
				}
				
				
				case "browser":
				{
					syvelinEdenOpenBrowser oEden					= oComponent.gameObject.AddComponent<syvelinEdenOpenBrowser>();
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					// An empty url leaves syvelinUrl unset.
					string strCmdArgs							= compNode["url/browser-url"].ToString();
					if(!string.IsNullOrEmpty(strCmdArgs)){
						oEden.syvelinUrl							= strCmdArgs;
					}
					
					bool iscolored								= false;
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						oCCtrl.AddCurrentStateAs(i);
					}
					break;
				}
				
				case "time":
				{
					oComponent.syvelinController.text.fontSize							= syvelinGui3dSystem.fontSize * scaleFactor;
					oComponent.syvelinController.text.offset							= Vector3.zero;
					oComponent.syvelinController.item.isInteractive					= false;
					oComponent.syvelinController.text.text								= "n.d.";
					
					syvelinEdenTime oEden							= oComponent.gameObject.AddComponent<syvelinEdenTime>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						bool iscolored							= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				
				// Display only. It is made non-interactive after its states are stored; the timers
				// themselves were registered from the definitions in co_build.
				case "weektimer":
				{
					syvelinEdenDummy oEden							= oComponent.gameObject.AddComponent<syvelinEdenDummy>();
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					bool bDefault								= false;
					if(compNode.ContainsKey("gui/default")){
						bDefault								=  bool.Parse(compNode["gui/default"].ToString());
					}
					
					bool iscolored								= false;
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode		= aIcons[i] as Dictionary<string, object>;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						oCCtrl.AddCurrentStateAs(i);
					}
					oComponent.syvelinController.item.isInteractive	= false;
					break;
				}
				
				case "weektimercalendar":
				{
					syvelinEdenYearTimer oEden						= oComponent.gameObject.AddComponent<syvelinEdenYearTimer>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid									= pid;
					oPCtrl.withoutCache							= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode				= aIcons[i] as Dictionary<string, object>;
						bool iscolored									= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					// The calendar is built from the week timers collected in co_build.
					oEden.syvelinTimerWeekCollectionCalendar	= new syvelinTimerWeekCollectionCalendar(m_timers);
					
					break;
				}
				
				case "image":
				{
					Texture2D oTexture						= null;
					// The cache key is the full gui/src value, while the load uses the value
					// without its first two characters.
					string strResourceTextureName			= compNode["gui/src"].ToString();
					if(!string.IsNullOrEmpty(strResourceTextureName)){
						if(!m_mapTextures.ContainsKey(strResourceTextureName)){
							byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName.Substring(2), true);
							
							if(png == null){
								throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
							}
							
							oTexture						= syvelinResourcesBuilder.BuildTexture2D(png);
							m_mapTextures.Add(strResourceTextureName, oTexture);
							
						}else{
							oTexture						= m_mapTextures[strResourceTextureName];
						}
					}else{
						oTexture							= null;
					}
					
					oComponent.syvelinController.item.mesh.texture		= oTexture;
					
					syvelinEdenDummy oEden						= oComponent.gameObject.AddComponent<syvelinEdenDummy>();
					syvelinIEdenConponentGui	oCCtrl			= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode							= viewMode;
					oCCtrl.readOnly							= readOnly;
					oCCtrl.enableCircle						= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					break;
				}
				
				case "dynamic":
				{
					syvelinEdenDynamic oEden						= oComponent.gameObject.AddComponent<syvelinEdenDynamic>();
					syvelinIEdenParameterController oPCtrl			= oEden.syvelinIEdenParameterController;
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					oPCtrl.uid								= pid;
					oPCtrl.withoutCache						= bool.Parse(compNode["cache"].ToString());
					if(compNode.ContainsKey("tag")){
						oPCtrl.tag							= compNode["tag"].ToString();
					}
					
					if(m_client != null){ oPCtrl.edenDriver = m_client; }
					scene_add_eden_controller_to_map(oPCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode			= aIcons[i] as Dictionary<string, object>;
						bool iscolored								= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					break;
				}
				
				case "w-thermostat":
				{
					syvelinEdenWThermostat oEden					= oComponent.gameObject.AddComponent<syvelinEdenWThermostat>();
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					Dictionary<string, object> temperatureNode  = null;
					List<object> aComps							= null;
					// Scans gui/components for gui/temperature. Each non-zero ID rebinds the
					// single temperature controller, so the last one found wins. The ID must exist
					// in mapComponents, or KeyNotFoundException ends this component's setup.
					if(compNode.ContainsKey("gui/components")){
						aComps									= compNode["gui/components"] as List<object>;
					}
					
					uint idTemperature							= 0;
					if(aComps != null){
						for(int i = 0; i < aComps.Count; ++i){
							Dictionary<string, object> itemNode		= aComps[i] as Dictionary<string, object>;
							
							if(itemNode.ContainsKey("gui/temperature")){
								idTemperature						= uint.Parse(itemNode["gui/temperature"].ToString());
								if(idTemperature != 0){
									
									temperatureNode					= mapComponents[idTemperature.ToString()];
									
									oEden.edenTemperature.uid		= idTemperature;
									oEden.edenTemperature.withoutCache	= bool.Parse(compNode["cache"].ToString());
									if(compNode.ContainsKey("tag")){
										oEden.edenTemperature.tag	= compNode["tag"].ToString();
									}
									
									if(m_client != null){ oEden.edenTemperature.edenDriver = m_client; }
									scene_add_eden_controller_to_map(oEden.edenTemperature);
									
									syvelinIGui3dButtonController ctrl	= oEden.widget.temperature;
									ctrl.item.isActive					= true;
									ctrl.text.text						= "0.0 °C";
									ctrl.Update();
								}
							}
						}
					}
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode			= aIcons[i] as Dictionary<string, object>;
						bool iscolored								= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}
					
					break;
				}
				
				case  "seat":
				{
					syvelinEdenSeat oEden							= oComponent.gameObject.AddComponent<syvelinEdenSeat>();
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					List<object> aComps							= compNode["gui/components"] as List<object>;
					syvelinIEdenParameterController oPCtrl			= null;
					
					// Each entry binds one of three controllers, chosen by the first key found in
					// this order: dynamic, uid, name. An entry with none of them is skipped.
					for(int i=0; i<aComps.Count; i++){
						Dictionary<string, object> itemNode			= aComps[i] as Dictionary<string, object>;
						oPCtrl										= null;
						
						if(itemNode.ContainsKey("dynamic")){
							oPCtrl									= oEden.edenDynamic;
							oPCtrl.uid								= uint.Parse(itemNode["dynamic"].ToString());
						}else if(itemNode.ContainsKey("uid")){
							oPCtrl									= oEden.edenSeatID;
							oPCtrl.uid								= uint.Parse(itemNode["uid"].ToString());
						}else if(itemNode.ContainsKey("name")){
							oPCtrl									= oEden.edenSeatName;
							oPCtrl.uid								= uint.Parse(itemNode["name"].ToString());
						}
						
						if(oPCtrl != null){
							oPCtrl.withoutCache						= bool.Parse(compNode["cache"].ToString());
							if(compNode.ContainsKey("tag")){
								oPCtrl.tag							= compNode["tag"].ToString();
							}
							
							if(m_client != null){ oPCtrl.edenDriver = m_client; }
							scene_add_eden_controller_to_map(oPCtrl);
						}
					}
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode			= aIcons[i] as Dictionary<string, object>;
						bool iscolored								= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
						
						oComponent.syvelinController.text.Update();
						oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
					}
					break;
				}

				case "goto": {

					oComponent.syvelinController.text.text								= string.Empty;
					oComponent.syvelinController.text.Update();

					syvelinEdenGoTo oEden								= oComponent.gameObject.AddComponent<syvelinEdenGoTo>();
					syvelinIEdenConponentGui	edenGui					= oEden.syvelinIEdenConponentGui;
					edenGui.viewMode								= viewMode;
					edenGui.readOnly								= readOnly;
					edenGui.enableCircle							= !disableCircle;
					edenGui.SetHideMode(eHideMode, hidePrmID, hideValue);
					edenGui.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, edenGui);

					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode							= aIcons[i] as Dictionary<string, object>;
						bool iscolored												= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}

					// Menu and tab IDs are 1-based in the project. A click moves the navigator to
					// (tab - 1, menu - 1) unless the GUI is read-only, which is checked at click
					// time. An ID that does not parse becomes 0, giving -1, which
					// scene_set_navigator clamps to 0.
					int y					= 0;
					int.TryParse(compNode["gui/menu_item_id"].ToString(), out y); // From 1 to X
					int x					= 0;
					int.TryParse(compNode["gui/tab_item_id"].ToString(), out x);	// From 1 to X

					syvelinIGui3dButtonController oBtn		= oComponent.syvelinController;
					oBtn.onClickedCallback				+= delegate(syvelinIGui3dButtonController sender) {
						if(edenGui.readOnly == true){ return; }
						scene_set_navigator(x - 1, y - 1);
					};
					
					break;
				}
				
				case "widget":{
					string typeWidget				= compNode["widget/type"].ToString();
					switch(typeWidget){
						case "dimmer":{
							
							syvelinEdenWidgetDimmer oEden					= oComponent.gameObject.AddComponent<syvelinEdenWidgetDimmer>();
							syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
							oCCtrl.viewMode								= viewMode;
							oCCtrl.readOnly								= readOnly;
							oCCtrl.enableCircle							= !disableCircle;
							oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
							oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
							scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
							
							oEden.syvelinIGui3dDimmerController.text.text	= name;
							oEden.syvelinIGui3dDimmerController.text.Update();
							oEden.syvelinIRecorder							= m_recorder;
							Dictionary<string, object> compWidget		= null;
							List<object> aCompWidget					= compNode["widget/components"] as List<object>;
							
							for(int i=0; i<aCompWidget.Count; ++i){
								uint idComponent						= 0;
								Dictionary<string, object> m1			= aCompWidget[i] as Dictionary<string, object>;
								
								if(m1.ContainsKey("switch")){
									
									idComponent							= uint.Parse(m1["switch"].ToString());
									oEden.syvelinIEdenParameterControllerSwitch.uid	= idComponent;
									oEden.syvelinIEdenParameterControllerSwitch.withoutCache	= bool.Parse(compNode["cache"].ToString());
									if(compNode.ContainsKey("tag")){
										oEden.syvelinIEdenParameterControllerSwitch.tag	= compNode["tag"].ToString();
									}
									
									if(m_client != null){ oEden.syvelinIEdenParameterControllerSwitch.edenDriver = m_client; }
									scene_add_eden_controller_to_map(oEden.syvelinIEdenParameterControllerSwitch);
									
									// The switch's off and on looks come from the first two icons
									// of the referenced switch definition.
									compWidget							= mapComponents.ContainsKey(idComponent.ToString()) ? mapComponents[idComponent.ToString()] : null;
									
									if(compWidget != null){
										
										List<object> aIcons1			= compWidget["icons"] as List<object>;
										
										scene_set_mesh_from_icon(resourceDictionary, aIcons1[0] as Dictionary<string, object>, oEden.syvelinIGui3dDimmerController.switchOff);
										scene_set_mesh_from_icon(resourceDictionary, aIcons1[1] as Dictionary<string, object>, oEden.syvelinIGui3dDimmerController.switchOn);
									}
								}else if(m1.ContainsKey("intensity")){

									idComponent							= uint.Parse(m1["intensity"].ToString());
									oEden.syvelinIEdenParameterControllerIntensity.uid	= idComponent;
									oEden.syvelinIEdenParameterControllerIntensity.withoutCache	= bool.Parse(compNode["cache"].ToString());
									if(compNode.ContainsKey("tag")){
										oEden.syvelinIEdenParameterControllerIntensity.tag	= compNode["tag"].ToString();
									}
									
									if(m_client != null){ oEden.syvelinIEdenParameterControllerIntensity.edenDriver = m_client; }
									scene_add_eden_controller_to_map(oEden.syvelinIEdenParameterControllerIntensity);
								}
								
							}
							
							for(int i=0; i<aIcons.Count; i++){
								Dictionary<string, object> iconNode							= aIcons[i] as Dictionary<string, object>;

								// Dimmer states are captured as plain records of texture, UV,
								// color and text color rather than as saved mesh states.
								syvelinEdenWidgetDimmer.State state							= new syvelinEdenWidgetDimmer.State();
								bool iscolored											= false;

								scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);

								state.isColored											= iscolored;
								state.textureOffset										= oComponent.syvelinController.item.mesh.textureOffset;
								state.textureSize										= oComponent.syvelinController.item.mesh.textureSize;
								state.texture											= oComponent.syvelinController.item.mesh.texture;
								state.color												= oComponent.syvelinController.item.mesh.color;
								state.textColor											= oComponent.syvelinController.text.color;

								oCCtrl.AddState(i, state);
							}
						}break;
					}
				}break;
				// An unknown type is logged and gets an inert behaviour that still shows the name
				// and the icons.
				default:{
					M.WriteLine(compNode);
					
					Debug.LogError("Unknown component type " + compNode["type"].ToString());

					oComponent.syvelinController.text.text							= name;
					oComponent.syvelinController.text.Update();

					syvelinEdenDummy oEden							= oComponent.gameObject.AddComponent<syvelinEdenDummy>();
					syvelinIEdenConponentGui	oCCtrl				= oEden.syvelinIEdenConponentGui;
					oCCtrl.viewMode								= viewMode;
					oCCtrl.readOnly								= readOnly;
					oCCtrl.enableCircle							= !disableCircle;
					oCCtrl.SetHideMode(eHideMode, hidePrmID, hideValue);
					oCCtrl.SetInteractiveMode(eInteractiveMode, interactivePrmID, interactiveValue);
					scene_add_eden_view_logic(hidePrmID, interactivePrmID, oCCtrl);
					
					for(int i=0; i<aIcons.Count; i++){
						Dictionary<string, object> iconNode			= aIcons[i] as Dictionary<string, object>;
						bool iscolored								= false;
						scene_set_mesh_from_icon(resourceDictionary, iconNode, oComponent.syvelinController, out iscolored);
						oComponent.syvelinController.text.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.SaveCurrentGraphicStateAs(i);
						oComponent.syvelinController.item.mesh.GetGraphicState(i).isColored	= iscolored;
					}

					break;
				}
			}
		} catch(Exception e){
			M.WriteLine(e);
		}
		
		return oComponent;
	}
	
	/// <summary>
	/// Lays out a button the same way as scene_add_item_to_dock, but without selection textures,
	/// font scale or error handling. The caller sets its name and click handler.
	/// </summary>
	private syvelinIGui3dItem scene_add_logout_item_to_maindock(string name, Vector3 size, Color color, Texture2D oTexture){
		syvelinGui3dButton oElement				= syvelinGui3dSystem.Create3dButton();
		size								*= m_mainDock.syvelinIGui3dListController.size.x;
		size.z								= 0;

		oElement.name						= name;
		oElement.syvelinController.text.text	= name;
		oElement.syvelinController.text.anchor	= TextAnchor.LowerCenter;
		oElement.syvelinController.text.editable= false;
		oElement.syvelinController.text.Update();

		oElement.syvelinController.text.offset	= new Vector3(0, -oElement.syvelinController.text.textBounds.size.y, 0);
		oElement.syvelinController.text.color	= color;
		oElement.syvelinController.item.size	= size;
		
		oElement.syvelinController.item.mesh.color	= color;
		oElement.syvelinController.item.mesh.texture	= oTexture;

		size.y								-= oElement.syvelinController.text.offset.y;
		
		m_mainDock.syvelinIGui3dListController.AddGui3dItem(oElement.syvelinController, new Vector3(0, m_mainDock.syvelinIGui3dListController.driverSize.y, 0), size);
		oElement.gameObject.isStatic		= true;
		m_mainDock.syvelinIGui3dListController.ForceUpdate();
		
		return oElement.syvelinController.item;
	}

	/// <summary>
	/// Puts selected_ in front of the file name, keeping the folder and separator. For example,
	/// a.png gives selected_a.png and icons/a.png gives icons/selected_a.png.
	/// </summary>
	private string created_selected_texture_name(string strTextureName){
		string spt		= "/";
		int ipt			= strTextureName.LastIndexOf(spt);
		int ipt1		= strTextureName.LastIndexOf("\\");

		if(ipt == -1 && ipt1 == -1){
			return "selected_" + strTextureName;
		}

		// If the name contains a backslash anywhere, a backslash is used as the separator.
		if(ipt1 != -1){
			spt = "\\";
		}
		string path		= Path.GetDirectoryName(strTextureName) + spt;
		string name		= "selected_" + Path.GetFileName(strTextureName);
		return path + name;
	}

	/// <summary>
	/// Builds the scene in stages, yielding one frame between stages and after each dock button,
	/// each map and each map's components. C# does not allow yield return inside a try that has a
	/// catch, so each stage runs in its own try and the yields sit between them. A failure in any
	/// stage is logged and ends the build with yield break, keeping whatever was already built.
	/// </summary>
	private IEnumerator co_build(){
		Dictionary<string, object> jsonRoot	= null;
		Dictionary<string, object> jsonApplication	= null;
		try{
			// The project must parse to an object that contains an Application object.
			jsonRoot							= fastJSON.JSON.Parse(Eden.LoadProject(m_dbPath)) as Dictionary<string, object>;
			if(jsonRoot == null){
				throw new syvelinException(EError.Failed, "No Main Data Found.");
			}

			jsonApplication						= jsonRoot["Application"] as Dictionary<string, object>;
			if(jsonApplication == null){
				throw new syvelinException(EError.Failed, "No Application Found.");
			}

		}catch(Exception e){
			M.WriteLine(e);
			yield break;
		}


		Dictionary<string, object> jsonUser = null;
		try{
			List<object> jsonUsers				= jsonRoot["Users"] as List<object>;
			if(jsonUsers == null){
				throw new syvelinException(EError.Failed, "No Users Found.");
			}

			for(int i = 0; i < jsonUsers.Count; i++){
				Dictionary<string, object> itemNode		= jsonUsers[i] as Dictionary<string, object>;
				string strUsername					= (string)itemNode["name"];
				if(!string.IsNullOrEmpty(strUsername)){
					if(strUsername.Equals(m_userName)){
						jsonUser						= itemNode;
						break;
					}
				}
				
				// Reset on every entry that does not match; only the break leaves a match in
				// jsonUser.
				jsonUser							= null;
			}
			
			if(jsonUser == null){
				throw new syvelinException(EError.Failed, "User " + m_userName + " Not Found.");
			}
			
		}catch(Exception e){
			M.WriteLine(e);
			yield break;
		}
		yield return null;
		Dictionary<string, string> resourcesDictionary
										= new Dictionary<string, string>();
		try{

			// Resource map from icon pan id to path. The first entry for an id wins, and entries
			// with an empty id are skipped.
			List<object> jsonIconsPans	= jsonApplication["iconsPans"] as List<object>;
			if(jsonIconsPans != null){
				for(int i = 0; i < jsonIconsPans.Count; i++){
					Dictionary<string, object> itemNode		= jsonIconsPans[i] as Dictionary<string, object>;
					string id							= (string)itemNode["id"];
					string path							= (string)itemNode["path"];
					if(id.Length == 0){ continue; }

					if(!resourcesDictionary.ContainsKey(id)){
						resourcesDictionary.Add(id, path);
					}
				}
			}

			List<object> jsonUINodes		= jsonUser["UI"] as List<object>;
			
			for(int i = 0; i < jsonUINodes.Count; i++){
				Dictionary<string, object> jsonUINode	= jsonUINodes[i] as Dictionary<string, object>;
				
				List<object> jsonMaps			= jsonUINode["maps"] as List<object>;
				
				for(int m = 0; m < jsonMaps.Count; m++){
					Dictionary<string, object> jsonMap	= jsonMaps[m] as Dictionary<string, object>;
					
					// Map backgrounds map an id to itself minus its first two characters.
					string id				= (string)jsonMap["background"];
					if(string.IsNullOrEmpty(id)){ continue; }
					string path				= id.Substring(2);
					if(id.Length == 0){ continue; }
					
					if(!resourcesDictionary.ContainsKey(id)){
						resourcesDictionary.Add(id, path);
					}
				}
			}

		}catch(Exception e){
			M.WriteLine(e);
			yield break;
		}

		yield return null;
		Dictionary<string, Dictionary<string, object>> mapComponents
										= new Dictionary<string, Dictionary<string, object>>();
		try{

			// Every definition is indexed by its UId string so placed components can look it up by
			// reference. A duplicate UId throws from Add and ends the build.
			List<object> jsonComponents	= jsonRoot["Components"] as List<object>;
			for(int i = 0; i < jsonComponents.Count; i++){
				Dictionary<string, object> jsonComponent	= jsonComponents[i] as Dictionary<string, object>;
                mapComponents.Add(jsonComponent["UId"].ToString(), jsonComponent);
				
				switch(jsonComponent["type"].ToString()){
					// Week timers are collected here, before any UI exists, so switch components
					// already see TimerWeekCount when they are created.
					case "weektimer":{
						string strName								= jsonComponent["name"].ToString();
						uint uid									= uint.Parse(jsonComponent["UId"].ToString());
						bool bDefault								= bool.Parse(jsonComponent["gui/default"].ToString());
						m_timers.AddTimerWeek(strName, uid, bDefault);
					} break;
					case "shell":{

						uint uid									= uint.Parse(jsonComponent["UId"].ToString());
						// The shell's commands are passed to parse_logic_shell_command. Its uid is
						// also the target of navigator_change messages.
						m_logicShellCallback						= new EdenLogicShellCallback(uid);
						m_logicShellCallback.onCommandCallback		+= delegate(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs) {
							parse_logic_shell_command(senderCommand, strCommandType, jsonArgs );
						};
						m_client.driver.logic.AddReference(uid, uid, m_logicShellCallback);	
					}
					break;
					case "navigator":{
						// Navigator components only contribute their IDs; they have no visual
						// element.
						m_uiNavigatorEdenSids.Add(uint.Parse(jsonComponent["UId"].ToString()));
					} break;
				}
			}

		}catch(Exception e){
			M.WriteLine(e);
			yield break;
		}

		yield return null;
		Dictionary<string, object> jsonLogout	= null;
		List<object> jsonUserUI					= null;
		
		try{
			
			bool bIsArabic							= false;
			// A missing key or a value that does not parse leaves isArabic false.
			if(jsonUser.ContainsKey("isArabic") && !bool.TryParse(jsonUser["isArabic"].ToString() , out bIsArabic)){
				bIsArabic							= false;
			}
			syvelinGui3dMeshText.isArabic				= bIsArabic;
			
			if(jsonUser.ContainsKey("locale")){
				syvelinGui3dMeshText.locale 			= jsonUser["locale"].ToString();
			}
			
			// leftBar and topBar are pixel sizes on the design canvas. A value of 0 hides that
			// bar, and 230 or 180 pixels is then used only for the layout math.
			int leftBarPixel						= int.Parse(jsonUser["leftBar"].ToString());
			int topBarPixel							= int.Parse(jsonUser["topBar"].ToString());
			
			if(leftBarPixel == 0){
				leftBarPixel						= 230;
				m_mainDockVisible					= false;
			}
			
			if(topBarPixel == 0){
				topBarPixel							= 180;
				m_tabVisible						= false;
			}
			
			
			// flipLeftBar and flipTopBar are required; a missing or non-bool value ends the build.
			m_mainDockFlip							= bool.Parse(jsonUser["flipLeftBar"].ToString());
			m_tabFlip								= bool.Parse(jsonUser["flipTopBar"].ToString());
			
			
			// Background - Left - Top
			Color colorMask							= Color.black;
			string strBarAlpha						= null;
			// barAlpha is a percentage turned into two hex digits: 50 gives 127, which is 7F. A
			// missing, empty or non-numeric value gives FF.
			if(jsonUser.ContainsKey("barAlpha")){
				strBarAlpha							= jsonUser["barAlpha"].ToString();
			}
			if(string.IsNullOrEmpty(strBarAlpha)){
				strBarAlpha							= "FF";
			}else{
				int val								= 0;
				if(int.TryParse(strBarAlpha, out val)){
					val								= (int)(255 * (val / 100f));
					strBarAlpha						= val.ToString("X2");
				}else{
					strBarAlpha						= "FF";
				}
			}
			
			string strBarColor							= null;
			if(jsonUser.ContainsKey("barColor")){
				strBarColor							= jsonUser["barColor"].ToString();
			}
			// barColor followed by the alpha digits becomes the dock and tab tint. Setting it also
			// zeroes the blur mask weight and makes the blur mask color black.
			if(!string.IsNullOrEmpty(strBarColor)){
				colorMask							= syvelinMathUtility.ColorFromHex(strBarColor + strBarAlpha);
				m_mainDockColor						= colorMask;
				syvelinGui3dSystem.blurMaskColorWeight	= 0;
				syvelinGui3dSystem.blurMaskColor		= Color.black;
			}
			
			Dictionary<string, object> jsonCanvas	= jsonUser["canvas"] as Dictionary<string, object>;
			// canvas w and h are the design size in pixels that every icon and component position
			// refers to.
			Vector2 canvas							= new Vector2(float.Parse(jsonCanvas["w"].ToString()), float.Parse(jsonCanvas["h"].ToString()));
			
			// Background
			string strBGImage						= jsonUser["backgroundImage"].ToString();
			
			float mainDockSize						= m_mainDockSize.x;
			float tabsSize							= m_tabsSize.y;
			
			// Kept for the logout button, which is added after all UI nodes.
			jsonLogout								= jsonUser["logoutIcon"] as Dictionary<string, object>;
			Texture2D textureBackground				= syvelinGui3dSystem.skin.backgroundSceneTexture;
			
			if(!string.IsNullOrEmpty(strBGImage)){
				// Replaces every ../ with / before the cache lookup and the load.
				strBGImage							= strBGImage.Replace("../", "/");
				if(strBGImage.Length > 0){
					if(!m_mapTextures.ContainsKey(strBGImage)){
						byte[] png					= Eden.LoadImage(m_dbPath, strBGImage);
						
						if(png == null){
							throw new syvelinException(EError.Failed, "Image resource " + strBGImage + " Not Found.");
						}
						
						textureBackground				= syvelinResourcesBuilder.BuildTexture2D(png);
						m_mapTextures.Add(strBGImage, textureBackground);
						
					}else{
						textureBackground				= m_mapTextures[strBGImage];
					}
				}
			}
			
			
			// Bar sizes become fractions of the canvas, for example 230 of 1920 pixels gives about
			// 0.12. These fractions are used as world sizes from here on.
			mainDockSize							= leftBarPixel / canvas.x;
			tabsSize								= topBarPixel / canvas.y;
			
			m_mainPixelSize							= mainDockSize / syvelinSystem.mainCamera.pixelSize.x;
			m_tabPixelSize							= tabsSize / syvelinSystem.mainCamera.pixelSize.y;
			
			
			if(mainDockSize / 0.2f > 1){
				m_mainDockFontScale					= 1;
			}else{
				m_mainDockFontScale					= Mathf.Lerp(0, 0.8f, mainDockSize / 0.2f);
			}
			
			if(tabsSize / 0.2f > 1){
				m_tabFontScale						= 1;
			}else{
				m_tabFontScale						= Mathf.Lerp(0, 0.8f, tabsSize / 0.2f);
			}
			
			m_mainDockFontScale = 0.9f;
			m_tabFontScale = 0.9f;
			// Creates the empty dock and sets the content canvas; the UI nodes below are added to
			// it.
			scene_begin(canvas, mainDockSize, tabsSize, textureBackground);
			
			jsonUserUI 								= jsonUser["UI"] as List<object>;
			if(jsonUserUI == null){
				throw new syvelinException(EError.Failed, "No UI data for user " + m_userName);
			}
			
		}catch(Exception e){
			M.WriteLine(e);
			yield break;
		}

		yield return null;
		
		int iconsCount						= 0;
		// Opens the navigator ranges JSON; each UI node appends its key and tab count below.
		m_navigatorRanges					= "{";
		
		for(int i = 0; i < jsonUserUI.Count; i++){
			
			
			Dictionary<string, object> uiNode					= null;
			List<object> aMaps							= null;
			
			syvelinIGui3dTabListController oTabListController		= null;
			
			string strResourceTextureName						= null;
			string strResourceTextureSelectedName				= null;
			
			float fScaleFactor									= 1f;
			
			
			try {
				
				// iconsCount is this dock button's 1-based key in the navigator ranges.
				iconsCount++;
				m_navigatorRanges								+= "\"" + iconsCount + "\":";
				uiNode										= jsonUserUI[i] as Dictionary<string, object>;
				aMaps										= uiNode["maps"] as List<object>;
				
				Dictionary<string, object> jsonUiIcon	= uiNode["icon"] as Dictionary<string, object>;
				Dictionary<string, object> jsonUiIconPosition	= jsonUiIcon["position"] as Dictionary<string, object>;
				Dictionary<string, object> jsonUiIconSize	= jsonUiIcon["size"] as Dictionary<string, object>;
				Dictionary<string, object> jsonUiIconColor	= jsonUiIcon["color"] as Dictionary<string, object>;
				
				string strName						= uiNode["name"].ToString();
				string strSource					= jsonUiIcon["srcId"].ToString();
				bool bEnableColors 					= bool.Parse(jsonUiIcon["enableColors"].ToString());
				fScaleFactor						= float.Parse(jsonUiIcon["scaleFactor"].ToString());
				Color rgbColor						= new Color32(byte.Parse(jsonUiIconColor["R"].ToString()), byte.Parse(jsonUiIconColor["G"].ToString()), byte.Parse(jsonUiIconColor["B"].ToString()), 255);
				if(!bEnableColors){
					rgbColor = Color.white;
				}
				Vector2 v2Position					= new Vector2(int.Parse(jsonUiIconPosition["x"].ToString()), int.Parse(jsonUiIconPosition["y"].ToString()));
				Vector2 v2Size 						= new Vector2(int.Parse(jsonUiIconSize["w"].ToString()), int.Parse(jsonUiIconSize["h"].ToString()));
				
				Texture2D oTexture					= null;
				// The dock icon must resolve to a texture. A srcId missing from the resource map
				// throws and ends the build.
				strResourceTextureName				= resourcesDictionary[strSource];
				strResourceTextureSelectedName		= null;
				
				if(!string.IsNullOrEmpty(strResourceTextureName)){
					// Looks for a selected-state variant beside the texture, using the selected_
					// naming.
					strResourceTextureSelectedName	= created_selected_texture_name(strResourceTextureName);
					
					if(!m_mapTextures.ContainsKey(strResourceTextureName)){
						
						byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName);
						
						if(png == null){
							throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
						}
						
						oTexture							= syvelinResourcesBuilder.BuildTexture2D(png);
						m_mapTextures.Add(strResourceTextureName, oTexture);
						
					}else{
						oTexture							= m_mapTextures[strResourceTextureName];
					}
				}else{
					oTexture							= null;
				}
				
				Texture2D oTextureSelected				= null;
				if(!string.IsNullOrEmpty(strResourceTextureSelectedName)){
					if(!m_mapTextures.ContainsKey(strResourceTextureSelectedName)){
						
						byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureSelectedName);
						
						if(png != null){
							oTextureSelected				= syvelinResourcesBuilder.BuildTexture2D(png);
						}
						
						// A missing selected image is not an error. null is cached, so the lookup
						// is not repeated for the next icon that uses it.
						m_mapTextures.Add(strResourceTextureSelectedName, oTextureSelected);
						
					}else{
						oTextureSelected					= m_mapTextures[strResourceTextureSelectedName];
					}
				}
				
				
				// Selects the icon rectangle within the atlas. The texture size is the rectangle
				// divided by the atlas size, as in scene_set_mesh_from_icon.
				Vector2[] uv	= syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, v2Position, v2Size);
				Vector3 size						= new Vector3(fScaleFactor, fScaleFactor, 0f);
				
				syvelinIGui3dItem oItemDock				= scene_add_item_to_dock(strName, size, rgbColor, oTexture, oTextureSelected);
				
				oItemDock.mesh.textureSize			= new Vector2(v2Size.x / oTexture.width, v2Size.y / oTexture.height);
				oItemDock.mesh.textureOffset		= uv[1];
				
				oTabListController					= scene_add_tablist_to_item_maindock(oItemDock);
				
			}catch(Exception e){
				M.WriteLine(e);
				yield break;
			}
			
			yield return null;
			int tabCount								= 0;
			
			for(int j = 0; j < aMaps.Count; j++){
				
				Dictionary<string, object> mapNode				= null;
				syvelinIGui3dItem oTabBackground			= null;
				
				try {
					mapNode						= aMaps[j] as Dictionary<string, object>;
					// Counts this dock button's maps for its entry in the navigator ranges.
					tabCount++;
					
					string strMapName				= mapNode["name"].ToString();
					string strMapBackground			= mapNode["background"].ToString();
					bool bMapTrasparent				= bool.Parse(mapNode["trasparent"].ToString());
					bool bMapImageVisible			= bool.Parse(mapNode["imageVisible"].ToString());
					
					bool bGesturable				= true;
					if(mapNode.ContainsKey("gesturable")){
						bGesturable					= bool.Parse(mapNode["gesturable"].ToString());
					}
					
					Color rgbMapColor				= Color.white;
					
					Dictionary<string, object> jsonMapNodeIcon	= mapNode["icon"] as Dictionary<string, object>;
					Dictionary<string, object> jsonMapNodeColor	= mapNode["color"] as Dictionary<string, object>;
					Dictionary<string, object> jsonMapNodeIconPosition	= jsonMapNodeIcon["position"] as Dictionary<string, object>;
					Dictionary<string, object> jsonMapNodeIconSize	= jsonMapNodeIcon["size"] as Dictionary<string, object>;
					Dictionary<string, object> jsonMapNodeIconColor	= jsonMapNodeIcon["color"] as Dictionary<string, object>;
					
					rgbMapColor						= new Color32(byte.Parse(jsonMapNodeColor["R"].ToString()), byte.Parse(jsonMapNodeColor["G"].ToString()), byte.Parse(jsonMapNodeColor["B"].ToString()), 255);
					
					string strMapIconSource			= jsonMapNodeIcon["srcId"].ToString();
					float fMapIconScaleFactor		= float.Parse(jsonMapNodeIcon["scaleFactor"].ToString());
					bool bMapIconEnableColors		= bool.Parse(jsonMapNodeIcon["enableColors"].ToString());
					
					Color rgbMapIconColor			= Color.white;
					rgbMapIconColor					= new Color32(byte.Parse(jsonMapNodeIconColor["R"].ToString()), byte.Parse(jsonMapNodeIconColor["G"].ToString()), byte.Parse(jsonMapNodeIconColor["B"].ToString()), 255);
					if(!bMapIconEnableColors){
						rgbMapIconColor				= Color.white;
					}
					
					Vector2 v2MapIconPosition		= new Vector2(int.Parse(jsonMapNodeIconPosition["x"].ToString()), int.Parse(jsonMapNodeIconPosition["y"].ToString()));
					Vector2 v2MapIconSize 			= new Vector2(int.Parse(jsonMapNodeIconSize["w"].ToString()), int.Parse(jsonMapNodeIconSize["h"].ToString()));
					Texture2D oTabTexture			= null;
					strResourceTextureSelectedName	= null;
					// When the icon id is missing, the available resources are logged; the indexer
					// below then throws and ends the build.
					bool bResourceFond				= resourcesDictionary.TryGetValue(strMapIconSource, out strResourceTextureName);
					if(!bResourceFond){
						M.WriteLine("Can not found resource " + strMapIconSource + " in this list:");
						foreach(KeyValuePair<string, string> str in resourcesDictionary){
							M.WriteLine(str.Key + " -> " + str.Value);
						}
					}
					
					strResourceTextureName				= resourcesDictionary[strMapIconSource];
					
					if(!string.IsNullOrEmpty(strResourceTextureName)){
						strResourceTextureSelectedName	= created_selected_texture_name(strResourceTextureName);
						
						if(!m_mapTextures.ContainsKey(strResourceTextureName)){
							
							byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName);
							
							if(png == null){
								throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
							}
							
							oTabTexture						= syvelinResourcesBuilder.BuildTexture2D(png);
							m_mapTextures.Add(strResourceTextureName, oTabTexture);
							
						}else{
							oTabTexture						= m_mapTextures[strResourceTextureName];
						}
					}else{
						oTabTexture							= null;
					}
					
					Texture2D oTabTextureSelected			= null;
					if(!string.IsNullOrEmpty(strResourceTextureSelectedName)){
						if(!m_mapTextures.ContainsKey(strResourceTextureSelectedName)){
							
							byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureSelectedName);
							
							if(png != null){
								oTabTextureSelected				= syvelinResourcesBuilder.BuildTexture2D(png);
							}
							
							m_mapTextures.Add(strResourceTextureSelectedName, oTabTextureSelected);
							
						}else{
							oTabTextureSelected					= m_mapTextures[strResourceTextureSelectedName];
						}
					}
					
					Vector2[] uvTab				= syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTabTexture.width, oTabTexture.height, v2MapIconPosition, v2MapIconSize);
					Vector3 sizeTab				= new Vector3(fScaleFactor, fScaleFactor, 0f);
					
					syvelinIGui3dBaseController oTab	= scene_add_tab_to_tabList(oTabListController, strMapName, sizeTab, rgbMapIconColor, oTabTexture, oTabTextureSelected);
					
					oTab.item.mesh.textureSize		= new Vector2(v2MapIconSize.x / oTabTexture.width, v2MapIconSize.y / oTabTexture.height);
					oTab.item.mesh.textureOffset	= uvTab[1];
					
					Texture2D oBGTexture			= null;
					// A background is optional. It is loaded only when its id is found in the
					// resource map.
					if(!string.IsNullOrEmpty(strMapBackground) && resourcesDictionary.ContainsKey( strMapBackground )) {
						strResourceTextureName				= resourcesDictionary[strMapBackground];
						if(!string.IsNullOrEmpty(strResourceTextureName)){
							if(!m_mapTextures.ContainsKey(strResourceTextureName)){
								
								byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName);
								
								if(png == null){
									throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
								}
								
								oBGTexture						= syvelinResourcesBuilder.BuildTexture2D(png);
								// Clamp stretches the edge pixels instead of repeating the
								// texture.
								oBGTexture.wrapMode				= TextureWrapMode.Clamp;
								m_mapTextures.Add(strResourceTextureName, oBGTexture);
								
							}else{
								oBGTexture						= m_mapTextures[strResourceTextureName];
							}
						}else{
							oBGTexture						= null;
						}
					}
					
					// The components of this map are parented to the returned background.
					oTabBackground					= scene_add_background_to_tab(oTabListController, oTab, strMapName, rgbMapColor, bMapTrasparent, bMapImageVisible, oBGTexture, bGesturable);
					
				}catch(Exception e) {
					M.WriteLine(e);
					yield break;
				}
				yield return null;
				// Each placed component gets a local z one lower than the one before, starting at
				// -1, so components keep their file order in depth.
				float Zdepth				= -1;
				List<object> aComponents	= null;
				
				try{
					aComponents				= mapNode["components"] as List<object>;
					for(int z = 0; z < aComponents.Count; z++){
						
						Dictionary<string, object> compNode		= aComponents[z] as Dictionary<string, object>;
						
						string strCompName						= compNode["name"].ToString();

						string strHideIcon						= string.Empty;
						if(compNode.ContainsKey("hideIconComponent")){
							strHideIcon							= compNode["hideIconComponent"] as string;
						}

						string strHideIconValue					= string.Empty;
						if(compNode.ContainsKey("hideIconComponentValue")){
							strHideIconValue					= compNode["hideIconComponentValue"] as string;
						}

						string strDisableIcon					= string.Empty;
						if(compNode.ContainsKey("disableIconComponent")){
							strDisableIcon						= compNode["disableIconComponent"] as string;
						}

						string strDisableIconValue				= string.Empty;
						if(compNode.ContainsKey("disableIconComponentValue")){
							strDisableIconValue					= compNode["disableIconComponentValue"] as string;
						}
						
						// The three scale factors multiply the pixel-derived size in
						// scene_add_component_to_tab_background.
						float fMapCompScaleFactor				= float.Parse(compNode["scaleFactor"].ToString());
						float fMapCompScaleFactorWidth			= float.Parse(compNode["scaleFactorWidth"].ToString());
						float fMapCompScaleFactorHeight			= float.Parse(compNode["scaleFactorHeight"].ToString());
						
						syvelinEEdenConponentGuiViewMode eViewMode	= syvelinEEdenConponentGuiViewMode.Classic;
						if(compNode.ContainsKey("viewmode")){
							eViewMode							= (syvelinEEdenConponentGuiViewMode)int.Parse(compNode["viewmode"].ToString());
						}
						
						
						
						string strCompReference					= compNode["reference"].ToString();
						// Null when the reference is not among the definitions; such a component
						// is skipped further down.
						Dictionary<string, object> componentRefNode = mapComponents.ContainsKey(strCompReference) ? mapComponents[strCompReference] : null;
						
						Dictionary<string, object> jsonCompNodePosition		= compNode["position"] as Dictionary<string, object>;
						List<object> jsonCompNodeIcons						= compNode["icons"] as List<object>;
						// The first icon's size and color set the component's pixel size and tint.
						Dictionary<string, object> jsonCompNodeIcon0	= jsonCompNodeIcons[0] as Dictionary<string, object>;
						
						Dictionary<string, object> jsonCompNodeIcon0Size	= jsonCompNodeIcon0["size"] as Dictionary<string, object>;
						Dictionary<string, object> jsonCompNodeIcon0Color	= jsonCompNodeIcon0["color"] as Dictionary<string, object>;
						
						Vector2 v2CompPixelPosition			= new Vector2(float.Parse(jsonCompNodePosition["x"].ToString()), float.Parse(jsonCompNodePosition["y"].ToString()));
						
						// HIDE LOGIC
						syvelinEEdenComponentGuiHideMode eHideMode	= syvelinEEdenComponentGuiHideMode.Never;
						uint hidePrmID							= 0;
						object hideValue						= null;
						// hideIconComponent may be never, always, or a parameter ID that switches
						// the hide mode to Logic. Any other non-numeric value keeps Never. The
						// value string is passed on only on the ID path.
						if(!string.IsNullOrEmpty(strHideIcon)){
							switch(strHideIcon) {
								case "never":{
									eHideMode					= syvelinEEdenComponentGuiHideMode.Never;
									break;
								}case "always":{
									eHideMode					= syvelinEEdenComponentGuiHideMode.Always;
									break;
								}default:{
									if(uint.TryParse(strHideIcon, out hidePrmID)){
										eHideMode				= syvelinEEdenComponentGuiHideMode.Logic;
									}
									
									if(!string.IsNullOrEmpty(strHideIconValue)){
										hideValue				= strHideIconValue;
									}
									break;
								}
							}
						}
						
						// INTERACTIVE LOGIC
						syvelinEEdenComponentGuiInteractiveMode eInteractiveMode	= syvelinEEdenComponentGuiInteractiveMode.Always;
						uint interactivePrmID					= 0;
						object interactiveValue					= null;
						// disableIconComponent uses inverted wording: never means always
						// interactive, and always means never interactive.
						if(!string.IsNullOrEmpty(strDisableIcon)){
							switch(strDisableIcon) {
								case "never":{
									eInteractiveMode							= syvelinEEdenComponentGuiInteractiveMode.Always;
									break;
								}case "always":{
									eInteractiveMode							= syvelinEEdenComponentGuiInteractiveMode.Never;
									break;
								}default:{
									if(uint.TryParse(strDisableIcon, out interactivePrmID)){
										eInteractiveMode						= syvelinEEdenComponentGuiInteractiveMode.Logic;
									}
									
									if(!string.IsNullOrEmpty(strDisableIconValue)){
										interactiveValue						= strDisableIconValue;
									}
									break;
								}
							}
						}
						
						
						
						syvelinGui3dButton oComponent				= null;
						
						Vector2 v2CompPixelSize					= new Vector2(float.Parse(jsonCompNodeIcon0Size["w"].ToString()), float.Parse(jsonCompNodeIcon0Size["h"].ToString()));
						bool bCompEnableColors					= bool.Parse(jsonCompNodeIcon0["enableColors"].ToString());
						Color rgbCompColor						= Color.white;
						rgbCompColor							= new Color32(byte.Parse(jsonCompNodeIcon0Color["R"].ToString()), byte.Parse(jsonCompNodeIcon0Color["G"].ToString()), byte.Parse(jsonCompNodeIcon0Color["B"].ToString()), 255);
						if(!bCompEnableColors){
							rgbCompColor						= Color.white;
						}
						
						// A component whose reference is not among the definitions is skipped
						// without an error.
						if(mapComponents.ContainsKey(strCompReference)){
							oComponent								= create_component(resourcesDictionary, mapComponents, componentRefNode, compNode, strCompName, rgbCompColor, fMapCompScaleFactor, fMapCompScaleFactorWidth, fMapCompScaleFactorHeight, eViewMode, eHideMode, hidePrmID, hideValue, eInteractiveMode, interactivePrmID, interactiveValue);
						}
						
						if(oComponent != null){
							scene_add_component_to_tab_background(oTabBackground, oComponent, v2CompPixelPosition, v2CompPixelSize, fMapCompScaleFactor, fMapCompScaleFactorWidth, fMapCompScaleFactorHeight, Zdepth);
							Zdepth--;
						}
					}
					
				} catch(Exception e) {
					M.WriteLine(e);
					yield break;
				}
				yield return null;
			}
			
			// Closes this dock button's entry with its tab count, giving for example "1":3, .
			m_navigatorRanges						+= tabCount + ",";
		}
		
		
		try{
			// The Quadera skin gets no logout button.
			if(syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera){
				jsonLogout							= null;
			}
			
			if(jsonLogout != null){
				string strName						= "Logout";
				string strSource					= jsonLogout["srcId"].ToString();
				bool bEnableColors 					= bool.Parse(jsonLogout["enableColors"].ToString());
				float fScaleFactor					= float.Parse(jsonLogout["scaleFactor"].ToString());
				Color rgbColor						= Color.white;
				
				Dictionary<string, object> jsonLogoutPosition	= jsonLogout["position"] as Dictionary<string, object>;
				Dictionary<string, object> jsonLogoutSize		= jsonLogout["size"] as Dictionary<string, object>;
				Dictionary<string, object> jsonLogoutColor		= jsonLogout["color"] as Dictionary<string, object>;
				
				if (jsonLogoutColor != null)
				{
					rgbColor							= new Color32(byte.Parse(jsonLogoutColor["R"].ToString()), byte.Parse(jsonLogoutColor["G"].ToString()), byte.Parse(jsonLogoutColor["B"].ToString()), 255);
				}
				
				if(!bEnableColors){
					rgbColor 						= Color.white;
				}
				
				Vector2 v2Position					= new Vector2(int.Parse(jsonLogoutPosition["x"].ToString()), int.Parse(jsonLogoutPosition["y"].ToString()));
				Vector2 v2Size 						= new Vector2(int.Parse(jsonLogoutSize["w"].ToString()), int.Parse(jsonLogoutSize["h"].ToString()));
				Texture2D oTexture					= null;
				string strResourceTextureName		= resourcesDictionary[strSource];
				
				if(!string.IsNullOrEmpty(strResourceTextureName)){
					if(!m_mapTextures.ContainsKey(strResourceTextureName)){
						
						byte[] png						= Eden.LoadImage(m_dbPath, strResourceTextureName);
						
						if(png == null){
							throw new syvelinException(EError.Failed, "Image resource " + strResourceTextureName + " Not Found.");
						}
						
						oTexture						= syvelinResourcesBuilder.BuildTexture2D(png);
						m_mapTextures.Add(strResourceTextureName, oTexture);
						
					}else{
						oTexture						= m_mapTextures[strResourceTextureName];
					}
				}else{
					oTexture							= null;
				}
				
				Vector2[] uv						= syvelinResourcesBuilder.BuildQuadUVCoordinatesFromEveManagerData(oTexture.width, oTexture.height, v2Position, v2Size);
				Vector3 size 						= new Vector3(fScaleFactor, fScaleFactor, 0f);
				syvelinIGui3dItem oItemDock				= scene_add_logout_item_to_maindock(string.Empty, size, rgbColor, oTexture);
				oItemDock.gameObject.name			= strName;
				
				oItemDock.mesh.textureSize			= new Vector2(v2Size.x / oTexture.width, v2Size.y / oTexture.height);
				oItemDock.mesh.textureOffset		= uv[1];
				
				// Clicking the logout button raises onLogoutCallback through on_logout_clicked.
				oItemDock.selectionCallbacks.onClickedCallback	+= on_logout_clicked;
			}

			// Sending navigator moves is wired only when the project defines navigator components.
			if(m_uiNavigatorEdenSids.Count > 0){
				m_onNavigatorChangeCallback	+= on_navigator_change;
			}

			scene_end();
		}catch(Exception e){
			M.WriteLine(e);
			yield break;
		}

		yield break;
	}

	/// <summary>
	/// Only logs the sender and the command type; the arguments are not read.
	/// </summary>
	private void parse_logic_shell_command(string senderCommand, string strCommandType, JSONNode jsonArgs){
		M.WriteLine("Shell sender:" + senderCommand + " cmd:" + strCommandType);
	}

	/// <summary>
	/// Parses string payloads as a JSON object and passes it to runtime_change. Other payload types
	/// are ignored.
	/// </summary>
	private void on_runtime_change(IFrame frame){
		try{
			switch(frame.typeValue){
				case EValue.CharString:{
					Dictionary<string, object> jsonRoot	= null;
					try{
						jsonRoot										= fastJSON.JSON.Parse(frame.GetAsString()) as Dictionary<string, object>;
						
						if(jsonRoot == null){
							throw new syvelinException(EError.Failed, "No Data Found.");
						}
						
						runtime_change(jsonRoot);
						
					}catch(Exception e){
						M.WriteLine(e);
					}
				}break;
			}
			
		}catch(Exception e){
			M.WriteLine(e);
		}
	}

	/// <summary>
	/// Logs each top-level key and value of the runtime change.
	/// </summary>
	private void runtime_change(Dictionary<string, object> jsonRoot)
    {
		try{
			foreach(KeyValuePair<string, object> kvp in jsonRoot){
				M.WriteLine("Runtime " + kvp.Key + ":" + kvp.Value);
			}
		}catch(Exception e){
			M.WriteLine(e);
		}
	}
	
	#endregion
}
