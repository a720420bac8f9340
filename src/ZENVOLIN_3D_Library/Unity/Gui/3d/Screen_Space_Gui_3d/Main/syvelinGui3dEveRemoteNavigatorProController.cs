/*
 * Builds a screen-space remote-navigator widget: a transparent base item holding a draggable
 * joystick image, an axis graphic, a centred text and four corner function buttons, and turns
 * touches on them into navigator commands sent through the public callback properties. onAwake
 * must run first because it creates every child and wires their selection callbacks, and the other
 * members dereference those children. Dragging is handled in onMove, which locks the drag to one
 * axis from the first movement, clamps travel to maxX/maxY and raises onCoroutineStart once per
 * press, while onDown and onUp reset that per-press state. update_presentation derives sizes,
 * positions and the travel limit from the base item's size and is rerun on Update, on screen and
 * size changes and on release. setAxis, setFunctionButton, setValue and the command-time accessors
 * let the owner enable directions, dress the function buttons and keep a float per command.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Public surface of the navigator: event slots the owner assigns, the last command raised,
/// read-only access to the joystick, base item and text, and setters for per-command times,
/// function-button looks, allowed directions and switch values.
/// </summary>
public interface syvelinIGui3dEveRemoteNavigatorProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRemoteNavigatorEvent onEndDrag { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCoroutineStart { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback { get; set; }
    syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback { get; set; }
    msNavigatorCommand lastCommand { get; set; }
    syvelinIGui3dImageProController joystick { get; }
    syvelinIGui3dItem item { get; }
    syvelinIGui3dMeshText text { get; }
    float zHeight { get; }
    void setCommandTime(float value, msNavigatorCommand command);
    float getCommandTime(msNavigatorCommand command);
    void setFunctionButton(Texture2D icon, Color32 color, Vector2 iconOffset, Vector2 iconSize, Texture2D iconSelected,
                            Color32 colorSelected, Vector2 iconSelectedOffset, Vector2 iconSelectedSize, msNavigatorCommand command, bool isSwitch, bool switchState = false);
    void setAxis(msGesture gesture, bool value);
    void setValue(bool value, msNavigatorCommand command);
}

/// <summary>
/// Callers must invoke onAwake with the hosting behaviour before Update, onDestroy or any setter
/// that touches the child controllers, since all children are created there.
/// </summary>
public class syvelinGui3dEveRemoteNavigatorProController : syvelinIGui3dBaseController, syvelinIGui3dEveRemoteNavigatorProController
{
    /// <summary>
    /// Root item built on the host object's BoxCollider; its size drives the layout in
    /// update_presentation, and its screen, layer, size and transparency callbacks fan out to the
    /// children.
    /// </summary>
    private syvelinGui3dItem _baseItem = null;
    private syvelinIGui3dImageProController _joystick = null;
    /// <summary>
    /// Button used only as a backdrop picture whose texture shows which directions setAxis leaves
    /// enabled; it raises no navigator commands of its own.
    /// </summary>
    private syvelinIGui3dButtonProController _axis = null;
    private syvelinGui3dMeshText _textItem = null;
    private MonoBehaviour _behaviour = null;
    /// <summary>
    /// Set at the end of onAwake from the text's local z, which is -0.001.
    /// </summary>
    private float _zHeight = 0;
    /// <summary>
    /// Four slots filled in onAwake; update_presentation puts index 0 at the local origin, 1 at the
    /// far x edge, 2 at the far negative-y edge and 3 in the opposite corner. Index n matches
    /// msNavigatorCommand.function0 to function3 throughout.
    /// </summary>
    private syvelinIGui3dEveImageProController[] _functionButton = new syvelinIGui3dEveImageProController[4];

    /// <summary>
    /// Joystick travel limits from its rest point, recomputed by update_presentation as one eighth
    /// of the base item's shorter side; both are assigned together and hold the same value.
    /// </summary>
    private float maxX;
    private float maxY;
    /// <summary>
    /// True while the drag direction of the current press is still being decided; onDown sets it,
    /// onMove clears it once the joystick is more than 0.04 from zero on either axis or when every
    /// direction is disabled.
    /// </summary>
    private bool first = true;
    /// <summary>
    /// Allows one directional command per press: onDown sets it, and onMove clears it after the
    /// first onCoroutineStart for left, right, up or down.
    /// </summary>
    private bool sendCommand = true;

    private syvelinGui3dEveRemoteNavigatorEvent _onEndDrag = null;
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCommandCallback = null;
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCoroutineStart = null;
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCommandDownCallback = null;
    private syvelinGui3dEveRemoteNavigatorCommandEvent _onCommandUpCallback = null;
    /// <summary>
    /// Updated by the click and function handlers only when the matching callback is assigned; the
    /// directional path through onCoroutineStart does not change it.
    /// </summary>
    private msNavigatorCommand _lastCommand = msNavigatorCommand.unknow;

    /// <summary>
    /// Direction switches set through setAxis, all enabled by default. onMove reads them in pairs:
    /// both of a pair off restricts dragging to the other axis, and all four off blocks dragging in
    /// x and y.
    /// </summary>
    private bool _leftAxis = true;
    private bool _rightAxis = true;
    private bool _upAxis = true;
    private bool _downAxis = true;

    /// <summary>
    /// Per-command floats kept for the owner through setCommandTime and getCommandTime; -1 is the
    /// initial value and also what getCommandTime returns for a command without a slot.
    /// </summary>
    private float upTime = -1;
    private float downTime = -1;
    private float leftTime = -1;
    private float rigthTime = -1;
    private float function0Time = -1;
    private float function1Time = -1;
    private float function2Time = -1;
    private float function3Time = -1;
    private float clickTime = -1;

    /// <summary>
    /// Plain get/set slots; assigning replaces the previous handler, and every raise site checks
    /// for null first, so leaving one unassigned simply drops that notification.
    /// </summary>
    public syvelinGui3dEveRemoteNavigatorEvent onEndDrag { get { return _onEndDrag; } set { _onEndDrag = value; } }
    public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback { get { return _onCommandCallback; } set { _onCommandCallback = value; } }
    public syvelinGui3dEveRemoteNavigatorCommandEvent onCoroutineStart { get { return _onCoroutineStart; } set { _onCoroutineStart = value; } }
    public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback { get { return _onCommandDownCallback; } set { _onCommandDownCallback = value; } }
    public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback { get { return _onCommandUpCallback; } set { _onCommandUpCallback = value; } }
    public msNavigatorCommand lastCommand { get { return _lastCommand; } set { _lastCommand = value; } }

    /// <summary>
    /// The joystick is exposed to the owner; the axis and function buttons stay private.
    /// </summary>
    public syvelinIGui3dImageProController joystick { get { return _joystick; } }
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// Takes the behaviour's GameObject as host: the base item wraps it, the text, axis and
    /// function buttons are parented to its transform, and the joystick is parented to the base
    /// item's transform.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject behaviourObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // Passes this controller as owner; the callbacks subscribed right after route the base
        // item's changes to the handlers further down.
        _baseItem.Init(behaviourObject, behaviourObject.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        // The base item itself draws nothing; only its children are visible.
        _baseItem.mesh.color = new Color(0, 0, 0, 0);
        _baseItem.mesh.texture = null;

        // Offsets the text from the base plane along z; the same value becomes zHeight at the end
        // of this method.
        Vector3 textPosition = new Vector3(0.0f, 0.0f, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = behaviourObject.transform;
        _textItem.gameObject.transform.localPosition = textPosition;

        // update_presentation gives the joystick the base item's size, so the whole widget area is
        // the drag handle while the navigator image is drawn at 0.4 scale inside it.
        _joystick = syvelin.Unity.Gui.System.CreateImage();
        _joystick.letterBox = true;
        _joystick.item.transform.parent = _baseItem.transform;
        _joystick.item.name = "_remoteControllerButton";
        _joystick.item.mesh.texture = null;
        _joystick.item.mesh.color = Color.white;
            
        // Down and up each get two handlers: onDown resets per-press drag state and onDownJoystick
        // reports a click-down; onUpJoystick reports a click-up and onUp re-centres and ends the
        // drag. onClicked reports the click itself and onMove does the dragging.
        _joystick.item.selectionCallbacks.onDownCallback += onDown;
        _joystick.item.selectionCallbacks.onClickedCallback += onClicked;
        _joystick.item.selectionCallbacks.onUpCallback += onUpJoystick;
        _joystick.item.selectionCallbacks.onDownCallback += onDownJoystick;
        _joystick.item.selectionCallbacks.onUpCallback += onUp;
        _joystick.item.selectionCallbacks.onMoveCallback += onMove;
        _joystick.item.isDraggable = true;

        // Transparent tint, so only the navigator image set below shows.
        _joystick.item.mesh.color = new Color(0, 0, 0, 0);

        _joystick.image = syvelin.Unity.Gui.System.skin.eveNavigatorTexture;
        _joystick.imageScale = new Vector3(0.4f, 0.4f);
        _joystick.text.text = "";
        _joystick.text.Update();

        // Created as a button but used as the axis picture; the gray tint and full-axis texture
        // match what setAxis picks when every direction is enabled.
        _axis = syvelin.Unity.Gui.System.CreateButton();
        _axis.item.gameObject.transform.parent = behaviourObject.transform;
        _axis.text.text = "";

        _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
        _axis.item.mesh.color = new Color32(186, 186, 186, 255);
        _axis.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};
        _axis.item.mesh.scale = new Vector3(0.9f, 0.9f);
        _axis.item.mesh.Update();

        // Each function button starts with no visible mesh texture and a transparent tint;
        // setFunctionButton later supplies the icon and the press highlight.
        for (int i = 0; i < _functionButton.Length; i++)
        {
            _functionButton[i] = msTest.create_image();
            _functionButton[i].item.gameObject.transform.parent = behaviourObject.transform;

            _functionButton[i].text.text = "";
            _functionButton[i].item.name = "_functionButton" + i;
            _functionButton[i].image = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
            _functionButton[i].item.mesh.color = new Color32(0, 0, 0, 0);
            _functionButton[i].item.mesh.texture = null;
            _functionButton[i].imageScale = new Vector3(0.5f, 0.5f);
            _functionButton[i].item.mesh.Update();
            _functionButton[i].letterBox = false;
        }

        // Each function button reports press, release and click as function0 to function3 through
        // the down, up and command callbacks; with the callback unassigned nothing is sent and
        // _lastCommand keeps its old value.
        _functionButton [0].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandDownCallback != null)
            {
                _onCommandDownCallback.Invoke(this, msNavigatorCommand.function0);
                _lastCommand = msNavigatorCommand.function0;
            }
        };

        _functionButton [1].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandDownCallback != null)
            {
                _onCommandDownCallback.Invoke(this, msNavigatorCommand.function1);
                _lastCommand = msNavigatorCommand.function1;
            }
        };

        _functionButton [2].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandDownCallback != null)
            {
                _onCommandDownCallback.Invoke(this, msNavigatorCommand.function2);
                _lastCommand = msNavigatorCommand.function2;
            }
        };

        _functionButton [3].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandDownCallback != null)
            {
                _onCommandDownCallback.Invoke(this, msNavigatorCommand.function3);
                _lastCommand = msNavigatorCommand.function3;
            }
        };

        _functionButton [0].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandUpCallback != null)
            {
                _onCommandUpCallback.Invoke(this, msNavigatorCommand.function0);
                _lastCommand = msNavigatorCommand.function0;
            }
        };
        
        _functionButton [1].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandUpCallback != null)
            {
                _onCommandUpCallback.Invoke(this, msNavigatorCommand.function1);
                _lastCommand = msNavigatorCommand.function1;
            }
        };
        
        _functionButton [2].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandUpCallback != null)
            {
                _onCommandUpCallback.Invoke(this, msNavigatorCommand.function2);
                _lastCommand = msNavigatorCommand.function2;
            }
        };
        
        _functionButton [3].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandUpCallback != null)
            {
                _onCommandUpCallback.Invoke(this, msNavigatorCommand.function3);
                _lastCommand = msNavigatorCommand.function3;
            }
        };

        _functionButton [0].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandCallback != null)
            {
                _onCommandCallback.Invoke(this, msNavigatorCommand.function0);
                _lastCommand = msNavigatorCommand.function0;
            }
        };

        _functionButton [1].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandCallback != null)
            {
                _onCommandCallback.Invoke(this, msNavigatorCommand.function1);
                _lastCommand = msNavigatorCommand.function1;
            }
        };

        _functionButton [2].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandCallback != null)
            {
                _onCommandCallback.Invoke(this, msNavigatorCommand.function2);
                _lastCommand = msNavigatorCommand.function2;
            }
        };

        _functionButton [3].item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (_onCommandCallback != null)
            {
                _onCommandCallback.Invoke(this, msNavigatorCommand.function3);
                _lastCommand = msNavigatorCommand.function3;
            }
        };

        // zHeight exposes the text's z offset from the base plane.
        _zHeight = textPosition.z;
    }

    /// <summary>
    /// Recomputes the whole layout, which also puts the joystick back at its rest position.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Terminates the text and base items created in onAwake.
    /// </summary>
    public void onDestroy()
    {
        _textItem.Term();
        _baseItem.Term();
    }

    /// <summary>
    /// The width and height are not used directly, because the layout is derived from the base
    /// item's size.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the host object's new layer to the axis, joystick, base, text and each function
    /// button so they stay on the same layer.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _axis.item.layer = _joystick.item.layer = _baseItem.layer = _textItem.gameObject.layer = oObj.layer;
        foreach (syvelinIGui3dEveImageProController button in _functionButton)
        {
            button.item.layer = oObj.layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Applies one transparency to the base, text, joystick, axis and all four function buttons;
    /// each button is read through the image controller interface to reach its item.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        _axis.item.transparency = _joystick.item.transparency = _baseItem.transparency = _textItem.transparency = transparency;
        foreach (syvelinIGui3dEveImageProController button in _functionButton)
        {
            syvelinIGui3dImageProController bButton = (syvelinIGui3dImageProController)button;
            bButton.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Joystick click, reported as the click command to onCommandCallback.
    /// </summary>
    private void onClicked (syvelinSelectionManager.SelectionData oData)
    {
        if (_onCommandCallback != null)
        {
            _onCommandCallback.Invoke(this, msNavigatorCommand.click);
            _lastCommand = msNavigatorCommand.click;
        }
    }

    /// <summary>
    /// Reports a joystick release as click to onCommandUpCallback; it is subscribed before onUp, so
    /// in subscription order listeners hear of it before the joystick re-centres.
    /// </summary>
    private void onUpJoystick (syvelinSelectionManager.SelectionData oData)
    {
        if (_onCommandUpCallback != null)
        {
            _onCommandUpCallback.Invoke(this, msNavigatorCommand.click);
            _lastCommand = msNavigatorCommand.click;
        }
    }

    /// <summary>
    /// Reports a joystick press as click to onCommandDownCallback; it is subscribed after onDown,
    /// so in subscription order the per-press state is already reset.
    /// </summary>
    private void onDownJoystick (syvelinSelectionManager.SelectionData oData)
    {
        if (_onCommandDownCallback != null)
        {
            _onCommandDownCallback.Invoke(this, msNavigatorCommand.click);
            _lastCommand = msNavigatorCommand.click;
        }
    }

    /// <summary>
    /// Starts a new press: re-opens the direction decision, re-enables dragging that onMove may
    /// have switched off at the travel limit, and allows one more directional command.
    /// </summary>
    private void onDown (syvelinSelectionManager.SelectionData oData)
    {
        first = true;
        _joystick.item.isDraggable = true;
        sendCommand = true;
    }

    /// <summary>
    /// Releases the axis locks onMove set before the layout runs, then tells the owner the drag is
    /// over.
    /// </summary>
    private void onUp (syvelinSelectionManager.SelectionData oData)
    {
        _joystick.item.SetDragAxes(true,true, true);
        // the joystick springs back to the centre
        update_presentation();

        if (_onEndDrag != null)
        {
            _onEndDrag.Invoke(this);
        }
    }

    /// <summary>
    /// Runs while the joystick is dragged. While first is set, it locks the drag to the axis of the
    /// initial movement; then it clamps the joystick at the travel limit and sends that direction
    /// once per press.
    /// </summary>
    private void onMove (syvelinSelectionManager.SelectionData oData)
    {
        // With every direction disabled, both drag axes are switched off and the lock phase is
        // skipped, so the joystick cannot move in x or y.
        if (_upAxis == false && _downAxis == false && _leftAxis == false && _rightAxis == false)
        {
            first = false;
            _joystick.item.SetDragAxes(false, false , true);
        }

        if (first == true)
        {
            // Classifies the pointer's movement since the last event; for example a delta of (0.2,
            // 0.9) gives about 77 degrees, which is up, so the drag is locked to y.
            msGesture gesture = Angle(syvelinHIDManager.deltaPosition.normalized);

            if (gesture == msGesture.up || gesture == msGesture.down)
            {
                _joystick.item.SetDragAxes(false, true , true);
            }
            else if (gesture == msGesture.left || gesture == msGesture.right)
            {
                _joystick.item.SetDragAxes(true, false, true);
            }

            // Once the joystick is more than 0.04 from zero on either axis, the chosen lock is
            // kept for the rest of the press; until then each move can decide it again.
            if (Math.Abs(_joystick.item.transform.localPosition.x) > 0.04f || Math.Abs(_joystick.item.transform.localPosition.y) > 0.04f)
            {
                first = false;
            }

            // Disabled pairs override the gesture: no vertical directions means horizontal only,
            // and no horizontal directions means vertical only. These checks also run on the move
            // that clears first.
            if (_upAxis == false && _downAxis == false)
            {
                _joystick.item.SetDragAxes(true, false, true);
            }

            if (_leftAxis == false && _rightAxis == false)
            {
                _joystick.item.SetDragAxes(false, true, true);
            }
        }

        // x is tested before y, so at most one direction fires per move. With maxX 25, a joystick
        // at x -26 is snapped to (-25, 0), left is raised if this press has not sent a direction
        // yet, and dragging stops until the next onDown.
        if (Math.Abs(_joystick.item.transform.localPosition.x) >= maxX)
        {
            if (_joystick.item.transform.localPosition.x < 0)
            {
                _joystick.item.transform.localPosition = new Vector3(-maxX, 0.0f, _joystick.item.transform.localPosition.z);
                if (sendCommand == true)
                {
                    if (_onCoroutineStart != null)
                    {
                        _onCoroutineStart.Invoke(this, msNavigatorCommand.left);
                    }
                    sendCommand = false;
                }
            }
            else
            {
                _joystick.item.transform.localPosition = new Vector3(maxX, 0, _joystick.item.transform.localPosition.z);
                if (sendCommand == true)
                {                   
                    if (_onCoroutineStart != null)
                    {
                        _onCoroutineStart.Invoke(this, msNavigatorCommand.rigth);
                    }

                    sendCommand = false;
                }
            }
            _joystick.item.isDraggable = false;
        }
        else if (Math.Abs(_joystick.item.transform.localPosition.y) >= maxY)
        {
            // The y limit works the same way: negative y gives down and positive y gives up.
            if (_joystick.item.transform.localPosition.y < 0)
            {
                if (sendCommand == true)
                {           
                    _joystick.item.transform.localPosition = new Vector3(0.0f, -maxY, _joystick.item.transform.localPosition.z);
                    if (_onCoroutineStart != null)
                    {
                        _onCoroutineStart.Invoke(this, msNavigatorCommand.down);
                    }
                    
                    sendCommand = false;
                }
            }
            else
            {
                _joystick.item.transform.localPosition = new Vector3(0.0f, maxY, _joystick.item.transform.localPosition.z);
                if (sendCommand == true)
                {          
                    if (_onCoroutineStart != null)
                    {
                        _onCoroutineStart.Invoke(this, msNavigatorCommand.up);
                    }
                    
                    sendCommand = false;
                }
            }
            _joystick.item.isDraggable = false;
        }
    }

    /// <summary>
    /// Maps a direction vector to one of four 90-degree sectors, measured counter-clockwise from +x
    /// after shifting the -180..180 result of Atan2 into 0..360.
    /// </summary>
    private msGesture Angle(Vector3 rotationVector)
    {
        float angle = Mathf.Atan2(rotationVector.y, rotationVector.x) * Mathf.Rad2Deg;

        if (angle < 0f)
        {
            angle += 360f;
        }
        
        // Upper bounds are inclusive, so exact diagonals go to the sector counter-clockwise of
        // them: 45 is right, 135 up, 225 left and 315 down. A zero vector gives Atan2(0, 0) = 0
        // and therefore right.
        if (angle > 45 && angle <= 135)
        {
            return msGesture.up;
        }
        else if (angle > 135 && angle <= 225)
        {
            return msGesture.left;
        }
        else if (angle > 225 && angle <= 315)
        {
            return msGesture.down;
        }
        else if (angle > 315 && angle < 365)
        {
            return msGesture.right;
        }
        else if (angle >= 0 && angle <= 45)
        {
            return msGesture.right;
        }
        
        // Reached only when the angle fails every sector test, such as a NaN from non-finite
        // input.
        Debug.Log(angle);
        return msGesture.unknow;   
    }

    /// <summary>
    /// Lays out all children from the base size. With a 400 x 200 base, the joystick is 400 x 200
    /// at (0, 0), maxX = maxY = 25, the axis is 200 x 200 at (100, 0), and the function buttons are
    /// 50 x 50 at (0, 0), (350, 0), (0, -150) and (350, -150).
    /// </summary>
    private void update_presentation()
    {
        _joystick.item.size = _baseItem.size;
        
        // Measured after the joystick takes the base size, so both differences come out zero when
        // the size is kept as assigned, and the rest position is the local origin.
        float joystickWidth = _baseItem.size.x - _joystick.item.size.x;
        float joystickHeight = _baseItem.size.y - _joystick.item.size.y;
        
        float joystickXInitialPosition = joystickWidth / 2;
        float joystickYInitialPosition = - joystickHeight / 2;
        // Overwrites any drag offset. The joystick sits 0.002 less in z than the base, and the
        // function buttons another 0.001 less, so they stack in that order along z.
        _joystick.item.transform.localPosition = new Vector3(joystickXInitialPosition, joystickYInitialPosition, _baseItem.transform.localPosition.z - 0.002f);

        // The limit is an eighth of the shorter side, so the axis square, sized at eight times the
        // limit, spans exactly the shorter side.
        if (_baseItem.size.x >= _baseItem.size.y)
        {
            maxX = maxY = _baseItem.size.y / 8;
        }
        else
        {
            maxX = maxY = _baseItem.size.x / 8;
        }

        _axis.item.size = new Vector3(maxX * 8, maxY * 8);
        // Centres the axis square along the longer side; y offsets are negative, the same downward
        // convention the function buttons use.
        _axis.item.transform.localPosition = new Vector3((_baseItem.size.x - _axis.item.size.x) / 2, - (_baseItem.size.y - _axis.item.size.y) / 2, _baseItem.transform.localPosition.z);

        // Each button is a square a quarter of the shorter side; when the sides are equal, either
        // branch gives the same size.
        for (int i = 0; i < _functionButton.Length; i++)
        {
            if (_baseItem.size.x > _baseItem.size.y)
                _functionButton[i].item.size = new Vector3(_baseItem.size.y / 4, _baseItem.size.y / 4);
            else
                _functionButton[i].item.size = new Vector3(_baseItem.size.x / 4, _baseItem.size.x / 4);
        }
        _functionButton[0].item.transform.localPosition = new Vector3(0, 0, _joystick.item.transform.localPosition.z - 0.001f);
        _functionButton[1].item.transform.localPosition = new Vector3(_baseItem.size.x - _functionButton[1].item.size.x, 0, _joystick.item.transform.localPosition.z - 0.001f);
        _functionButton[2].item.transform.localPosition = new Vector3(0, - (_baseItem.size.y - _functionButton[2].item.size.y), _joystick.item.transform.localPosition.z - 0.001f);
        _functionButton[3].item.transform.localPosition = new Vector3(_baseItem.size.x - _functionButton[3].item.size.x, - (_baseItem.size.y - _functionButton[2].item.size.y), _joystick.item.transform.localPosition.z - 0.001f);
    }

    /// <summary>
    /// Stores value in the slot for command; commands outside the nine listed, such as unknow, are
    /// ignored.
    /// </summary>
    public void setCommandTime(float value, msNavigatorCommand command)
    {
        switch (command)
        {
            case msNavigatorCommand.click:
                clickTime = value;
                break;
            case msNavigatorCommand.down:
                downTime = value;
                break;
            case msNavigatorCommand.function0:
                function0Time = value;
                break;
            case msNavigatorCommand.function1:
                function1Time = value;
                break;
            case msNavigatorCommand.function2:
                function2Time = value;
                break;
            case msNavigatorCommand.function3:
                function3Time = value;
                break;
            case msNavigatorCommand.left:
                leftTime = value;
                break;
            case msNavigatorCommand.rigth:
                rigthTime = value;
                break;
            case msNavigatorCommand.up:
                upTime = value;
                break;
        }
    }

    /// <summary>
    /// Returns the stored slot for command, or -1 when the command has none; a stored -1 cannot be
    /// told apart from that.
    /// </summary>
    public float getCommandTime(msNavigatorCommand command)
    {
        float value = -1;
        switch (command)
        {
            case msNavigatorCommand.click:
                value = clickTime;
                break;
            case msNavigatorCommand.down:
                value = downTime;
                break;
            case msNavigatorCommand.function0:
                value = function0Time;
                break;
            case msNavigatorCommand.function1:
                value = function1Time;
                break;
            case msNavigatorCommand.function2:
                value = function2Time;
                break;
            case msNavigatorCommand.function3:
                value = function3Time;
                break;
            case msNavigatorCommand.left:
                value = leftTime;
                break;
            case msNavigatorCommand.rigth:
                value = rigthTime;
                break;
            case msNavigatorCommand.up:
                value = upTime;
                break;
        }

        return value;
    }

    /// <summary>
    /// Dresses the function button matching command with normal and selected icons, colours,
    /// offsets and sizes, and whether it acts as a switch. Commands other than function0 to
    /// function3 do nothing, and before onAwake the slots are null, so nothing happens then either.
    /// </summary>
    public void setFunctionButton(Texture2D icon, Color32 color, Vector2 iconOffset, Vector2 iconSize, Texture2D iconSelected, Color32 colorSelected, Vector2 iconSelectedOffset, Vector2 iconSelectedSize, msNavigatorCommand command, bool isSwitch, bool switchState = false)
    {
        switch (command)
        {
            case msNavigatorCommand.function0:
                if (_functionButton[0] != null)
                {
                    _functionButton[0].image = icon;
                    _functionButton[0].imageColor = color;
                    _functionButton[0].imageTextureOffset = iconOffset;
                    _functionButton[0].imageTextureSize = iconSize;
                    _functionButton[0].imageSelected = iconSelected;
                    _functionButton[0].imageSelectedColor = colorSelected;
                    _functionButton[0].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[0].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[0].isSwitch = isSwitch;
                    // Press highlight: while an icon is set, the button shows the skin's
                    // empty-circle background in the selection colour until release makes it
                    // transparent again. These handlers are added on every call for this command,
                    // not replaced.
                    _functionButton[0].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [0].image != null)
                        {
                            _functionButton[0].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[0].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    _functionButton[0].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [0].image != null)
                        {
                            _functionButton[0].item.mesh.texture = null;
                            _functionButton[0].item.mesh.color = new Color32(0, 0, 0, 0);
                        }
                    };

                    // The initial switch state is applied only for switch buttons, after isSwitch
                    // has been set.
                    if (isSwitch)
                    {
                        _functionButton[0].SetSwitchState(switchState);
                    }
                }
                break;
            // function1 to function3 repeat the same steps on their own slot, each closure
            // touching only that slot.
            case msNavigatorCommand.function1:
                if (_functionButton[1] != null)
                {
                    _functionButton[1].image = icon;
                    _functionButton[1].imageColor = color;
                    _functionButton[1].imageTextureOffset = iconOffset;
                    _functionButton[1].imageTextureSize = iconSize;
                    _functionButton[1].imageSelected = iconSelected;
                    _functionButton[1].imageSelectedColor = colorSelected;
                    _functionButton[1].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[1].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[1].isSwitch = isSwitch;
                    _functionButton[1].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [1].image != null)
                        {
                            _functionButton[1].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[1].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    _functionButton[1].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [1].image != null)
                        {
                            _functionButton[1].item.mesh.texture = null;
                            _functionButton[1].item.mesh.color = new Color32(0, 0, 0, 0);
                        }
                    };

                    if (isSwitch)
                    {
                        _functionButton[1].SetSwitchState(switchState);
                    }

                }
                break;
            case msNavigatorCommand.function2:
                if (_functionButton[2] != null)
                {
                    _functionButton[2].image = icon;
                    _functionButton[2].imageColor = color;
                    _functionButton[2].imageTextureOffset = iconOffset;
                    _functionButton[2].imageTextureSize = iconSize;
                    _functionButton[2].imageSelected = iconSelected;
                    _functionButton[2].imageSelectedColor = colorSelected;
                    _functionButton[2].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[2].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[2].isSwitch = isSwitch;
                    _functionButton[2].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [2].image != null)
                        {
                            _functionButton[2].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[2].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    _functionButton[2].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [2].image != null)
                        {
                            _functionButton[2].item.mesh.texture = null;
                            _functionButton[2].item.mesh.color = new Color32(0, 0, 0, 0);
                        }
                    };

                    if (isSwitch)
                    {
                        _functionButton[2].SetSwitchState(switchState);
                    }

                }
                break;
            case msNavigatorCommand.function3:
                if (_functionButton[3] != null)
                {
                    _functionButton[3].image = icon;
                    _functionButton[3].imageColor = color;
                    _functionButton[3].imageTextureOffset = iconOffset;
                    _functionButton[3].imageTextureSize = iconSize;
                    _functionButton[3].imageSelected = iconSelected;
                    _functionButton[3].imageSelectedColor = colorSelected;
                    _functionButton[3].imageSelectedTextureOffset = iconSelectedOffset;
                    _functionButton[3].imageSelectedTextureSize = iconSelectedSize;
                    _functionButton[3].isSwitch = isSwitch;
                    _functionButton[3].item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [3].image != null)
                        {
                            _functionButton[3].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
                            _functionButton[3].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                        }
                    };
                    _functionButton[3].item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                        if (_functionButton [3].image != null)
                        {
                            _functionButton[3].item.mesh.texture = null;
                            _functionButton[3].item.mesh.color = new Color32(0, 0, 0, 0);
                        }
                    };

                    if (isSwitch)
                    {
                        _functionButton[3].SetSwitchState(switchState);
                    }   
                }
                break;
        }
    }

    /// <summary>
    /// Records whether one direction is allowed, then picks the axis picture from all four flags:
    /// none allowed hides it, no vertical shows the x-only texture, no horizontal the y-only
    /// texture, and otherwise the full axis texture. Gestures other than the four directions change
    /// no flag but still refresh the picture.
    /// </summary>
    public void setAxis(msGesture gesture, bool value)
    {
        switch (gesture)
        {
            case msGesture.up:
                _upAxis = value;
                break;
            case msGesture.down:
                _downAxis = value;
                break;
            case msGesture.left:
                _leftAxis = value;
                break;
            case msGesture.right:
                _rightAxis = value;
                break;
        }

        // Only a fully disabled pair changes the picture; disabling just up, for example, keeps
        // the full axis texture.
        if (_upAxis == false && _downAxis == false && _leftAxis == false && _rightAxis == false)
        {
            _axis.item.mesh.texture = null;
            _axis.item.mesh.color = new Color32(0, 0, 0, 0);  
        }
        else if (_upAxis == false && _downAxis == false)
        {
            _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisXTexture;
            _axis.item.mesh.color = new Color32(186, 186, 186, 255); 
        }
        else if (_leftAxis == false && _rightAxis == false)
        {
            _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisYTexture;
            _axis.item.mesh.color = new Color32(186, 186, 186, 255); 
        }
        else
        {
            _axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
            _axis.item.mesh.color = new Color32(186, 186, 186, 255); 
        }
    }

    /// <summary>
    /// Changes the state of a function button set up as a switch; other buttons and other commands
    /// are left alone. It reads the slots without a null check, so onAwake must have run.
    /// </summary>
    public void setValue(bool value, msNavigatorCommand command)
    {
        switch(command)
        {
            case msNavigatorCommand.function0:
                if (_functionButton[0].isSwitch == true)
                {
                    _functionButton[0].SetSwitchState(value);
                }
                break;
            case msNavigatorCommand.function1:
                if (_functionButton[1].isSwitch == true)
                {
                    _functionButton[1].SetSwitchState(value);
                }
                break;
            case msNavigatorCommand.function2:
                if (_functionButton[2].isSwitch == true)
                {
                    _functionButton[2].SetSwitchState(value);
                }
                break;
            case msNavigatorCommand.function3:
                if (_functionButton[3].isSwitch == true)
                {
                    _functionButton[3].SetSwitchState(value);
                }
                break;
        }
    }
}
