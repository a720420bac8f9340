/*
 * Builds a numeric tuner: a minus button, a slider and a plus button laid out in a row inside one
 * base item, plus a text label. onAwake creates the children and wires their press and click
 * events; each click moves the slider value by one step. update_presentation runs on every Update
 * and on size changes. It sizes the buttons from the item's height, gives the slider the width
 * between them, and installs a formatter that prints the value with as many decimals as the step
 * has, followed by a suffix. Layer, transparency and interactivity changes on the base item are
 * copied to the children.
 */
using UnityEngine;

public class syvelinGui3dTunerController : syvelinIGui3dBaseController, syvelinIGui3dTunerController
{
    syvelinGui3dItem     _baseItem = null;

    syvelinGui3dMeshText _textItem = null;

    syvelinIGui3dSliderController      _tuner = null;
    syvelinIGui3dButtonController      _add = null;
    syvelinIGui3dButtonController      _sub = null;
    /// <summary>
    /// Numeric format string for the slider value, derived from step; it stays F0 until step is
    /// set.
    /// </summary>
    string                         _strFormatStep = "F0";
    string                         _suffix = "";


    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return 0.0f; }
    }


    public syvelinIGui3dSliderController tuner
    {
        get { return _tuner; }
    }

    public syvelinIGui3dButtonController add
    {
        get { return _add; }
    }

    public syvelinIGui3dButtonController sub
    {
        get { return _sub; }
    }

    public float step
    {
        set
        {
            _tuner.step = value;
            // Reads the step back from the slider and counts the digits after '.' in its
            // invariant-culture text: 0.25 gives "F2", and 5 gives "F0".
            _strFormatStep = _tuner.step.ToString(System.Globalization.CultureInfo.InvariantCulture);

            int i = _strFormatStep.LastIndexOf('.');

            if (i < 0)
            {
                _strFormatStep = "F0";
            }
            else
            {
                _strFormatStep = "F" + _strFormatStep.Substring(i + 1).Length.ToString();
            }
        }

        get { return _tuner.step; }
    }

    public float min
    {
        set { _tuner.min = value; }
        get { return _tuner.min; }
    }

    public float max
    {
        set { _tuner.max = value; }
        get { return _tuner.max; }
    }

    public float value
    {
        set { _tuner.value = value; }
        get { return _tuner.value; }
    }

    public string suffix
    {
        set { _suffix = value; }
        get { return _suffix; }
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(GameObject oObj)
    {
        // All children start at the item origin, 0.01 in front; update_presentation later sets
        // their x.
        Vector3 v = new Vector3(0, 0, -0.01f);

        _baseItem = new syvelinGui3dItem();

        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onInteractiveCallback += onInteractiveChanged;

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = v;

        // CONTROLLER
        syvelinGui3dSlider tuner = syvelinGui3dSystem.Create3dSlider();

        tuner.transform.parent = oObj.transform;
        tuner.transform.localPosition = v;
        tuner.name = "_tuner";
        _tuner = tuner.syvelinController;

        _tuner.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _tuner.Update();


        syvelinGui3dButton add = syvelinGui3dSystem.Create3dButton();

        add.transform.parent = oObj.transform;
        add.transform.localPosition = v;
        add.name = "_add";

        _add = add.syvelinController;
        _add.item.selectionCallbacks.onDownCallback += onAddDown;
        _add.item.selectionCallbacks.onUpCallback += onAddUp;
        _add.item.selectionCallbacks.onClickedCallback += onAddClicked;

        _add.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _add.text.anchor = TextAnchor.MiddleCenter;
        // Button glyphs use twice the system font size.
        _add.text.fontSize = syvelinGui3dSystem.fontSize * 2;
        _add.text.text = "+";

        syvelinGui3dButton sub = syvelinGui3dSystem.Create3dButton();

        sub.transform.parent = oObj.transform;
        sub.transform.localPosition = v;
        sub.name = "_sub";

        _sub = sub.syvelinController;
        _sub.item.selectionCallbacks.onDownCallback += onSubDown;
        _sub.item.selectionCallbacks.onUpCallback += onSubUp;
        _sub.item.selectionCallbacks.onClickedCallback += onSubClicked;

        _sub.item.mesh.color = syvelinGui3dSystem.backgroundColor;
        _sub.text.anchor = TextAnchor.MiddleCenter;
        _sub.text.fontSize = syvelinGui3dSystem.fontSize * 2;
        _sub.text.text = "-";
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }

    void onScreenChanged(float w, float h)
    {
        // Screen changes only refit the label; the button and slider layout waits for the next
        // Update or size change.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _textItem.gameObject.layer = _sub.item.layer = _add.item.layer = _tuner.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _textItem.transparency = _sub.item.transparency = 
        _add.item.transparency = _tuner.item.transparency = transparency;
    }

    void onInteractiveChanged(bool isInteractive)
    {
        // Only the slider and the buttons follow interactivity; the label is left as it is.
        _tuner.item.isInteractive = _sub.item.isInteractive =
        _add.item.isInteractive = isInteractive;
    }

    void onAddDown(syvelinSelectionManager.SelectionData oData)
    {
        // Press feedback: the button is tinted with the skin selection colour while held and reset
        // to fully transparent on release.
        _add.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
    }

    void onAddUp(syvelinSelectionManager.SelectionData oData)
    {
        _add.item.mesh.alphaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }


    void onAddClicked(syvelinSelectionManager.SelectionData oData)
    {
        // Goes through the value property, so the slider receives its value plus one step.
        value += _tuner.step;
    }

    void onSubDown(syvelinSelectionManager.SelectionData oData)
    {
        _sub.item.mesh.alphaColor = syvelinGui3dSystem.skin.selectionColor;
    }

    void onSubUp(syvelinSelectionManager.SelectionData oData)
    {
        _sub.item.mesh.alphaColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

    void onSubClicked(syvelinSelectionManager.SelectionData oData)
    {
        value -= _tuner.step;
    }

    string on_format_info(float value)
    {
        // For example, 3.14159 with format F2 and suffix "kg" gives "3.14 kg"; an empty suffix
        // leaves a trailing space. This ToString uses the current culture.
        return value.ToString(_strFormatStep) + " " + _suffix;
    }


    void update_presentation()
    {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        // Ratio of height to width. Each button gets width size.x * v, which equals the height,
        // and the slider gets the rest. For a 10x1 item, v is 0.1, the buttons are 1x1 and v1 is
        // 0.8, so the slider is 8 wide. If the height exceeds half the width, v1 goes negative; a
        // zero width makes v infinite or NaN.
        float v = _baseItem.size.y / _baseItem.size.x;
        float v1 = 1.0f - (v * 2.0f);

        Vector3 v2 = Vector3.zero;
        Vector3 v3 = Vector3.zero;

        v2.y = _baseItem.size.y;
        v2.x = _baseItem.size.x * v;
        _sub.item.size = v2;
        v3 = _sub.item.gameObject.transform.localPosition;
        v3.x = 0;
        v3.y = 0;
        v3.z = -0.01f;
        _sub.item.gameObject.transform.localPosition = v3;

        _add.item.size = v2;


        v2.x = _baseItem.size.x * v1;
        _tuner.item.size = v2;
      
        string     strStep = _tuner.step.ToString();
        int     i = strStep.LastIndexOf('.');

        if (i < 0)
        {
            strStep = "0";
        }
        else
        {
            strStep = strStep.Substring(i + 1).Length.ToString();
        }

        // The formatter is installed only when none is set, so a caller's own formatter is kept.
        if (_tuner.onFormatInfoCallback == null)
        {
            _tuner.onFormatInfoCallback = on_format_info;
        }

        v3 = _tuner.item.gameObject.transform.localPosition;
        // The slider starts right after the minus button: x = 1 in the 10x1 example.
        v3.x = _sub.item.size.x;
        v3.y = 0;
        _tuner.item.gameObject.transform.localPosition = v3;

        v3 = _add.item.gameObject.transform.position;
        // The plus button goes at slider width plus button width, 8 + 1 = 9 in the example. All
        // three coordinates are overwritten, so nothing from the world position read above carries
        // over.
        v3.x = v2.x + _add.item.size.x;
        v3.y = 0;
        v3.z = -0.01f;
        _add.item.gameObject.transform.localPosition = v3;

        // The slider is redrawn last, after its size, position and formatter are set.
        _tuner.Update();
    }
}
