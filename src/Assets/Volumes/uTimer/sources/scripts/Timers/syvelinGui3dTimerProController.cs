/*
 * Builds and drives a 3D timer panel: a title bar with back and add buttons, a rotating tab strip
 * of timers with two shadow buttons for the neighbouring tabs, a single-day selector, and a list
 * of event summaries. onAwake must run first, because it creates every child control that the
 * other members dereference. After that, update_presentation lays the children out from top to
 * bottom whenever the screen or size changes. Switching the tab or the day empties the list and
 * raises the day callback, so the host can refill it through AddEvent. Event summaries are edited
 * through one shared event editor, whose callbacks are rebound on each open.
 */
using UnityEngine;
using syvelinGui = syvelin.Unity.Gui.System;

public class syvelinGui3dTimerProController : syvelinIGui3dBaseController
                                         ,syvelinIGui3dTimerProController
{
	/// <summary>
	/// Host behaviour passed to onAwake; its gameObject becomes the parent of every child control.
	/// </summary>
	private MonoBehaviour _behaviour    = null;
	/// <summary>
	/// Root item owning the collider and mesh; its size drives the whole layout, and its change
	/// callbacks trigger relayout, relayering and fading.
	/// </summary>
	private syvelinGui3dItem _baseItem      = null;
	private syvelinGui3dMeshText _textItem  = null;
	
	private syvelinIGui3dTitleBarProController _titleBar     = null;
	private syvelinIGui3dTabProController _timersTab         = null;
	private syvelinIGui3dButtonProController _timerShadow0   = null;
	private syvelinIGui3dButtonProController _timerShadow1   = null;
	/// <summary>
	/// Day selector configured for exactly one selected day, so maskDays normally holds a single
	/// bit: bit 0 is Monday and bit 6 is Sunday (see SelectToday).
	/// </summary>
	private syvelinIGui3dDaysProController _days             = null;
	/// <summary>
	/// Vertical list holding the event summary controls for the current timer and day.
	/// </summary>
	private syvelinIGui3dListProController _list            = null;
	int _currentDay = 0;
	
	/// <summary>
	/// Shared editor used both to create new events and to edit existing summaries; onAwake creates
	/// one, hidden, and SetEventController may replace it.
	/// </summary>
	private syvelinIGui3dEventProController _eventController = null;
	
	private syvelinGui3dTimerProControllerEvent _onBackCallback = null;
	private syvelinGui3dTimerProControllerEvent _onAddCallback = null;
	private syvelinGui3dTimerProControllerEvent _onDayCallback = null;
	private syvelinGui3dTimerProControllerEvent _onTimerCallback = null;
	private syvelinGui3dTimerProControllerEventChange _onEventAddCallback = null;
	private syvelinGui3dTimerProControllerEventChange _onEventRemoveCallback = null;
	private syvelinGui3dTimerProControllerEventEdit _onEventEditCallback = null;
	private syvelinGui3dTimerProControllerEventChange _onEventEditValueCallback = null;
	private syvelinGui3dTimerProControllerEventChange _onEventStateCallback = null;

	public syvelinGui3dTimerProController() {
	}

	//-------------------------------------------------------------------------
	// syvelinIGui3dBaseController
	//-------------------------------------------------------------------------
	public syvelinIGui3dItem item                 { get { return _baseItem; } }
	/// <summary>
	/// Text item created in onAwake; update_presentation sizes its container to the base item.
	/// </summary>
	public syvelinIGui3dMeshText text             { get { return _textItem; } }
	/// <summary>
	/// The panel reports no extra depth of its own.
	/// </summary>
	public float zHeight                      { get { return 0.0f; } }

	//-------------------------------------------------------------------------
	// syvelinIGui3dTimerProController
	//-------------------------------------------------------------------------
	public string label                       { get { return _titleBar.label; } set { _titleBar.label = value; } }
	/// <summary>
	/// Forwards to the tab control's current ID, so setting it moves the tab strip to that timer.
	/// </summary>
	public int currentTimer                   { get { return _timersTab.currentID; } set { _timersTab.currentID = value; } }
	/// <summary>
	/// The getter maps a single-bit mask back to its index, e.g. mask 8 (1 &lt;&lt; 3) gives 3; any
	/// mask other than one of the seven single bits, including 0, gives 0. The setter clamps: 9
	/// sets bit 6 (mask 64), -4 sets bit 0 (mask 1), 2 sets mask 4.
	/// </summary>
	public int currentDay                     { get { int eDay = 0; switch (_days.maskDays) { case 1 << 0: eDay = 0; break; case 1 << 1: eDay = 1; break; case 1 << 2: eDay = 2; break; case 1 << 3: eDay = 3; break; case 1 << 4: eDay = 4; break; case 1 << 5: eDay = 5; break; case 1 << 6: eDay = 6; break; } return eDay; } set { if (value > 6)      _days.maskDays = 1 << 6; else if (value < 0) _days.maskDays = 1 << 0; else  _days.maskDays = 1 << value; } }
	/// <summary>
	/// Raw bit mask of the day selector, in the same Monday-first bit order as currentDay.
	/// </summary>
	public int currentDayMask                 { get { return (_days.maskDays); } }

	//-------------------------------------------------------------------------
	// syvelinIGui3dTimerProController
	//-------------------------------------------------------------------------
	public void SetEventController(syvelinIGui3dEventProController eventController)
	{
		// Later editor openings and any summaries created after this call use this editor;
		// summaries created earlier keep the editor they captured.
		_eventController = eventController;
	}

	/// <summary>
	/// Reads the name from the tab control by index; used as well to label the shadow buttons.
	/// </summary>
	public string GetTimerName(int id)
	{
		return _timersTab.GetTabName(id);
	}

	public void AddTimer(string name)
	{
		_timersTab.AddTab(name);
	}

	/// <summary>
	/// Clears the timer tabs and empties the event list together, leaving no summaries behind for a
	/// timer that no longer exists.
	/// </summary>
	public void RemoveAllTimers()
	{
		_timersTab.ClearAllTabs();
		_list.RemoveAllItems(true);
	}

	/// <summary>
	/// Creates a summary from host data and adds it to the list; unlike the add button path, it
	/// does not raise onEventAddCallback. The returned summary is the handle for RemoveEvent and
	/// the user data methods.
	/// </summary>
	public syvelinIGui3dEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, bool disable)
	{
		return add_event(_eventController, maskDays, hours, minutes, disable);
	}

	public void RemoveEvent(syvelinIGui3dBaseController oItem)
	{
		// The summary is removed from the list directly; no remove callback is raised here.
		_list.RemoveItem(oItem, true);
	}

	public void SetEventUserData(syvelinIGui3dBaseController oItem, object userData)
	{
		// User data is stored by the list against the summary item, so the host can map a summary
		// back to its own record.
		_list.SetItemUserData(oItem, userData);
	}

	public object GetEventUserData(syvelinIGui3dBaseController oItem)
	{
		return _list.GetItemUserData(oItem);
	}

	public void SelectToday()
	{
		// DayOfWeek counts from Sunday as 0; adding 6 modulo 7 shifts it to Monday-first. Sunday
		// (0) gives 6, Monday (1) gives 0, Wednesday (3) gives 2, so the mask becomes 1 << 2 = 4.
		int weekday_num = ((int)System.DateTime.Now.DayOfWeek + 6) % 7;
		_days.maskDays = (1 << weekday_num);
	}

	//-------------------------------------------------------------------------
	public void DispatchEvents()
	{
		// Raises the timer callback and then the day callback, in the same order as onTabChanged,
		// so the host can push its current state on demand without the list being cleared.
		if (_onTimerCallback != null)
		{
			_onTimerCallback(this);
		}

		if (_onDayCallback != null)
		{
			_onDayCallback(this);
		}
	}
	/// <summary>
	/// Relayout runs before the tab update each frame, so the tab works with sizes set this frame.
	/// </summary>
	public void Update()
	{
		update_presentation();
		_timersTab.Update();
	}

	//-------------------------------------------------------------------------
	public syvelinGui3dTimerProControllerEvent onBackCallback { get { return _onBackCallback; } set { _onBackCallback = value; } }
	/// <summary>
	/// The add callback fires after the editor has been opened by the add button, not after the
	/// event is saved; onEventAddCallback reports the saved summary.
	/// </summary>
	public syvelinGui3dTimerProControllerEvent onAddCallback { get { return _onAddCallback; } set { _onAddCallback = value; } }
	public syvelinGui3dTimerProControllerEvent onDayCallback { get { return _onDayCallback; } set { _onDayCallback = value; } }
	public syvelinGui3dTimerProControllerEvent onTimerCallback { get { return _onTimerCallback; } set { _onTimerCallback = value; } }
	/// <summary>
	/// Called with the new summary once the editor's back button has turned its values into a list
	/// entry.
	/// </summary>
	public syvelinGui3dTimerProControllerEventChange onEventAddCallback { get { return _onEventAddCallback; } set { _onEventAddCallback = value; } }
	public syvelinGui3dTimerProControllerEventChange onEventRemoveCallback { get { return _onEventRemoveCallback; } set { _onEventRemoveCallback = value; } }
	/// <summary>
	/// Called when an existing summary's editor is closed with back, before the summary copies the
	/// editor's new time and days.
	/// </summary>
	public syvelinGui3dTimerProControllerEventEdit onEventEditCallback { get { return _onEventEditCallback; } set { _onEventEditCallback = value; } }
	public syvelinGui3dTimerProControllerEventChange onEventEditValueCallback { get { return _onEventEditValueCallback; } set { _onEventEditValueCallback = value; } }
	public syvelinGui3dTimerProControllerEventChange onEventStateCallback { get { return _onEventStateCallback; } set { _onEventStateCallback = value; } }

	//-------------------------------------------------------------------------
	// MonoBehaviour
	//-------------------------------------------------------------------------
	public void onAwake(MonoBehaviour behaviour)
	{
		// Everything below depends on this behaviour's gameObject, so onAwake must run before any
		// other member.
		_behaviour = behaviour;
	
		GameObject gameObject = _behaviour.gameObject;
		
		//	Create base control
		_baseItem = new syvelinGui3dItem();
		// Initialise the base item first; its size, mesh and callbacks are used by all later
		// steps.
		_baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this);

		// These subscriptions keep the children in step with the root: screen and size changes
		// relayout, layer and transparency changes are copied to every child, and showing hides
		// the editor.
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.onShowStartCallback += onShowStart;

		_baseItem.mesh.color = syvelinGui.skin.backgroundColor;
		_baseItem.mesh.texture = syvelinGui.skin.backgroundTexture;
		
		//	Create text item
		Vector3 local_position = new Vector3(0.0f, 0.0f, -0.01f);
		
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelinGui.skin.textColor;
		// Each child is parented to the panel at z -0.01, placing it just in front of the base
		// mesh.
		_textItem.gameObject.transform.parent = gameObject.transform;
		_textItem.gameObject.transform.localPosition = local_position;
		
		//	Create title bar control
		_titleBar = syvelinGui.CreateTitleBar();
		// Default heading; the label property replaces it.
		_titleBar.label = "TIMER";
		_titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = gameObject.transform;
		_titleBar.item.transform.localPosition = local_position;
		_titleBar.item.mesh.color = Color.black;
		_titleBar.item.mesh.texture = null;

		syvelinIGui3dButtonProController btnLeft = _titleBar.buttonLeft;
		btnLeft.item.isActive = true;
		btnLeft.toggle = false;
		Vector4 uv = syvelinGui.skin.icons.Get("arrow_left");
		// Icon rectangle from the skin atlas: x,y give the size and z,w give the offset of the
		// arrow in the texture.
		btnLeft.item.mesh.textureSize = new Vector3(uv.x,uv.y);
		btnLeft.item.mesh.textureOffset = new Vector3(uv.z,uv.w);
		btnLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		btnLeft.onGfxStateCallback += onGfxTitleBarState;
		// The back button only forwards to the host callback; the panel does not hide itself.
		btnLeft.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (_onBackCallback != null)
            {
				_onBackCallback(this);
			}
		};
		
		syvelinIGui3dButtonProController btnRight = _titleBar.buttonRight;
		btnRight.item.isActive = true;
		btnRight.toggle = false;
		uv = syvelinGui.skin.icons.Get("add");
		btnRight.item.mesh.textureSize = new Vector3(uv.x,uv.y);
		btnRight.item.mesh.textureOffset = new Vector3(uv.z,uv.w);
		btnRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		btnRight.onGfxStateCallback += onGfxTitleBarState;
		// The add button first opens the editor for a new event, then tells the host.
		btnRight.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			add_event_from_gui();
			if (_onAddCallback != null)
            {
				_onAddCallback(this);
			}
		};

		//	Create tab control
		_timersTab = syvelinGui.CreateTab();
		// Rotate mode makes tabs turn as they move, which the shadows imitate using the rotations
		// the tab control reports.
		_timersTab.mode = syvelinGui3dTabProController.EMode.Rotate;
		_timersTab.item.name = "_timersTab";
		_timersTab.item.transform.parent = gameObject.transform;
		_timersTab.item.transform.localPosition = local_position;

		// Tab changes clear the list and ask the host for the new timer's events; the interact
		// callbacks move the shadows during a drag.
		_timersTab.onChangedCallback += onTabChanged;
		_timersTab.onInteractStartCallback += onTabInteractStart;
		_timersTab.onInteractCallback += onTabInteract;
		_timersTab.onInteractEndCallback += onTabInteractEnd;
		
		//	Create shadows, to simulate previous and next tab
		_timerShadow0 = syvelinGui.CreateButton();
		// Shadows start empty, inactive and non-interactive; they only show neighbour tab names
		// while the tab strip is being dragged.
		_timerShadow0.label = string.Empty;
		_timerShadow0.item.name = "_timerShadow0";
		_timerShadow0.onGfxStateCallback += onGfxShadowState;
		_timerShadow0.item.isInteractive = false;
		_timerShadow0.item.mesh.isEmpty = true;
		_timerShadow0.item.isActive = false;
		
		_timerShadow1 = syvelinGui.CreateButton();
		_timerShadow1.label = string.Empty;
		_timerShadow1.item.name = "_timerShadow1";
		_timerShadow1.onGfxStateCallback += onGfxShadowState;
		_timerShadow1.item.isInteractive = false;
		_timerShadow1.item.mesh.isEmpty = true;
		_timerShadow1.item.isActive = false;

		// Parented to the tab item, so their x positions from the interact callbacks are relative
		// to the strip they mirror.
		_timerShadow0.item.transform.parent = _timersTab.item.transform;
		_timerShadow0.item.transform.localPosition = local_position;
		_timerShadow1.item.transform.parent = _timersTab.item.transform;
		_timerShadow1.item.transform.localPosition = local_position;

		//	Create days control
		_days = syvelinGui.CreateDays();
		_days.toggle = true;
		_days.multiSelection = false;
		// Together with multiSelection false, this keeps exactly one day selected, which the
		// currentDay getter relies on.
		_days.alwaysOneSelected = true;
		_days.item.gameObject.name = "_days";
		_days.item.gameObject.transform.parent = gameObject.transform;
		_days.item.gameObject.transform.localPosition = local_position;
		_days.item.mesh.color = Color.black;

		// Any day change empties the list and asks the host to refill it.
		_days.onChangeCallback += onDayChange;

		// The list alone sits at depth 0; the other children keep -0.01.
		local_position.z = 0.0f;

		//	CreateList
		_list = syvelinGui.CreateList();
		_list.item.name = "_list";
		_list.outline = false;
		_list.item.transform.parent = gameObject.transform;
		_list.item.transform.localPosition = local_position;
		_list.item.mesh.isEmpty = true;
		_list.horizontal = false;

		//	Create the event editor (SetEventController may hand on another)
		_eventController = syvelinGui.CreateEvent();
		_eventController.item.name = "_eventController";
		_eventController.item.isActive = false;
		
		// Start on the current weekday.
		SelectToday();				
	}

	public void onDestroy()
	{
		// Only the text and base items are terminated here; controls created through the GUI
		// system are left as they are.
		_textItem.Term();
		_baseItem.Term();
	}

	void onScreenChanged(float width, float height)
	{
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Every child takes the layer the base object now has; previousLayer is not needed.
		int _layer = oObj.layer;
		_textItem.gameObject.layer = 
		_titleBar.item.layer = 
		_timerShadow1.item.layer = 
		_timerShadow0.item.layer = 
		_timersTab.item.layer = 
		_days.item.layer = 
		_list.item.layer =
		_layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	void onTransparencyChanged(float transparency)
	{
		// One transparency value is copied to every child so the panel fades as a whole.
		_textItem.transparency =
		_titleBar.item.transparency = 
		_timerShadow1.item.transparency = 
		_timerShadow0.item.transparency = 
		_timersTab.item.transparency = 
		_days.item.transparency = 
		_list.item.transparency = transparency;
	}
	
	void onShowStart(bool bShow)
	{
		// Whether the panel is being shown or hidden, an open editor is hidden, so the editor
		// never stays on screen from an earlier use.
		if (_eventController != null)
		{
			_eventController.item.Show(false, false, 0.0f, true);
		}
	}

	//	Days Events
	//---------------------------------

	void onDayChange(syvelinIGui3dDaysProController sender)
	{
		// Summaries belong to the previous day; emptying the list before the callback lets the
		// host add only the new day's events.
		_list.RemoveAllItems(true);
		
		if (_onDayCallback != null)
		{
			_onDayCallback(this);
		}
	}

	//	Gfx Events
	//---------------------------------
	void onGfxTitleBarState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		switch (eState)
		{
			// Selected and NotSelected change both colour and atlas texture; the icon offsets set
			// in onAwake apply to either atlas.
			case syvelinGui3dButtonProController.EGfxState.Selected:
				sender.item.mesh.color = syvelinGui.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelinGui.skin.iconsSelected.texture;
			break;
			case syvelinGui3dButtonProController.EGfxState.LongDown:
				// Long press halves the background and text colours to darken the button, then
				// refreshes the text so the colour shows.
				sender.item.mesh.color = syvelinGui.skin.backgroundColor * 0.5f;
				sender.text.color = syvelinGui.skin.textColor * 0.5f;
				sender.text.Update();
			break;
			case syvelinGui3dButtonProController.EGfxState.NotSelected:
				sender.item.mesh.color = syvelinGui.skin.backgroundSelectedColor;
				sender.item.mesh.texture = syvelinGui.skin.icons.texture;
			break;
			case syvelinGui3dButtonProController.EGfxState.Disable:
				sender.item.mesh.color = syvelinGui.skin.backgroundDisabledColor;
				sender.item.mesh.texture = syvelinGui.skin.icons.texture;
			break;
		}
	}

	void onGfxShadowState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// Shadows always look selected, whatever state is reported.
		sender.item.mesh.color = syvelinGui.skin.backgroundSelectedColor;
		sender.item.mesh.texture = syvelinGui.skin.iconsSelected.texture;
	}

	//	Tab Events
	//---------------------------------
	void onTabInteractStart(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		// indices[0] and indices[1] are the neighbouring tab indices, where -1 means no neighbour
		// on that side; such a shadow is hidden.
		_timerShadow0.item.isActive = (indices[0] != -1);
		_timerShadow1.item.isActive = (indices[1] != -1);
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 vPos = _timerShadow0.item.transform.position;
		// Only x follows the tab position; y and z stay where the shadow already is.
		vPos.x = positions[0];
		_timerShadow0.item.TranslateInTime(vPos);
		_timerShadow0.item.RotateInTime(rotations[0]);

		vPos = _timerShadow1.item.transform.position;
		vPos.x = positions[1];
		_timerShadow1.item.TranslateInTime(vPos);
		_timerShadow1.item.RotateInTime(rotations[1]);
	}
	
	/// <summary>
	/// Same update as at drag start, repeated for each move so the shadows follow the drag.
	/// </summary>
	void onTabInteract(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = (indices[0] != -1);
		_timerShadow1.item.isActive = (indices[1] != -1);
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		Vector3 vPos = _timerShadow0.item.transform.position;
		vPos.x = positions[0];
		_timerShadow0.item.TranslateInTime(vPos);
		_timerShadow0.item.RotateInTime(rotations[0]);
		
		vPos = _timerShadow1.item.transform.position;
		vPos.x = positions[1];
		_timerShadow1.item.TranslateInTime(vPos);
		_timerShadow1.item.RotateInTime(rotations[1]);
	}
	
	void onTabInteractEnd(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations)
	{
		_timerShadow0.item.isActive = (indices[0] != -1);
		_timerShadow1.item.isActive = (indices[1] != -1);
		_timerShadow0.label = sender.GetTabName(indices[0]);
		_timerShadow1.label = sender.GetTabName(indices[1]);

		
		Vector3 vPos = _timerShadow0.item.transform.position;
		// At release, visible shadows ease into place over 0.5, while hidden ones jump straight to
		// their target so they start from it on the next drag.
		if (_timerShadow0.item.isActive)
		{
			vPos.x = positions[0];
			_timerShadow0.item.TranslateInTime(vPos, 0.5f);
			_timerShadow0.item.RotateInTime(rotations[0], 0.5f);
		}
		else
		{
			vPos.x = positions[0];
			_timerShadow0.item.transform.position = vPos;
			_timerShadow0.item.transform.rotation = rotations[0];
		}
		
		vPos = _timerShadow1.item.transform.position;
		if (_timerShadow1.item.isActive)
		{
			vPos.x = positions[1];
			_timerShadow1.item.TranslateInTime(vPos, 0.5f);
			_timerShadow1.item.RotateInTime(rotations[1], 0.5f);
		}
		else
		{
			vPos.x = positions[1];
			_timerShadow1.item.transform.position = vPos;
			_timerShadow1.item.transform.rotation = rotations[1];
		}
	}

	void onTabChanged(syvelinIGui3dTabProController sender)
	{
		// Timer callback first, then the list is cleared and the day callback asks for the events
		// of the new timer.
		if (_onTimerCallback != null)
		{
			_onTimerCallback(this);
		}
		
		//	Remove all previous event item for old day
		_list.RemoveAllItems(true);

		if (_onDayCallback != null)
		{
			_onDayCallback(this);
		}
	}

	//	Events
	//---------------------------------	
	void add_event_from_gui()
	{
		// Callbacks are assigned with =, replacing whatever an earlier add or edit left on the
		// shared editor.
		if (_eventController != null)
		{
			// Delete on a new event only hides the editor; nothing has been added yet.
			_eventController.onDeleteCallback = delegate(syvelinIGui3dEventProController sender) {
				sender.item.Show(false, true, 0);
				sender.onDeleteCallback = null;
			};
			// Back on a new event saves it: a summary is built from the editor's values, then the
			// editor is hidden.
			_eventController.onBackCallback = delegate(syvelinIGui3dEventProController sender) {
				sender.onBackCallback = null;
				add_event_summary(sender);
				sender.item.Show(false, true, 0);
				sender.onBackCallback = null;
			};
			// The editor takes the panel's size, centres on screen and is moved 1 unit lower in z
			// than the panel, so it is drawn over it.
			_eventController.item.size = _baseItem.size;
			_eventController.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 vPos = _eventController.item.transform.position;
			vPos.z = _baseItem.transform.position.z - 1;
			_eventController.item.transform.position = vPos;
			// The editor opens at the current time and on the day selected in the panel.
			_eventController.SetNowDateTime();
			_eventController.maskDays = _days.maskDays;
			_eventController.Update();
			_eventController.item.Show(true, true, 0);
		}
	}
	
	/// <summary>
	/// Turns the editor's current values into a list summary whose closures capture both the editor
	/// and the summary.
	/// </summary>
	void add_event_summary(syvelinIGui3dEventProController oEvent)
	{
		syvelinIGui3dEventSummaryProController oEventSummary = syvelinGui.CreateEventSummary();
		// Editing a summary rebinds the shared editor to it: the editor is loaded from the
		// summary, and back copies the values into this summary.
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEventSummaryProController summary) {	
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender) 
			{
				// The host sees the edit before the summary copies the editor's hours, minutes and
				// days.
				if (_onEventEditCallback != null) _onEventEditCallback(this, oEvent, oEventSummary);
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				oEvent.item.Show(false, true, 0);
				oEvent.onBackCallback = null;
			};
			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender) 
			{
				// Delete reports the summary to the host before removing it from the list, so the
				// host can still read its user data.
				if (_onEventRemoveCallback != null) _onEventRemoveCallback(this, oEventSummary);
				_list.RemoveItem(oEventSummary);
				oEvent.onDeleteCallback = null;
				oEvent.item.Show(false, true, 0);
			};
			oEvent.item.size = _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 vPos = oEvent.item.transform.position;
			vPos.z = _baseItem.transform.position.z - 1;
			oEvent.item.transform.position = vPos;
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			oEvent.item.Show(true, true, 0);
		};
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if (_onEventEditValueCallback != null) _onEventEditValueCallback(this, oEventSummary);
		};
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if (_onEventStateCallback != null) _onEventStateCallback(this, oEventSummary);
		};
		oEventSummary.hours = oEvent.hours;
		oEventSummary.minutes = oEvent.minutes;
		oEventSummary.maskDays = oEvent.maskDays;
		// Each row is as wide as the list and 0.2 high.
		oEventSummary.item.size = new Vector3(_list.item.size.x, 0.2f, 0);
		oEventSummary.Update();
		_list.AddItem(oEventSummary);
		
		// Raised only after the summary is in the list.
		if (_onEventAddCallback != null)
		{
			_onEventAddCallback(this, oEventSummary);
		}
	}
	
	/// <summary>
	/// Same wiring as add_event_summary, but values and the disabled flag come from the caller and
	/// no add callback is raised.
	/// </summary>
	syvelinIGui3dEventSummaryProController add_event(syvelinIGui3dEventProController oEvent, int maskDays, byte hours, byte minutes, bool disable)
	{
		syvelinIGui3dEventSummaryProController oEventSummary = syvelinGui.CreateEventSummary();
		oEventSummary.onEditTimeCallback = delegate(syvelinIGui3dEventSummaryProController summary) {	
			oEvent.onBackCallback = delegate(syvelinIGui3dEventProController sender) 
			{
				if (_onEventEditCallback != null) _onEventEditCallback(this, oEvent, oEventSummary);
				oEventSummary.hours = oEvent.hours;
				oEventSummary.minutes = oEvent.minutes;
				oEventSummary.maskDays = oEvent.maskDays;
				oEventSummary.Update();
				oEvent.item.Show(false, true, 0);
				oEvent.onBackCallback = null;
			};
			oEvent.onDeleteCallback = delegate(syvelinIGui3dEventProController sender) 
			{
				if (_onEventRemoveCallback != null) _onEventRemoveCallback(this, oEventSummary);
				_list.RemoveItem(oEventSummary);
				oEvent.onDeleteCallback = null;
				oEvent.item.Show(false, true, 0);
			};
			oEvent.item.size = _baseItem.size;
			oEvent.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3 vPos = oEvent.item.transform.position;
			vPos.z = _baseItem.transform.position.z - 1;
			oEvent.item.transform.position = vPos;
			oEvent.hours = summary.hours;
			oEvent.minutes = summary.minutes;
			oEvent.maskDays = summary.maskDays;
			oEvent.Update();
			oEvent.item.Show(true, true, 0);
		};
		oEventSummary.onEditValueCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if (_onEventEditValueCallback != null) _onEventEditValueCallback(this, oEventSummary);
		};
		oEventSummary.onStateCallback = delegate(syvelinIGui3dEventSummaryProController sender) {
			if (_onEventStateCallback != null) _onEventStateCallback(this, oEventSummary);
		};
		oEventSummary.disable = disable;
		oEventSummary.hours = hours;
		oEventSummary.minutes = minutes;
		oEventSummary.maskDays = maskDays;
		oEventSummary.item.size = new Vector3(_list.item.size.x, 0.2f, 0);
		oEventSummary.Update();
		_list.AddItem(oEventSummary);
		return oEventSummary;
	}

	/// <summary>
	/// Stacks the children down from the top of the base item. With a base height of 2 and a title
	/// bar height of 0.3, the title bar sits at y 0, the tabs at -0.3, the days at -0.5, and the
	/// list at -0.7 with a height of 2 - 0.7 = 1.3.
	/// </summary>
	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		
		// Calculate
		Vector3 vSize = _baseItem.size;
		// The text item's local z (-0.01) is reused as the depth for the title bar, tabs and days.
		Vector3 vLocalPos = _textItem.transform.localPosition;
		
		vLocalPos.x = 0.0f;
		vLocalPos.y = 0.0f;
		
		// Title bar
		// ======================
		vSize.y = syvelinGui.skin.titelBarHeight;
		
		_titleBar.item.size = vSize;
		_titleBar.item.transform.localPosition = vLocalPos;
		
		//	Tabs
		vLocalPos.y -= vSize.y;
		// ======================
		vSize.y = 0.2f;
		
		_timersTab.item.size = vSize;
		_timersTab.item.transform.localPosition = vLocalPos;
		
		// Shadows
		_timerShadow0.item.size = _timersTab.visibleSize;
		_timerShadow1.item.size = _timersTab.visibleSize;
		
		// Days selection
		vLocalPos.y -= vSize.y;
		// ======================
		vSize.y = 0.2f;
		
		_days.item.size = vSize;
		_days.item.transform.localPosition = vLocalPos;
		
		// List
		vLocalPos.y -= vSize.y;
		// ======================
		Vector3 vBaseSize = _baseItem.size;
		// Subtracting the negated offset leaves whatever base height remains below the days row
		// for the list.
		vSize.y = vBaseSize.y - -vLocalPos.y;
		
		_list.item.size = vSize;
		// The list keeps its own z (0) and does not take the -0.01 used by the rows above it.
		vLocalPos.z = _list.item.transform.localPosition.z;
		_list.item.transform.localPosition = vLocalPos;
	}
}
