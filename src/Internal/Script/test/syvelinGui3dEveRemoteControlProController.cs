/*
 * Builds a dark remote-control panel with three parts: a horizontal row of source buttons along
 * the top, a navigator pad in the middle, and optional left and right key pads that take the
 * navigator's place when toggled. onAwake creates the source list and the navigator and forwards
 * navigator commands to the public navigator events, tagged with the index of the selected source.
 * Init fills the list from a RemoteControllerModel and sets up the navigator and key-pad toggles
 * from device 0. A click on a source button, or a call to SetValue, runs switchSource, which
 * rebuilds the pads and toggles for that device. update_presentation runs on every Update and on
 * size and screen changes, and places every child based on the base item size and
 * msUtility.CalculateHeightRow. The setValue overloads write switch states back into the model and
 * copy them onto the visible controls when the source is the selected one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Wraps a syvelinGui3dButtonProController held in _base, which supplies the background item and
/// text that every child is parented to. onAwake must run before Init, setAxis or either setValue
/// overload, because those use the list and navigator that onAwake creates.
/// </summary>
public class syvelinGui3dEveRemoteControlProController: syvelinIGui3dBaseController, syvelinIGui3dEveRemoteControlProController {
	private syvelinGui3dEveRemoteControlProEvent _onDownElementClick = null;
	private syvelinGui3dEveRemoteControlProEvent _onDownElementPointerDown = null;
	private syvelinGui3dEveRemoteControlProEvent _onDownElementPointerUp = null;
	/// <summary>
	/// Key-pad callbacks receive this controller, the selected source index, the key index within
	/// the pad, and which pad (left or right) raised it; they are only invoked from the button
	/// delegates installed by createNumericPadLeft and createNumericPadRight.
	/// </summary>
	private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberCallback = null;
	private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberUpCallback = null;
	private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberDownCallback = null;
	/// <summary>
	/// Navigator callbacks receive this controller, the selected source index and the command; the
	/// delegates hooked up in onAwake raise them, and drag-held arrows raise them too.
	/// </summary>
	private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorEvent = null;
	private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorDownEvent = null;
	private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorUpEvent = null;


	/// <summary>
	/// Created with the instance and used as the visual base; Update, onAwake and onDestroy forward
	/// to it, and its size, layer and transparency drive the layout and appearance of every child.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

	/// <summary>
	/// Created in onAwake. Its children are the source buttons, added in device order, so a child's
	/// index equals its ID and its device index; switchSource depends on this when it highlights
	/// children[selectedButton].
	/// </summary>
	private syvelinIGui3dListProController _sourcesList;		// the main list for displaying and choosing sources
	/// <summary>
	/// Created in onAwake. A key pad deactivates it while the pad is open, and it becomes active
	/// again when the pad is toggled off or a source switch destroys the pads.
	/// </summary>
	private syvelinIGui3dEveRemoteNavigatorProController _remoteController;	// the navigator

	/// <summary>
	/// The handler for left button. Shows and hide the central part : remote or keys
	/// </summary>
	private syvelinIGui3dEveImageProController keyPadLeftButton;

	/// <summary>
	/// The handler for the right button. Shows and hide the central part: remote or keys
	/// </summary>
	private syvelinIGui3dEveImageProController keyPadRightButton;

	/// <summary>
	/// The content of the left screen
	/// </summary>
	private syvelinIGui3dEveRemoteControlButtonMatrixProController _numericPadLeft;

	/// <summary>
	/// The content of the right screen
	/// </summary>
	private syvelinIGui3dEveRemoteControlButtonMatrixProController _numericPadRight;

	/// <summary>
	/// Set by Init. switchSource, the key-pad builders, SetValue and both setValue overloads index
	/// its multimediaDevices by source index, so they need Init to have run first.
	/// </summary>
	private RemoteControllerModel remoteData;
	/// <summary>
	/// Index of the current source, used both in _sourcesList.children and in
	/// remoteData.multimediaDevices. It starts at 0, which matches Init highlighting the first
	/// button and configuring the pads from device 0.
	/// </summary>
	private int selectedButton;

	private string _componentFlagPath;
	private syvelinGui3dEveRowProEvent _onSwitchClickCallback = null;
	private syvelinGui3dEveRowProEvent _onPickClickCallback = null;
	private syvelinGui3dEveRowProEvent _onSwitchValueChangeCallback = null;

	public syvelinGui3dEveRemoteControlProController() {
	}

	/// <summary>
	/// Each event property is a plain get/set over its backing field, so assigning replaces the
	/// previous handler instead of adding another; a null handler is skipped wherever the event is
	/// raised.
	/// </summary>
	public syvelinGui3dEveRemoteControlProEvent onDownElementClick {
		get {
			return _onDownElementClick;
		}
		set {
			_onDownElementClick = value;
		}
	}

	public syvelinGui3dEveRemoteControlProEvent onDownElementPointerDown {
		get {
			return _onDownElementPointerDown;
		}
		set {
			_onDownElementPointerDown = value;
		}
	}

	public syvelinGui3dEveRemoteControlProEvent onDownElementPointerUp {
		get {
			return _onDownElementPointerUp;
		}
		set {
			_onDownElementPointerUp = value;
		}
	}

	public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberCallback {
		get {
			return _onNumberCallback;
		}

		set {
			_onNumberCallback = value;
		}
	}

	public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberUpCallback {
		get {
			return _onNumberUpCallback;
		}

		set {
			_onNumberUpCallback = value;
		}
	}

	public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberDownCallback {
		get {
			return _onNumberDownCallback;
		}

		set {
			_onNumberDownCallback = value;
		}
	}

	public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorEvent {
		get {
			return _onNavigatorEvent;
		}

		set {
			_onNavigatorEvent = value;
		}
	}

	public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorDownEvent {
		get {
			return _onNavigatorDownEvent;
		}

		set {
			_onNavigatorDownEvent = value;
		}
	}

	public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorUpEvent {
		get {
			return _onNavigatorUpEvent;
		}

		set {
			_onNavigatorUpEvent = value;
		}
	}

	public string componentFlagPath {
		get {
			return _componentFlagPath;
		}
		set {
			_componentFlagPath = value;
		}
	}

	public syvelinGui3dEveRowProEvent onSwitchClickCallback {
		get {
			return _onSwitchClickCallback;
		}
		set {
			_onSwitchClickCallback = value;
		}
	}

	public syvelinGui3dEveRowProEvent onPickClickCallback {
		get {
			return _onPickClickCallback;
		}
		set {
			_onPickClickCallback = value;
		}
	}

	public syvelinGui3dEveRowProEvent onSwitchValueChangeCallback {
		get {
			return _onSwitchValueChangeCallback;
		}
		set {
			_onSwitchValueChangeCallback = value;
		}
	}

	/// <summary>
	/// Forward to _base. onAwake subscribes to the item's screen, layer, size and transparency
	/// callbacks through this property.
	/// </summary>
	public syvelinIGui3dItem item {
		get {
			return _base.item;
		}
	}
	public syvelinIGui3dMeshText text {
		get {
			return _base.text;
		}
	}
	private float _zHeight;
	/// <summary>
	/// _zHeight is set once in onAwake to _base.zHeight - 0.001. With a base zHeight of 0.01 at
	/// that moment, this returns 0.01 + 0.009 = 0.019. Before onAwake, _zHeight is 0 and the result
	/// equals the base value.
	/// </summary>
	public float zHeight {
		get {
			return _base.zHeight + _zHeight;
		}
	}

	/// <summary>
	/// Runs the base update first, then lays out the children again on every call, so children
	/// follow any change in size or child count without an explicit event.
	/// </summary>
	public void Update() {
		_base.Update();
		update_presentation();
	}
	public void onAwake(MonoBehaviour behaviour) {
		// The base is woken first so that its item and text exist before callbacks are subscribed
		// and children are parented under its transform.
		_base.onAwake(behaviour);
		_base.onGfxStateCallback += onGfxState;
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;

		// set background
		_base.text.text = string.Empty;
		// The background uses the skin's eve background texture tinted to an opaque dark grey;
		// update_presentation later sets this texture's size from the row height.
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.color = new Color32(28,28,28,255);
		text.Update ();

		// declare z value for the child components
		Vector3 zVal = Vector3.zero;
		// Child depth is the base zHeight offset by -0.001; it is stored in _zHeight at the end of
		// onAwake and feeds the zHeight property.
		zVal.z = _base.zHeight + -0.001f;

		// add child components: sources list
		_sourcesList = syvelin.Unity.Gui.System.CreateList ();
		_sourcesList.item.name = "_upList";
		_sourcesList.item.transform.parent = _base.item.transform;
		_sourcesList.item.mesh.texture = null;
		_sourcesList.item.mesh.color = Color.black;
		// The list runs horizontally with its scroll bar active, because update_presentation caps
		// each button at a fifth of the width and a sixth or later source would extend past the
		// visible area.
		_sourcesList.horizontal = true;
		_sourcesList.outline = false;
		_sourcesList.scrollBar.item.isActive = true;

		// add child components: remote control
		_remoteController = msTest.create_remoteNavigator();
		_remoteController.item.transform.parent = _base.item.transform;
		_remoteController.item.name = "_remoteController";

		// These lambdas read selectedButton when they fire, not when they are subscribed, so every
		// command reports whichever source is selected at that moment.
		_remoteController.onCommandCallback += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, msNavigatorCommand command) {
			if (_onNavigatorEvent != null) {
				_onNavigatorEvent( this, selectedButton, command );
			}
		};
		_remoteController.onCommandDownCallback += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, msNavigatorCommand command) {
			if (_onNavigatorDownEvent != null) {
				_onNavigatorDownEvent( this, selectedButton, command );
			}
		};
		_remoteController.onCommandUpCallback += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, msNavigatorCommand command) {
			if (_onNavigatorUpEvent != null) {
				_onNavigatorUpEvent( this, selectedButton, command );
			}
		};
		// the joystick dragged to an edge presses that arrow until it is released
		msNavigatorCommand arrow = msNavigatorCommand.unknow;
		// When a drag reaches an edge, only the down event is raised here and the command is
		// remembered; the matching up and full command events wait for onEndDrag.
		_remoteController.onCoroutineStart += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, msNavigatorCommand command) {
			arrow = command;
			if (_onNavigatorDownEvent != null) {
				_onNavigatorDownEvent( this, selectedButton, command );
			}
		};
		// On release, a remembered arrow raises the up event first and the full command event
		// second. arrow is then reset, so a drag that never reached an edge raises nothing when it
		// ends.
		_remoteController.onEndDrag += delegate(syvelinIGui3dEveRemoteNavigatorProController sender) {
			if (arrow != msNavigatorCommand.unknow) {
				if (_onNavigatorUpEvent != null) {
					_onNavigatorUpEvent( this, selectedButton, arrow );
				}
				if (_onNavigatorEvent != null) {
					_onNavigatorEvent( this, selectedButton, arrow );
				}
			}
			arrow = msNavigatorCommand.unknow;
		};
		// Assigned last, after all children exist; zHeight reads it from then on.
		_zHeight = zVal.z;

	}
	/// <summary>
	/// Only the base is told to destroy itself; the list, navigator, pads and toggles are parented
	/// under its transform.
	/// </summary>
	public void onDestroy() {
		_base.onDestroy();
	}

	/// <summary>
	/// Any screen change triggers a full layout pass, the same one that Update runs.
	/// </summary>
	private void onScreenChanged(float w, float h) {
		update_presentation();
	}
	private void onLayerChanged(GameObject oObj, int previousLayer) {
		// The chained assignment runs from right to left: the base, the navigator and the list all
		// receive oObj.layer. The pads and toggles created later get the base layer through
		// update_presentation.
		_sourcesList.item.layer 
			= _remoteController.item.layer
			= _base.item.layer
			= oObj.layer;

		// The pads and toggles exist only after Init or switchSource has built them, so each is
		// checked for null.
		if (_numericPadLeft != null) {
			_numericPadLeft.item.layer = oObj.layer;
		}
		if(keyPadLeftButton != null){
			keyPadLeftButton.item.layer = oObj.layer;
		}
		if (keyPadRightButton != null) {
			keyPadRightButton.item.layer = oObj.layer;
		}
	}
	/// <summary>
	/// Size changes trigger a layout pass so that the rows and pads are recomputed from the new
	/// size.
	/// </summary>
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}
	private void onTransparencyChanged(float transparency) {
		// Same right-to-left chain as the layer handler, applied to transparency; optional
		// children are checked for null first.
		_sourcesList.item.transparency 
			= _remoteController.item.transparency
			= _base.item.transparency
			=transparency;

		if (_numericPadLeft != null) {
			_numericPadLeft.item.transparency = transparency;
		}
		if(keyPadLeftButton != null){
			keyPadLeftButton.item.transparency = transparency;
		}
		if (keyPadRightButton != null) {
			keyPadRightButton.item.transparency = transparency;
		}
	}

	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
	}

	// updates the presentation of the component
	private void update_presentation() {
		// update image size
		_base.item.mesh.textureSize = new Vector2(1, item.size.y / msUtility.CalculateHeightRow());
		// update text
		_base.text.containerSize = _base.item.size;
		_base.text.Update ();

		// show source list		
		_sourcesList.item.size = new Vector3 (_base.item.size.x, msUtility.CalculateHeightRow());
		_sourcesList.item.transform.localPosition = new Vector3 ((_base.item.size.x - _sourcesList.item.size.x) / 2, 0,_base.item.transform.localPosition.z - 0.001f);

		//
		// show the buttons on left and right
		//
		if(keyPadLeftButton != null){
			// Each toggle is a square one row high and sits on the bottom row at y = -(height -
			// row). For example, a 10x6 panel with 1-unit rows puts the left toggle at (0, -5) and
			// the right toggle at (10 - 1, -5) = (9, -5).
			keyPadLeftButton.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
			keyPadLeftButton.item.transform.localPosition = new Vector3 (0, -(_base.item.size.y - msUtility.CalculateHeightRow()), _base.item.transform.localPosition.z - 0.001f);
			// Layer and transparency are copied again on every pass, so toggles created after a
			// layer or transparency change still match the base.
			keyPadLeftButton.item.layer = _base.item.layer;
			keyPadLeftButton.item.transparency = _base.item.transparency;
		}
		if (keyPadRightButton != null) {
			keyPadRightButton.item.size = new Vector3(msUtility.CalculateHeightRow(), msUtility.CalculateHeightRow());
			keyPadRightButton.item.transform.localPosition = new Vector3 (_base.item.size.x - keyPadRightButton.item.size.x, -(_base.item.size.y - msUtility.CalculateHeightRow()), _base.item.transform.localPosition.z - 0.001f);
			keyPadRightButton.item.layer = _base.item.layer;
			keyPadRightButton.item.transparency = _base.item.transparency;
		}
		// show remote control
		if(keyPadLeftButton != null || keyPadRightButton != null){
			_remoteController.item.size = new Vector3 (_base.item.size.x, _base.item.size.y - _sourcesList.item.size.y  - msUtility.CalculateHeightRow());
			_remoteController.item.transform.localPosition = new Vector3 ((_base.item.size.x - _remoteController.item.size.x) / 2, _sourcesList.item.transform.localPosition.y - _sourcesList.item.size.y, _base.item.transform.localPosition.z - 0.001f);
		} else {
			_remoteController.item.size = new Vector3 (_base.item.size.x, _base.item.size.y - _sourcesList.item.size.y);
			_remoteController.item.transform.localPosition = new Vector3 ((_base.item.size.x - _remoteController.item.size.x) / 2, _sourcesList.item.transform.localPosition.y -  _sourcesList.item.size.y, _base.item.transform.localPosition.z - 0.001f);
		}



		// Sets each source button's minimum width. With more than five buttons each gets width/5,
		// so a 10-wide list gives 2 each. With n buttons (n ≤ 5) each gets width/n, so 3 buttons
		// give about 3.33. With no children the loop body never runs, so Count is never used as a
		// zero divisor.
		foreach (var btn in _sourcesList.children) {
			if (_sourcesList.children.Count > 5) {
				((btn as syvelinIGui3dEveRemoteControlButtonProController).minWidth) = _sourcesList.item.size.x / 5;
			} else {
				((btn as syvelinIGui3dEveRemoteControlButtonProController).minWidth) = _sourcesList.item.size.x / _sourcesList.children.Count;
			}
			btn.Update ();
		}
		// The list is reordered and updated after the widths change, so the buttons line up with
		// their new minimum widths.
		_sourcesList.Reorder (true);
		_sourcesList.Update ();

		// An open pad takes the navigator's rectangle, so it covers the same area whether or not
		// the navigator is active.
		if (_numericPadLeft != null) {
			_numericPadLeft.item.size = _remoteController.item.size;
			_numericPadLeft.item.transform.localPosition = _remoteController.item.transform.localPosition;
			_numericPadLeft.item.layer = _base.item.layer;
			_numericPadLeft.item.transparency = _base.item.transparency;
		}
		if (_numericPadRight != null) {
			_numericPadRight.item.size = _remoteController.item.size;
			_numericPadRight.item.transform.localPosition = _remoteController.item.transform.localPosition;
			_numericPadRight.item.layer = _base.item.layer;
			_numericPadRight.item.transparency = _base.item.transparency;
		}
	}

	// creates the declared component
	// icon - the icon of the component, iconColor - the color of the icon
	private syvelinIGui3dEveRemoteControlButtonProController createListComponent(Texture2D icon, Color32 iconColor, Vector3 iconSize, Vector3 iconOffset, string name, int id, string text, Texture2D icon2, Color32 iconColor2, Vector3 iconSize2, Vector3 iconOffset2) {
		// Builds one source button. It is named and given an ID, its text is centred at 0.3 of the
		// row height, and its background uses colour B, the unselected colour. The normal icon
		// goes to the icon control and the selected icon goes to the second-icon fields. The
		// button is not parented here; Init adds it to the list.
		syvelinIGui3dEveRemoteControlButtonProController result = msTest.create_remoteControlButton ();
		result.item.name = name;
		result.ID = id;
		result.text.text = text;
		result.text.anchor = TextAnchor.MiddleCenter;
		// The font scales with the row height: with a 1-unit row the text is 0.3 units tall.
		result.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
		result.text.Update ();
		result.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		result.icon.image = icon;
		result.icon.imageColor = iconColor;
		result.icon.letterBox = false;
		result.icon.imageTextureOffset = iconOffset;
		result.icon.imageTextureSize = iconSize;
		result.icon2 = icon2;
		result.iconColor2 = iconColor2;
		result.iconTextureOffset2 = iconOffset2;
		result.iconTextureSize2 = iconSize2;
		result.icon.Update ();
		return result;
	}

	public void setCommandTime(float value, msNavigatorCommand command){
		// Does nothing before onAwake has created the navigator.
		if (_remoteController != null) {
			_remoteController.setCommandTime (value, command);
		}
	}

	public float getCommandTime(msNavigatorCommand command){
		if (_remoteController != null) {
			return _remoteController.getCommandTime (command);
		}
		// Without a navigator, -2 is returned in place of the navigator's time for that command.
		return -2;
	}

	public void setAxis(msGesture gesture, bool value){
		// Has no null check, so it requires onAwake to have created the navigator.
		_remoteController.setAxis (gesture, value);
	}

	/// <summary>
	/// Init the specified remote.
	/// </summary>
	/// <param name="remote">Remote.</param>
	public void Init(RemoteControllerModel remote){
			// Becomes true only when device 0 has no Navigator; the block at the end of the first
			// iteration then builds device 0's left key pad at once, instead of waiting for the
			// toggle.
			bool showNavigator = false;
			int count = 0;
			// Each device gets a list button whose name, ID and list position are all its index
			// count. Only the first device (count 0) also sets up the navigator and the toggles.
			// The method ends with a layout pass.
			remoteData = remote;
			// setting the buttons
			foreach (MultimediaDeviceModel device in remote.multimediaDevices) {
				syvelinIGui3dEveRemoteControlButtonProController button = createListComponent(device.Icon.Icon, device.Icon.IconTextureColor, device.Icon.IconTextureSize, device.Icon.IconTextureOffset, count.ToString(), count, device.Title, device.Icon.IconSelected, device.Icon.IconSelectedTextureColor, device.Icon.IconSelectedTextureSize, device.Icon.IconSelectedTextureOffset);
				button.ID = count;
				// The first button gets colour A, the selected colour, which matches
				// selectedButton starting at 0.
				if (count == 0) {
					button.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
				}
				_sourcesList.AddItem (button, null);
				// A click on a different source stores its ID and switches to that device in the
				// model passed here; a click on the source that is already selected does nothing.
				button.onClickedCallback += delegate(syvelinIGui3dEveRemoteControlButtonProController sender) {
					if (sender.ID != selectedButton) {
						selectedButton = sender.ID;
						switchSource (remote.multimediaDevices [sender.ID]);
					}
				};
			// set navigator
			if (count == 0) {
					if (device.Navigator != null) {
						// For each arrow, a present entry sets its repeat time and enables that
						// gesture axis, and a missing entry disables the axis. For example, a
						// navigator with only Up and Down leaves left and right drags off.
						if (device.Navigator.Up != null) {
							_remoteController.setCommandTime (device.Navigator.Up.repeattime, msNavigatorCommand.up);
							setAxis (msGesture.up, true);
						} else {
							setAxis (msGesture.up, false);
						}
						if (device.Navigator.Down != null) {
							_remoteController.setCommandTime (device.Navigator.Down.repeattime, msNavigatorCommand.down);
							setAxis (msGesture.down, true);
						} else {
							setAxis (msGesture.down, false);
						}
						if (device.Navigator.Left != null) {
							_remoteController.setCommandTime (device.Navigator.Left.repeattime, msNavigatorCommand.left);
							setAxis (msGesture.left, true);
						} else {
							setAxis (msGesture.left, false);
						}
						if (device.Navigator.Right != null) {
							_remoteController.setCommandTime (device.Navigator.Right.repeattime, msNavigatorCommand.rigth);
							setAxis (msGesture.right, true);
						} else {
							setAxis (msGesture.right, false);
						}
						// Ok only receives a repeat time; it has no gesture axis to enable.
						if (device.Navigator.Ok != null) {
							_remoteController.setCommandTime (device.Navigator.Ok.repeattime, msNavigatorCommand.click);
						}

						// F1 to F4 map to function0 to function3. Each one passes its normal and
						// selected icon data plus its switch flag and current switch value, then
						// its repeat time.
						if(device.Navigator.F1 != null){
							_remoteController.setFunctionButton(device.Navigator.F1.Icon,  device.Navigator.F1.IconTextureColor, device.Navigator.F1.IconTextureOffset, device.Navigator.F1.IconTextureSize,device.Navigator.F1.IconSelected,  device.Navigator.F1.IconSelectedTextureColor, device.Navigator.F1.IconSelectedTextureOffset, device.Navigator.F1.IconSelectedTextureSize, msNavigatorCommand.function0, device.Navigator.F1.isSwitch, device.Navigator.F1.switchValue);
							_remoteController.setCommandTime (device.Navigator.F1.repeattime, msNavigatorCommand.function0);
						}

						if(device.Navigator.F2 != null){
							_remoteController.setFunctionButton(device.Navigator.F2.Icon,  device.Navigator.F2.IconTextureColor, device.Navigator.F2.IconTextureOffset, device.Navigator.F2.IconTextureSize,device.Navigator.F2.IconSelected,  device.Navigator.F2.IconSelectedTextureColor, device.Navigator.F2.IconSelectedTextureOffset, device.Navigator.F2.IconSelectedTextureSize, msNavigatorCommand.function1, device.Navigator.F2.isSwitch, device.Navigator.F2.switchValue);
							_remoteController.setCommandTime (device.Navigator.F2.repeattime, msNavigatorCommand.function1);
						}
						if(device.Navigator.F3 != null){
							_remoteController.setFunctionButton(device.Navigator.F3.Icon,  device.Navigator.F3.IconTextureColor, device.Navigator.F3.IconTextureOffset, device.Navigator.F3.IconTextureSize,device.Navigator.F3.IconSelected,  device.Navigator.F3.IconSelectedTextureColor, device.Navigator.F3.IconSelectedTextureOffset, device.Navigator.F3.IconSelectedTextureSize, msNavigatorCommand.function2, device.Navigator.F3.isSwitch, device.Navigator.F3.switchValue);
							_remoteController.setCommandTime (device.Navigator.F3.repeattime, msNavigatorCommand.function2);
						}
						if(device.Navigator.F4 != null){
							_remoteController.setFunctionButton(device.Navigator.F4.Icon,  device.Navigator.F4.IconTextureColor, device.Navigator.F4.IconTextureOffset, device.Navigator.F4.IconTextureSize,device.Navigator.F4.IconSelected,  device.Navigator.F4.IconSelectedTextureColor, device.Navigator.F4.IconSelectedTextureOffset, device.Navigator.F4.IconSelectedTextureSize, msNavigatorCommand.function3, device.Navigator.F4.isSwitch, device.Navigator.F4.switchValue);
							_remoteController.setCommandTime (device.Navigator.F4.repeattime, msNavigatorCommand.function3);
						}
					} else {
						showNavigator = true;
					}
					// setup numerical
					if (device.KeyPad != null && device.KeyPad.Keys.Count > 0) {
						// create left button
						keyPadLeftButton = createKeyPadButton ("keyPadLeft", device.KeyPad.Icon.Icon, device.KeyPad.Icon.IconTextureSize, device.KeyPad.Icon.IconTextureOffset, device.KeyPad.Icon.IconTextureColor);
						keyPadLeftButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController senders) {
							if (remote.multimediaDevices [0].KeyPad.Keys.Count > 0) {
								List<Texture2D> icons = new List<Texture2D> ();
								List<Vector3> iconsSize = new List<Vector3>();
								List<Vector3> iconsOffset = new List<Vector3> ();
								List<Color32> iconsColors = new List<Color32> ();
								List<Texture2D> iconsSelected = new List<Texture2D> ();
								List<Vector3> iconsSelectedOffset = new List<Vector3> ();
								List<Vector3> iconsSelectedSize = new List<Vector3>();
								List<Color32> iconsSelectedColors = new List<Color32> ();
								List<bool> buttonsVisibility = new List<bool>();
								List<bool> buttonsValue = new List<bool>();

								// Flattens the keys into parallel arrays in key order, so array
								// index i is the key index later reported by the key-pad
								// callbacks.
								foreach (IconModel keys in remote.multimediaDevices [0].KeyPad.Keys) {
									icons.Add (keys.Icon);
									iconsSize.Add (keys.IconTextureSize);
									iconsOffset.Add (keys.IconTextureOffset);
									iconsColors.Add (keys.IconTextureColor);
									iconsSelected.Add (keys.IconSelected);
									iconsSelectedSize.Add (keys.IconSelectedTextureSize);
									iconsSelectedOffset.Add (keys.IconSelectedTextureOffset);
									iconsSelectedColors.Add (keys.IconSelectedTextureColor);
									buttonsVisibility.Add (keys.isSwitch);
									buttonsValue.Add (keys.switchValue);
								}
								// Passes true when the device has a Navigator, so a second click
								// can close the pad and bring the navigator back; with false,
								// every click builds the pad again.
								if (remote.multimediaDevices [0].Navigator != null) {
									createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), true, buttonsVisibility.ToArray(), buttonsValue.ToArray());
								} else {
									createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), false, buttonsVisibility.ToArray(), buttonsValue.ToArray());
								}
							}
						};
					}
					// When device 0 has no Navigator, its left key pad is built straight away, so
					// the middle area is not left empty.
					if (showNavigator && remote.multimediaDevices [0].KeyPad != null && remote.multimediaDevices [0].KeyPad.Keys.Count > 0) {
						List<Texture2D> icons = new List<Texture2D> ();
						List<Vector3> iconsSize = new List<Vector3>();
						List<Vector3> iconsOffset = new List<Vector3> ();
						List<Color32> iconsColors = new List<Color32> ();
						List<Texture2D> iconsSelected = new List<Texture2D> ();
						List<Vector3> iconsSelectedOffset = new List<Vector3> ();
						List<Vector3> iconsSelectedSize = new List<Vector3>();
						List<Color32> iconsSelectedColors = new List<Color32> ();
						List<bool> buttonsVisibility = new List<bool>();
						List<bool> buttonsValue = new List<bool>();
						foreach (IconModel keys in remote.multimediaDevices [0].KeyPad.Keys) {
							icons.Add (keys.Icon);
							iconsSize.Add (keys.IconTextureSize);
							iconsOffset.Add (keys.IconTextureOffset);
							iconsColors.Add (keys.IconTextureColor);
							iconsSelected.Add (keys.IconSelected);
							iconsSelectedSize.Add (keys.IconSelectedTextureSize);
							iconsSelectedOffset.Add (keys.IconSelectedTextureOffset);
							iconsSelectedColors.Add (keys.IconSelectedTextureColor);
							buttonsVisibility.Add (keys.isSwitch);
							buttonsValue.Add (keys.switchValue);
						}
						if (remote.multimediaDevices [0].Navigator != null) {
							createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), true, buttonsVisibility.ToArray(), buttonsValue.ToArray());
						} else {
							createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), false, buttonsVisibility.ToArray(), buttonsValue.ToArray());
						}
					}
					// More decides the right toggle. A KeyPadModel gets a toggle that opens the
					// right pad, a ListViewModel gets a toggle whose click does nothing, and any
					// other type gets no right toggle. The toggle's game object is named after the
					// icon's text.
					if (device.More != null) {
						if (device.More is KeyPadModel) {
							KeyPadModel keyPad = device.More as KeyPadModel;
							// create right button
							keyPadRightButton = createKeyPadButton (keyPad.Icon.text, keyPad.Icon.Icon, keyPad.Icon.IconTextureSize, keyPad.Icon.IconTextureOffset, keyPad.Icon.IconTextureColor);
							//setting right
							keyPadRightButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController senders) {
								// device.More is cast again when the click happens; the click does
								// nothing if it is no longer a KeyPadModel or has no keys.
								KeyPadModel keyP = device.More as KeyPadModel;
								if (keyP != null && keyP.Keys.Count > 0) {
									List<Texture2D> icons = new List<Texture2D> ();
									List<Vector3> iconsSize = new List<Vector3>();
									List<Vector3> iconsOffset = new List<Vector3> ();
									List<Color32> iconsColors = new List<Color32> ();
									List<Texture2D> iconsSelected = new List<Texture2D> ();
									List<Vector3> iconsSelectedOffset = new List<Vector3> ();
									List<Vector3> iconsSelectedSize = new List<Vector3>();
									List<Color32> iconsSelectedColors = new List<Color32> ();
									List<bool> buttonsVisibility = new List<bool>();
									List<bool> buttonsValue = new List<bool>();

									foreach (IconModel keys in keyP.Keys) {
										icons.Add (keys.Icon);
										iconsSize.Add (keys.IconTextureSize);
										iconsOffset.Add (keys.IconTextureOffset);
										iconsColors.Add (keys.IconTextureColor);
										iconsSelected.Add (keys.IconSelected);
										iconsSelectedSize.Add (keys.IconSelectedTextureSize);
										iconsSelectedOffset.Add (keys.IconSelectedTextureOffset);
										iconsSelectedColors.Add (keys.IconSelectedTextureColor);
										buttonsVisibility.Add (keys.isSwitch);
										buttonsValue.Add (keys.switchValue);
									}
									if (device.Navigator != null) {
										createNumericPadRight (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), true, buttonsVisibility.ToArray(), buttonsValue.ToArray());
									} else {
										createNumericPadRight (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), false, buttonsVisibility.ToArray(), buttonsValue.ToArray());
									}
								}
							};
						} else if (device.More is ListViewModel) {
							ListViewModel listV = (device.More as ListViewModel);
							keyPadRightButton = createKeyPadButton (listV.Icon.text, listV.Icon.Icon, listV.Icon.IconTextureSize, listV.Icon.IconTextureOffset, listV.Icon.IconTextureColor);
							keyPadRightButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController senders) {
							};
						}
					}
				}
				// count advances after each device, so IDs and names are 0, 1, 2… in device order.
				count++;
			}
			// One layout pass places the list buttons, the toggles and any pad built above.
			update_presentation ();
		}
	/// <summary>
	/// Selects the source as a click on its button does.
	/// </summary>
	/// <param name="source">Source.</param>
	public void SetValue(int source){
		// Does the same as clicking source button `source`: the index must be valid for
		// multimediaDevices and for the list's children, and passing the current index does
		// nothing.
		if (source != selectedButton) {
			selectedButton = source;
			switchSource (remoteData.multimediaDevices [source]);
		}
	}

	/// <summary>
	/// The method that is executed after one device chose.
	/// </summary>
	/// <param name="device">Device.</param>
	public void switchSource(MultimediaDeviceModel device){
			// remove highlights from all buttons, highlight current button
			foreach (syvelinIGui3dEveRemoteControlButtonProController btn in _sourcesList.children) {
				// Relies on the caller having already set selectedButton to this device's index.
				// Every button is reset to colour B and the selected one is set to colour A.
				btn.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			}
			_sourcesList.children [selectedButton].item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

			// Becomes true when the new device has no Navigator; the left key pad is then built at
			// once further down.
			bool showNavigator = false;

			// destroy current navigator and number pads
			if (_numericPadLeft != null) {
				// Both pads are removed on every switch. The fields are set to null at once, even
				// though Unity finishes destroying the objects at the end of the frame. Because an
				// open pad had hidden the navigator, the navigator is made active again.
				UnityEngine.Object.Destroy (_numericPadLeft.item.gameObject);
				_numericPadLeft = null;
				if(_remoteController != null && !_remoteController.item.isActive){
					_remoteController.item.isActive = true;
				}
			}
			if (_numericPadRight != null) {
				UnityEngine.Object.Destroy (_numericPadRight.item.gameObject);
				_numericPadRight = null;

				if(_remoteController != null && !_remoteController.item.isActive){
					_remoteController.item.isActive = true;
				}
			}

			// The axis, repeat-time and function-button setup here matches the setup Init runs for
			// device 0, now applied to the chosen device.
			if (device.Navigator != null) {
				if (device.Navigator.Up != null) {
					_remoteController.setCommandTime (device.Navigator.Up.repeattime, msNavigatorCommand.up);
					setAxis (msGesture.up, true);
				} else {
					setAxis (msGesture.up, false);
				}
				if (device.Navigator.Down != null) {
					_remoteController.setCommandTime (device.Navigator.Down.repeattime, msNavigatorCommand.down);
					setAxis (msGesture.down, true);
				} else {
					setAxis (msGesture.down, false);
				}
				if (device.Navigator.Left != null) {
					_remoteController.setCommandTime (device.Navigator.Left.repeattime, msNavigatorCommand.left);
					setAxis (msGesture.left, true);
				} else {
					setAxis (msGesture.left, false);
				}
				if (device.Navigator.Right != null) {
					_remoteController.setCommandTime (device.Navigator.Right.repeattime, msNavigatorCommand.rigth);
					setAxis (msGesture.right, true);
				} else {
					setAxis (msGesture.right, false);
				}
				if (device.Navigator.Ok != null) {
					_remoteController.setCommandTime (device.Navigator.Ok.repeattime, msNavigatorCommand.click);
				}
				if (device.Navigator.F1 != null) {
				_remoteController.setFunctionButton (device.Navigator.F1.Icon, device.Navigator.F1.IconTextureColor, device.Navigator.F1.IconTextureOffset, device.Navigator.F1.IconTextureSize, device.Navigator.F1.IconSelected, device.Navigator.F1.IconSelectedTextureColor, device.Navigator.F1.IconSelectedTextureOffset, device.Navigator.F1.IconSelectedTextureSize, msNavigatorCommand.function0, device.Navigator.F1.isSwitch, device.Navigator.F1.switchValue);
					_remoteController.setCommandTime (device.Navigator.F1.repeattime, msNavigatorCommand.function0);
				}
				if (device.Navigator.F2 != null) {
					_remoteController.setFunctionButton (device.Navigator.F2.Icon, device.Navigator.F2.IconTextureColor, device.Navigator.F2.IconTextureOffset, device.Navigator.F2.IconTextureSize, device.Navigator.F2.IconSelected, device.Navigator.F2.IconSelectedTextureColor, device.Navigator.F2.IconSelectedTextureOffset, device.Navigator.F2.IconSelectedTextureSize, msNavigatorCommand.function1, device.Navigator.F2.isSwitch, device.Navigator.F2.switchValue);
					_remoteController.setCommandTime (device.Navigator.F2.repeattime, msNavigatorCommand.function1);
				}
				if (device.Navigator.F3 != null) {
					_remoteController.setFunctionButton (device.Navigator.F3.Icon, device.Navigator.F3.IconTextureColor, device.Navigator.F3.IconTextureOffset, device.Navigator.F3.IconTextureSize, device.Navigator.F3.IconSelected, device.Navigator.F3.IconSelectedTextureColor, device.Navigator.F3.IconSelectedTextureOffset, device.Navigator.F3.IconSelectedTextureSize, msNavigatorCommand.function2, device.Navigator.F3.isSwitch, device.Navigator.F3.switchValue);
					_remoteController.setCommandTime (device.Navigator.F3.repeattime, msNavigatorCommand.function2);
				}
				if (device.Navigator.F4 != null) {
					_remoteController.setFunctionButton (device.Navigator.F4.Icon, device.Navigator.F4.IconTextureColor, device.Navigator.F4.IconTextureOffset, device.Navigator.F4.IconTextureSize, device.Navigator.F4.IconSelected, device.Navigator.F4.IconSelectedTextureColor, device.Navigator.F4.IconSelectedTextureOffset, device.Navigator.F4.IconSelectedTextureSize, msNavigatorCommand.function3, device.Navigator.F4.isSwitch, device.Navigator.F4.switchValue);
					_remoteController.setCommandTime (device.Navigator.F4.repeattime, msNavigatorCommand.function3);
				}
		} else {
				// No Navigator on this device means its left key pad is built immediately below.
				showNavigator = true;
		}


			// confgure left button
			if (keyPadLeftButton != null) {
				// The old left toggle is destroyed before a new one is made, so the click handler
				// that remains is bound to this device, not an earlier one.
				UnityEngine.Object.Destroy (keyPadLeftButton.item.gameObject);
				keyPadLeftButton = null;
			}
			if (device.KeyPad != null && device.KeyPad.Keys.Count > 0) {
				// create left button
				keyPadLeftButton = createKeyPadButton ("keyPadLeft", device.KeyPad.Icon.Icon, device.KeyPad.Icon.IconTextureSize, device.KeyPad.Icon.IconTextureOffset, device.KeyPad.Icon.IconTextureColor);
				// The handler captures this method's device parameter, so each click builds the
				// pad from this device's current keys and switch values.
				keyPadLeftButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController sender) {
					if (device.KeyPad.Keys.Count > 0) {
						List<Texture2D> icons = new List<Texture2D> ();
						List<Vector3> iconsSize = new List<Vector3>();
						List<Vector3> iconsOffset = new List<Vector3> ();
						List<Color32> iconsColors = new List<Color32> ();
						List<Texture2D> iconsSelected = new List<Texture2D> ();
						List<Vector3> iconsSelectedOffset = new List<Vector3> ();
						List<Vector3> iconsSelectedSize = new List<Vector3>();
						List<Color32> iconsSelectedColors = new List<Color32> ();
						List<bool> buttonsVisibility = new List<bool>();
						List<bool> buttonsValue = new List<bool>();

						foreach (IconModel keys in device.KeyPad.Keys) {
							icons.Add (keys.Icon);
							iconsSize.Add (keys.IconTextureSize);
							iconsOffset.Add (keys.IconTextureOffset);
							iconsColors.Add (keys.IconTextureColor);
							iconsSelected.Add (keys.IconSelected);
							iconsSelectedSize.Add (keys.IconSelectedTextureSize);
							iconsSelectedOffset.Add (keys.IconSelectedTextureOffset);
							iconsSelectedColors.Add (keys.IconSelectedTextureColor);
							buttonsVisibility.Add (keys.isSwitch);
							buttonsValue.Add (keys.switchValue);
						}


						if (device.Navigator != null) {
							createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), true, buttonsVisibility.ToArray(), buttonsValue.ToArray());
						} else {
							createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), false, buttonsVisibility.ToArray(), buttonsValue.ToArray());
						}
					}
				};
				// Only reached when the device has no Navigator. The pad is built with
				// showNavigator false, which always takes the build branch, and then updated at
				// once.
				if (showNavigator && device.KeyPad.Keys.Count > 0) {
					List<Texture2D> icons = new List<Texture2D> ();
					List<Vector3> iconsSize = new List<Vector3>();
					List<Vector3> iconsOffset = new List<Vector3> ();
					List<Color32> iconsColors = new List<Color32> ();
					List<Texture2D> iconsSelected = new List<Texture2D> ();
					List<Vector3> iconsSelectedOffset = new List<Vector3> ();
					List<Vector3> iconsSelectedSize = new List<Vector3>();
					List<Color32> iconsSelectedColors = new List<Color32> ();
					List<bool> buttonsVisibility = new List<bool>();
					List<bool> buttonsValue = new List<bool>();
					foreach (IconModel keys in device.KeyPad.Keys) {
						icons.Add (keys.Icon);
						iconsSize.Add (keys.IconTextureSize);
						iconsOffset.Add (keys.IconTextureOffset);
						iconsColors.Add (keys.IconTextureColor);
						iconsSelected.Add (keys.IconSelected);
						iconsSelectedSize.Add (keys.IconSelectedTextureSize);
						iconsSelectedOffset.Add (keys.IconSelectedTextureOffset);
						iconsSelectedColors.Add (keys.IconSelectedTextureColor);
						buttonsVisibility.Add (keys.isSwitch);
						buttonsValue.Add (keys.switchValue);
					}
					if (device.Navigator != null) {
						createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), true, buttonsVisibility.ToArray(), buttonsValue.ToArray());
						_numericPadLeft.Update();
					} else {
						createNumericPadLeft (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), false, buttonsVisibility.ToArray(), buttonsValue.ToArray());
						_numericPadLeft.Update();
					}
				}
			}
			//
			// configure right button
			if (keyPadRightButton != null) {
				// The right toggle is replaced the same way, using the rules on More that Init
				// applies.
				UnityEngine.Object.Destroy (keyPadRightButton.item.gameObject);
				keyPadRightButton = null;
			}
			if (device.More != null) {
				if (device.More is KeyPadModel) {
					KeyPadModel keyPad = device.More as KeyPadModel;
					// create right button
					keyPadRightButton = createKeyPadButton (keyPad.Icon.text, keyPad.Icon.Icon, keyPad.Icon.IconTextureSize, keyPad.Icon.IconTextureOffset, keyPad.Icon.IconTextureColor);
					//setting right
					keyPadRightButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController senders) {
						KeyPadModel keyP = device.More as KeyPadModel;
						if (keyP != null && keyP.Keys.Count > 0) {
							List<Texture2D> icons = new List<Texture2D> ();
							List<Vector3> iconsSize = new List<Vector3>();
							List<Vector3> iconsOffset = new List<Vector3> ();
							List<Color32> iconsColors = new List<Color32> ();
							List<Texture2D> iconsSelected = new List<Texture2D> ();
							List<Vector3> iconsSelectedOffset = new List<Vector3> ();
							List<Vector3> iconsSelectedSize = new List<Vector3>();
							List<Color32> iconsSelectedColors = new List<Color32> ();
							List<bool> buttonsVisibility = new List<bool>();
							List<bool> buttonsValue = new List<bool>();

							foreach (IconModel keys in keyP.Keys) {
								icons.Add (keys.Icon);
								iconsSize.Add (keys.IconTextureSize);
								iconsOffset.Add (keys.IconTextureOffset);
								iconsColors.Add (keys.IconTextureColor);
								iconsSelected.Add (keys.IconSelected);
								iconsSelectedSize.Add (keys.IconSelectedTextureSize);
								iconsSelectedOffset.Add (keys.IconSelectedTextureOffset);
								iconsSelectedColors.Add (keys.IconSelectedTextureColor);
								buttonsVisibility.Add (keys.isSwitch);
								buttonsValue.Add (keys.switchValue);
							}
							if (device.Navigator != null) {
								createNumericPadRight (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), true, buttonsVisibility.ToArray(), buttonsValue.ToArray());
							} else {
								createNumericPadRight (icons.ToArray (), iconsOffset.ToArray (), iconsSize.ToArray (), iconsColors.ToArray (), iconsSelected.ToArray (), iconsSelectedOffset.ToArray (), iconsSelectedSize.ToArray (), iconsSelectedColors.ToArray (), false, buttonsVisibility.ToArray(), buttonsValue.ToArray());
							}
						}
					};
				} else if (device.More is ListViewModel) {
					ListViewModel listV = (device.More as ListViewModel);
					keyPadRightButton = createKeyPadButton (listV.Icon.text, listV.Icon.Icon, listV.Icon.IconTextureSize, listV.Icon.IconTextureOffset, listV.Icon.IconTextureColor);
					keyPadRightButton.onClickedCallback += delegate(syvelinIGui3dEveImageProController senders) {
					};
				}
			}
			// The layout pass sizes and places the new toggles and any pad, and sets the navigator
			// height depending on whether a toggle exists.
			update_presentation ();
		}

		/// <summary>
		/// Creates the key pad button.
		/// </summary>
		/// <returns>The key pad button.</returns>
		/// <param name="name">Name.</param>
		/// <param name="icon">Icon.</param>
		private syvelinIGui3dEveImageProController createKeyPadButton(string name, Texture2D icon, Vector3 iconSize, Vector3 iconOffest, Color32 iconColor){
			// Makes a toggle as an image control parented to the base, with no background texture
			// and a fully transparent colour, so only the icon shows. Its size and position are
			// set later by update_presentation.
			syvelinIGui3dEveImageProController result = msTest.create_image ();
			result.letterBox = false;
			result.image = icon;
			result.imageTextureSize = iconSize;
			result.imageTextureOffset = iconOffest;
			result.imageColor = iconColor;
			result.item.transform.parent = _base.item.transform;
			result.item.name = name;
			result.text.text = string.Empty;
			result.text.anchor = TextAnchor.MiddleCenter;
			result.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
			result.text.Update ();
			result.item.mesh.texture = null;
			result.item.mesh.color = new Color32 (0, 0, 0, 0);
			return result;
		}

		/// <summary>
		/// Creates the key pad.
		/// </summary>
		/// <param name="icons">Icons.</param>
		/// <param name="iconsOffset">Icons offset.</param>
		/// <param name="iconsSize">Icons size.</param>
		/// <param name="iconsColor">Icons colors.</param>
		/// <param name="iconsSelected">Icons selected.</param>
		/// <param name="iconsSelectedOffset">Icons selected offset.</param>
		/// <param name="iconsSelectedSize">Icons selected size.</param>
		/// <param name="iconsSelectedColor">Icons selected colors.</param>
		private void createNumericPadLeft(Texture2D[] icons, Vector3[] iconsOffset, Vector3[] iconsSize, Color32[] iconsColor, Texture2D[] iconsSelected, Vector3[] iconsSelectedOffset, Vector3[] iconsSelectedSize, Color32[] iconsSelectedColor, bool showNavigator, bool[] isSwitch, bool[] switchValue){
                        
            // Works as a toggle. It builds the left pad when the navigator is active, when the
            // device has no navigator (showNavigator false), or when the right pad is open.
            // Otherwise the left pad is the one open, so it closes. For example, a first click
            // opens the pad, hides the navigator and shows the Navigator icon on the toggle; a
            // second click reaches the else branch and puts things back.
            if(_remoteController.item.isActive || !showNavigator || _numericPadRight != null){
                //
                // show keypad on the left
                //
                _remoteController.item.isActive = false;
                // While a pad is open, the left toggle shows the Navigator icon to offer a way
                // back. The right toggle returns to its own key-pad icon, in case it was showing
                // the Navigator icon from an open right pad.
                if (showNavigator) {
                    // set icons for hide/show left buttons
                    keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices [selectedButton].Navigator.Icon.Icon;
                    keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices [selectedButton].Navigator.Icon.IconTextureSize;
                    keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices [selectedButton].Navigator.Icon.IconTextureOffset;
                    keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices [selectedButton].Navigator.Icon.IconTextureColor;
                    keyPadLeftButton.imageItem.item.mesh.Update ();
                    // set icons for hide/show right buttons
                    if (keyPadRightButton != null && remoteData.multimediaDevices [selectedButton].More is KeyPadModel) {
                        keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices [selectedButton].More as KeyPadModel).Icon.Icon;
                        keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices [selectedButton].More as KeyPadModel).Icon.IconTextureSize;
                        keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices [selectedButton].More as KeyPadModel).Icon.IconTextureOffset;
                        keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices [selectedButton].More as KeyPadModel).Icon.IconTextureColor;
                        keyPadRightButton.imageItem.item.mesh.Update ();
                    }
                }
                
                // destroy previous keypad
                if (_numericPadLeft != null) {
                    UnityEngine.Object.Destroy (_numericPadLeft.item.gameObject);
                    _numericPadLeft = null;
                }
                if(_numericPadRight != null){
                    UnityEngine.Object.Destroy (_numericPadRight.item.gameObject);
				    _numericPadRight = null;
			    }
                
                _numericPadLeft = msTest.CreateButtonMatrixRemoteControl (_base.item.transform, _base.item.layer);
			    _numericPadLeft.item.name = "_numPad";
                // The new pad gets a 3 by 4 button matrix and copies the navigator's rectangle,
                // layer and transparency, with a transparent background.
                _numericPadLeft.CreateMatrix (3, 4);
			    _numericPadLeft.item.transform.parent = _base.item.transform;
                _numericPadLeft.item.size = _remoteController.item.size;
			    _numericPadLeft.item.transform.localPosition = _remoteController.item.transform.localPosition;
			    _numericPadLeft.item.mesh.color = new Color (0, 0, 0, 0);
			    _numericPadLeft.item.mesh.texture = null;
			    _numericPadLeft.item.layer = _base.item.layer;
			    _numericPadLeft.item.transparency = _base.item.transparency;
                
			    // setting button structure
			    foreach (syvelinIGui3dEveImageProController button in _numericPadLeft.buttons) {
				    button.item.mesh.texture = null;
				    button.item.mesh.color = new Color (0, 0, 0, 0);
			    }
                
			    // Stops at the smaller of the button count and the key count: extra keys get no
			    // button, and unused buttons stay blank.
			    for (int i = 0; i < _numericPadLeft.buttons.Count && i < icons.Length; i++) {
				    //
				    // Settings appearance
				    //
				    numericPadDctLeft.Add (_numericPadLeft.buttons [i], i);
				    _numericPadLeft.buttons [i].image = icons [i];
				    _numericPadLeft.buttons [i].imageTextureOffset = iconsOffset [i];
				    _numericPadLeft.buttons [i].imageTextureSize = iconsSize [i];
				    _numericPadLeft.buttons [i].imageColor = iconsColor [i];
				    _numericPadLeft.buttons [i].imageSelected = iconsSelected [i];
				    _numericPadLeft.buttons [i].imageSelectedTextureOffset = iconsSelectedOffset [i];
				    _numericPadLeft.buttons [i].imageSelectedTextureSize = iconsSelectedSize [i];
				    _numericPadLeft.buttons [i].imageSelectedColor = iconsSelectedColor [i];
				    _numericPadLeft.buttons [i].text.text = string.Empty;
				    _numericPadLeft.buttons [i].text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
				    _numericPadLeft.buttons [i].text.Update ();
				    _numericPadLeft.buttons [i].letterBox = false;
				    // The image scale is taken from the button mesh's current scale, so the icon
				    // uses the size that the matrix gave the button.
				    _numericPadLeft.buttons [i].imageScale = _numericPadLeft.buttons [i].item.mesh.scale;
				    _numericPadLeft.buttons [i].Update ();
				    // The switch flag and state come from the model, so a rebuilt pad shows any
				    // values that setValue stored while it was closed.
				    _numericPadLeft.buttons [i].isSwitch = isSwitch [i];
				    _numericPadLeft.buttons [i].SetSwitchState (switchValue [i]);
				    // Assigned with `=` rather than `+=`, so each button has exactly this one
				    // click handler.
				    _numericPadLeft.buttons [i].onClickedCallback = delegate(syvelinIGui3dEveImageProController sender) {
					    if (_onNumberCallback != null) {
						    int index = -1;
						    // Raises the event only if the button is found in the map; index
						    // starts at -1 and is overwritten by TryGetValue.
						    if (numericPadDctLeft.TryGetValue (sender, out index)) {
							    _onNumberCallback (this, selectedButton, index, KeyPadType.KeyPadLeft);
						    }
					    }
				    };
				    _numericPadLeft.buttons [i].onDownCallback = delegate(syvelinIGui3dEveImageProController sender) {
					    if (_onNumberDownCallback != null) {
						    int index = -1;
						    if (numericPadDctLeft.TryGetValue (sender, out index)) {
							    _onNumberDownCallback (this, selectedButton, index, KeyPadType.KeyPadLeft);
						    }
					    }
					    // Only buttons that have an image get the circle highlight while pressed,
					    // so blank slots give no visual feedback.
					    if (sender.image != null) {
						    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					    }
				    };
				    _numericPadLeft.buttons [i].onUpCallback = delegate(syvelinIGui3dEveImageProController sender) {
					    if (_onNumberUpCallback != null) {
						    int index = -1;
						    if (numericPadDctLeft.TryGetValue (sender, out index)) {
							    _onNumberUpCallback (this, selectedButton, index, KeyPadType.KeyPadLeft);
						    }
					    }
					    if (sender.image != null) {
						    sender.item.mesh.texture = null;
						    sender.item.mesh.color = new Color (0, 0, 0, 0);
					    }
				    };
			    }
			    _numericPadLeft.Update ();
		    } else {
                // Closing branch: any pad is destroyed, and the navigator comes back only when the
                // device has one.
                if (_numericPadLeft != null) {
                    UnityEngine.Object.Destroy (_numericPadLeft.item.gameObject);
                }
			    _numericPadLeft = null;
                if(_numericPadRight != null){
                    UnityEngine.Object.Destroy (_numericPadRight.item.gameObject);
				}
				_numericPadRight = null;
                if(showNavigator){
			       _remoteController.item.isActive = true;
                }
                // Puts back the key-pad icon on the left toggle. It reads KeyPad from the selected
                // device, so that device must have a KeyPad.
                keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.Icon;
                keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureSize;
                keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureOffset;
                keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureColor;
                keyPadLeftButton.imageItem.item.mesh.Update();
		    }
		}

		/// <summary>
		/// Map each pad button to its key index; the left and right maps are filled by their own
		/// builders and read by their own button delegates.
		/// </summary>
		private Dictionary<syvelinIGui3dEveImageProController, int> numericPadDctLeft = new Dictionary<syvelinIGui3dEveImageProController, int> ();
		private Dictionary<syvelinIGui3dEveImageProController, int> numericPadDctRight = new Dictionary<syvelinIGui3dEveImageProController, int> ();

		/// <summary>
		/// Creates the key pad right.
		/// </summary>
		/// <param name="icons">Icons.</param>
		/// <param name="iconsOffset">Icons offset.</param>
		/// <param name="iconsSize">Icons size.</param>
		/// <param name="iconsColor">Icons colors.</param>
		/// <param name="iconsSelected">Icons selected.</param>
		/// <param name="iconsSelectedOffset">Icons selected offset.</param>
		/// <param name="iconsSelectedSize">Icons selected size.</param>
		/// <param name="iconsSelectedColor">Icons selected colors.</param>
		private void createNumericPadRight(Texture2D[] icons, Vector3[] iconsOffset, Vector3[] iconsSize, Color32[] iconsColor, Texture2D[] iconsSelected, Vector3[] iconsSelectedOffset, Vector3[] iconsSelectedSize, Color32[] iconsSelectedColor, bool showNavigator, bool[] isSwitch, bool[] switchValue){

            // Mirror of createNumericPadLeft for the right pad. It builds the pad when the
            // navigator is active, when there is no navigator, or when the left pad is open, and
            // closes the right pad otherwise. Callbacks report KeyPadRight.
            if(_remoteController.item.isActive || !showNavigator || _numericPadLeft != null){
                //
                // show keypad on the right
                //
                _remoteController.item.isActive = false;
                // While the right pad is open, the right toggle shows the Navigator icon; the left
                // toggle returns to its KeyPad icon when the device has one.
                if (showNavigator) {
                    // set icons for hide/show right buttons
                    keyPadRightButton.imageItem.item.mesh.texture = remoteData.multimediaDevices [selectedButton].Navigator.Icon.Icon;
                    keyPadRightButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices [selectedButton].Navigator.Icon.IconTextureSize;
                    keyPadRightButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices [selectedButton].Navigator.Icon.IconTextureOffset;
                    keyPadRightButton.imageItem.item.mesh.color = remoteData.multimediaDevices [selectedButton].Navigator.Icon.IconTextureColor;
                    keyPadRightButton.imageItem.item.mesh.Update ();
                    // set icons for hide/show left buttons
                    if (keyPadLeftButton != null && remoteData.multimediaDevices [selectedButton].KeyPad != null) {
                        keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices [selectedButton].KeyPad.Icon.Icon;
                        keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices [selectedButton].KeyPad.Icon.IconTextureSize;
                        keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices [selectedButton].KeyPad.Icon.IconTextureOffset;
                        keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices [selectedButton].KeyPad.Icon.IconTextureColor;
                        keyPadLeftButton.imageItem.item.mesh.Update ();
                    }
                }
                
                // destroy previous keypad
                if (_numericPadLeft != null) {
                    UnityEngine.Object.Destroy (_numericPadLeft.item.gameObject);
                    _numericPadLeft = null;
                }
                if(_numericPadRight != null){
                    UnityEngine.Object.Destroy (_numericPadRight.item.gameObject);
				    _numericPadRight = null;
			    }
                
                // Built the same way as the left pad, at the navigator's rectangle with a 3 by 4
                // matrix; the loop bound below again limits it to the smaller count.
                _numericPadRight = msTest.CreateButtonMatrixRemoteControl (_base.item.transform, _base.item.layer);
			    _numericPadRight.item.name = "_numPad";
                _numericPadRight.CreateMatrix (3, 4);
			    _numericPadRight.item.transform.parent = _base.item.transform;
                _numericPadRight.item.size = _remoteController.item.size;
			    _numericPadRight.item.transform.localPosition = _remoteController.item.transform.localPosition;
			    _numericPadRight.item.mesh.color = new Color (0, 0, 0, 0);
			    _numericPadRight.item.mesh.texture = null;
			    _numericPadRight.item.layer = _base.item.layer;
			    _numericPadRight.item.transparency = _base.item.transparency;
                
			    // setting button structure
			    foreach (syvelinIGui3dEveImageProController button in _numericPadRight.buttons) {
				    button.item.mesh.texture = null;
				    button.item.mesh.color = new Color (0, 0, 0, 0);
			    }
                
			    for (int i = 0; i < _numericPadRight.buttons.Count && i < icons.Length; i++) {
				    //
				    // Settings appearance
				    //
				    numericPadDctRight.Add (_numericPadRight.buttons [i], i);
				    _numericPadRight.buttons [i].image = icons [i];
				    _numericPadRight.buttons [i].imageTextureOffset = iconsOffset [i];
				    _numericPadRight.buttons [i].imageTextureSize = iconsSize [i];
				    _numericPadRight.buttons [i].imageColor = iconsColor [i];
				    _numericPadRight.buttons [i].imageSelected = iconsSelected [i];
				    _numericPadRight.buttons [i].imageSelectedTextureOffset = iconsSelectedOffset [i];
				    _numericPadRight.buttons [i].imageSelectedTextureSize = iconsSelectedSize [i];
				    _numericPadRight.buttons [i].imageSelectedColor = iconsSelectedColor [i];
				    _numericPadRight.buttons [i].text.text = string.Empty;
				    _numericPadRight.buttons [i].text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
				    _numericPadRight.buttons [i].text.Update ();
				    _numericPadRight.buttons [i].letterBox = false;
				    _numericPadRight.buttons [i].imageScale = _numericPadRight.buttons [i].item.mesh.scale;
				    _numericPadRight.buttons [i].Update ();
				    _numericPadRight.buttons [i].isSwitch = isSwitch [i];
				    _numericPadRight.buttons [i].SetSwitchState (switchValue [i]);
				    _numericPadRight.buttons [i].onClickedCallback = delegate(syvelinIGui3dEveImageProController sender) {
					    if (_onNumberCallback != null) {
						    int index = -1;
						    if (numericPadDctRight.TryGetValue (sender, out index)) {
							    _onNumberCallback (this, selectedButton, index, KeyPadType.KeyPadRight);
						    }
					    }
				    };
				    _numericPadRight.buttons [i].onDownCallback = delegate(syvelinIGui3dEveImageProController sender) {
					    if (_onNumberDownCallback != null) {
						    int index = -1;
						    if (numericPadDctRight.TryGetValue (sender, out index)) {
							    _onNumberDownCallback (this, selectedButton, index, KeyPadType.KeyPadRight);
						    }
					    }
					    if (sender.image != null) {
						    sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					    }
				    };
				    _numericPadRight.buttons [i].onUpCallback = delegate(syvelinIGui3dEveImageProController sender) {
					    if (_onNumberUpCallback != null) {
						    int index = -1;
						    if (numericPadDctRight.TryGetValue (sender, out index)) {
							    _onNumberUpCallback (this, selectedButton, index, KeyPadType.KeyPadRight);
						    }
					    }
					    if (sender.image != null) {
						    sender.item.mesh.texture = null;
						    sender.item.mesh.color = new Color (0, 0, 0, 0);
					    }
				    };
			    }
			    _numericPadRight.Update ();
		    } else {
                if (_numericPadLeft != null) {
                    UnityEngine.Object.Destroy (_numericPadLeft.item.gameObject);
                }
			    _numericPadLeft = null;
                if(_numericPadRight != null){
                    UnityEngine.Object.Destroy (_numericPadRight.item.gameObject);
				}
				_numericPadRight = null;
                if(showNavigator){
			       _remoteController.item.isActive = true;
                }
                // Puts back the right toggle's key-pad icon; this requires the selected device's
                // More to be a KeyPadModel.
                keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.Icon;
                keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureSize;
                keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureOffset;
                keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureColor;
                keyPadRightButton.imageItem.item.mesh.Update();
		    }
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		/// <param name="source">Source.</param>
		/// <param name="command">Command.</param>
		public void setValue(bool value, int source, msNavigatorCommand command){
			// Stores a navigator switch value for device `source`; a negative source is ignored,
			// and the entry for that command must exist. For arrows and Ok, only the model
			// changes. For function0 to function3, the live navigator is also updated when source
			// is the selected device, since its function buttons show that device.
			if (source > -1) {
				// Commands other than the four arrows, click and function0 to function3 fall
				// through the switch and change nothing.
				switch (command) {
        case msNavigatorCommand.up:
          remoteData.multimediaDevices [source].Navigator.Up.switchValue = value;
          break;
        case msNavigatorCommand.down:
          remoteData.multimediaDevices [source].Navigator.Down.switchValue = value;
          break;
        case msNavigatorCommand.left:
          remoteData.multimediaDevices [source].Navigator.Left.switchValue = value;
          break;
        case msNavigatorCommand.rigth:
          remoteData.multimediaDevices [source].Navigator.Right.switchValue = value;
          break;
        case msNavigatorCommand.click:
          remoteData.multimediaDevices [source].Navigator.Ok.switchValue = value;
          break;
				case msNavigatorCommand.function0:
					remoteData.multimediaDevices [source].Navigator.F1.switchValue = value;
					if (source == selectedButton) {
						_remoteController.setValue (value, msNavigatorCommand.function0);
					}
					break;
				case msNavigatorCommand.function1:
					remoteData.multimediaDevices [source].Navigator.F2.switchValue = value;
					if (source == selectedButton) {
						_remoteController.setValue (value, msNavigatorCommand.function1);
					}
					break;
				case msNavigatorCommand.function2:
					remoteData.multimediaDevices [source].Navigator.F3.switchValue = value;
					if (source == selectedButton) {
						_remoteController.setValue (value, msNavigatorCommand.function2);
					}
					break;
				case msNavigatorCommand.function3:
					remoteData.multimediaDevices [source].Navigator.F4.switchValue = value;
					if (source == selectedButton) {
						_remoteController.setValue (value, msNavigatorCommand.function3);
					}
					break;
				}
			}
		}

		public void setValue(bool value, int source, int number, KeyPadType keyPad){
		// Logs every call's arguments to the Unity console before any checks.
		Debug.Log (value + " " + source + " " + number +  " " + keyPad);
			// For the left pad, the key at `number` in the device's KeyPad is updated; a negative
			// source or number is ignored.
			if (keyPad == KeyPadType.KeyPadLeft) {
				if (source > -1 && number > -1) {
					remoteData.multimediaDevices [source].KeyPad.Keys [number].switchValue = value;
					// The open pad is updated only when it belongs to the selected source.
					// Otherwise the stored value shows up when the pad is next built, because the
					// toggle handlers read switchValue at click time.
					if (source == selectedButton && _numericPadLeft != null) {
						_numericPadLeft.buttons [number].SetSwitchState (value);
					}
				}
			} else if(keyPad == KeyPadType.KeyPadRight){
				if (source > -1 && number > -1) {
					// For the right pad, the device's More must be a KeyPadModel, or nothing
					// changes. For example, setValue(true, 2, 4, KeyPadRight) sets key 4 of device
					// 2's More, and also button 4 of the right pad if device 2 is selected and
					// that pad is open.
					KeyPadModel keyP = (remoteData.multimediaDevices [source].More as KeyPadModel); 
					if (keyP != null) {
						keyP.Keys [number].switchValue = value;
						if (_numericPadRight != null && source == selectedButton) {
							_numericPadRight.buttons [number].SetSwitchState (value);
						}
					}
				}
			}
		}
}
