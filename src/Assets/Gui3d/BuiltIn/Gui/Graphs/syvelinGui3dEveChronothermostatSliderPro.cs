/*
 * Builds a temperature slider row: the MonoBehaviour passes its Awake and OnDestroy to a plain
 * controller object, which wraps a button controller as the background and label. In onAwake the
 * controller creates a child slider, a right-anchored value text and a two-point line chart under
 * that background's transform, and routes slider changes into the value text with a °C or °F
 * suffix. update_presentation runs on Update, screen changes and size changes. It lays out the
 * label on the left, the value on the right and the slider between them, then redraws the line
 * across the row width. Layer and transparency changes are copied onto the children, so onAwake
 * must run first or those handlers meet null children.
 */
using UnityEngine;
using System;

public class syvelinGui3dEveChronothermostatSliderPro : MonoBehaviour
{
  private syvelinGui3dEveChronothermostatSliderProController _controller = new syvelinGui3dEveChronothermostatSliderProController();

  //
  // Properties
  //

  public syvelinIGui3dEveChronothermostatSliderProController syvelinController
  {
    get { return _controller; }
  }

  //
  // MonoBehaviours
  //

  private void Awake()
  {
    // Turns off Unity's OnGUI layout pass for this behaviour.
    useGUILayout = false;
    _controller.onAwake(this);
  }

  private void OnDestroy()
  {
    _controller.onDestroy();
  }
}

public class syvelinGui3dEveChronothermostatSliderProController : syvelinIGui3dBaseController, syvelinIGui3dEveChronothermostatSliderProController
{
  /// <summary>
  /// Supplies item, text and base depth, which this controller exposes through its own properties.
  /// </summary>
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
  private syvelinIGui3dSliderProController slider;
  private syvelinGui3dMeshChart _lines;
  private Vector3[] _linesPoints = new Vector3[2];
  private Color[] _linesColors = new UnityEngine.Color[2];
  private syvelinGui3dMeshText _textValue;
  private float _zHeight;
  /// <summary>
  /// Starts at -1 until a caller assigns an id.
  /// </summary>
  private int _sliderID = -1;

  public syvelinIGui3dSliderProController Slider
  {
    get
    {
      return slider;
    }
  }

  public int sliderID
  {
    get { return _sliderID; }
    set { _sliderID = value; }
  }

  //
  // IGui3dItem
  //

  public syvelinIGui3dItem item
  {
    get
    {
      return _base.item;
    }
  }

  public syvelinIGui3dMeshText text
  {
    get
    {
      return _base.text;
    }
  }

  public float zHeight
  {
    get
    {
      // Depth is the wrapped button's depth plus this controller's own offset.
      return _base.zHeight + _zHeight;
    }
  }

  public string label
  {
    get
    {
      return _base.text.text;
    }

    set
    {
      _base.text.text = value;
    }
  }

  //
  // MonoBehaviours
  //

  public void Update()
  {
    // The base button updates before the layout so the layout reads its current text bounds.
    _base.Update();
    update_presentation();
  }

  //
  // ISyvelinGui3dBaseController
  //

  public void onAwake(MonoBehaviour behaviour)
  {
    _base.onAwake(behaviour);
    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;

    // Font size is 30% of the height returned for row 0, the same ratio update_presentation
    // reapplies.
    text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
    text.Update();

    // An empty handler is set, so graphics-state changes of the background button run no extra
    // code here.
    _base.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    };
    // The background takes no input; interaction goes to the child slider.
    _base.item.isInteractive = false;

    item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    item.mesh.texture = null;
    item.mesh.Update();


    Vector3 local;
    local = Vector3.zero;
    // Depth 0.001 below the base depth, used as the local z of the value text and the chart so
    // they sit apart from the background mesh.
    local.z = _base.zHeight + -0.001f;
    // create the slider
    slider = syvelin.Unity.Gui.System.CreateSlider();
    slider.item.transform.parent = _base.item.transform;
    slider.text.text = String.Empty;

    _textValue = new syvelinGui3dMeshText();
    _textValue.Init();
    _textValue.transform.parent = _base.item.transform;
    _textValue.gameObject.name = "_textValue";
    _textValue.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
    _textValue.transform.localPosition = local;
    _textValue.anchor = TextAnchor.MiddleRight;
    _textValue.overflow = false;

    _textValue.Update();

    // A slider value of 20 shows "20°C"; with UseFahrenheit set, the value is first converted by
    // msUtility.temperatureUnit and shown with "°F".
    slider.onChangeCallback = delegate(syvelinIGui3dSliderProController sender)
    {
      if (msUtility.UseFahrenheit)
      {
        _textValue.text = msUtility.temperatureUnit(sender.value).ToString() + "°F";
      }
      else
      {
        _textValue.text = sender.value.ToString() + "°C";
      }
      _textValue.Update();
    };


    slider.SetPosition(0.5f);


    // The raw value is written here with no unit; the suffix appears once onChangeCallback runs.
    _textValue.text = slider.value.ToString();


    slider.text.Update();

    _lines = new syvelinGui3dMeshChart();
    _lines.Init();
    _lines.gameObject.name = "_lines";
    _lines.gameObject.transform.parent = _base.item.transform;
    _lines.gameObject.transform.localPosition = local;
    _lines.gameObject.transform.Rotate(0, 0, 90);
    _lines.eType = EChartType.MixedLine;

    _lines.color = Color.black;

    // Both chart points start at zero with white colours; update_presentation fills in the real
    // positions.
    for (int i = 0; i < _linesColors.Length; i++)
    {
      _linesColors[i] = Color.white;
      _linesPoints[i] = Vector3.zero;
    }
  }

  public void onDestroy()
  {
    _textValue.Term();
    _base.onDestroy();
    _lines.Term();
  }

  private void onScreenChanged(float w, float h)
  {
    update_presentation();
  }

  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    int layer;

    layer = oObj.layer;

    _base.item.layer = layer;
    slider.item.layer = layer;
    _base.item.layer = layer;

    _lines.gameObject.layer = layer;

    _textValue.gameObject.layer = layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  private void onTransparencyChanged(float transparency)
  {
    // The chained assignment gives the value text and the background the same transparency.
    _textValue.transparency = _base.item.transparency = _base.item.transparency = transparency;
  }

  void update_presentation()
  {
    // The value text's container matches the row size, so MiddleRight anchors it to the row's
    // right edge.
    _textValue.containerSize = _base.item.size;

    _textValue.anchor = TextAnchor.MiddleRight;
    _textValue.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
    // The shift comes from the label's width, not the value's: a label 0.4 wide moves the value
    // 0.1 in from the right edge.
    _textValue.offset = new Vector3(-_base.text.textBounds.size.x / 4, 0f);
    _textValue.Update();

    _base.text.anchor = TextAnchor.MiddleLeft;
    _base.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
    _base.text.offset = new Vector3(_base.text.textBounds.size.x / 4, 0f);
    _base.text.Update();

    // Slider width is the row width minus four label widths: a row 4 wide with a label 0.5 wide
    // gives a slider 2 wide, placed at x = 0.5 and as tall as the row.
    slider.item.size = new Vector3(_base.item.size.x - _base.text.textBounds.size.x * 4, _base.item.size.y, _base.item.size.z);
    // The y term is zero while the slider keeps the row height set on the line above.
    slider.item.transform.localPosition = new Vector3(_base.text.textBounds.size.x, -(_base.item.size.y - slider.item.size.y), slider.item.transform.localPosition.z);



    // update the points
    _linesPoints[0].x = 0;
    _linesPoints[0].y = 0;
    // The line runs from x = 0 to the row width at y = 0 in the chart's local space.
    _linesPoints[1].x = _base.item.size.x;
    _linesPoints[1].y = 0;



    // Both arrays are handed over again on every layout pass, so size changes redraw the line.
    _lines.SetMixedLine(_linesPoints, _linesColors);

    _lines.Update();

  }

}
