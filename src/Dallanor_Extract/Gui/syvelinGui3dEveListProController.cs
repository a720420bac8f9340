// back arrow, bar, icon, title and list
using UnityEngine;

public interface syvelinIGui3dEveListProController: syvelinIGui3dBaseController
{
  syvelinIGui3dListProController list {set; get;}
  
  syvelinGui3dMesh icon {set; get;}
  
  syvelinIGui3dMeshText title {get;}
  
  float barHeight {get;}
  
  syvelinGui3dEveBackBarProEvent onBackCallback {set; get;}
}

public class syvelinGui3dEveListProController: syvelinIGui3dBaseController, syvelinIGui3dEveListProController
{
  /// <summary>
  /// Background button that is the root of the layout; the bar and the list are parented under its
  /// item.
  /// </summary>
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
  
  private syvelinIGui3dListProController _list = null;
  private syvelinIGui3dButtonProController _bar = null;
  
  private syvelinGui3dMesh _back = null;
  private syvelinGui3dMesh _icon = null;

  /// <summary>
  /// Chart mesh holding one two-point line taken from _linesPoints and _linesColors, refilled on
  /// each layout pass.
  /// </summary>
  private syvelinGui3dMeshChart _lines = null;

  /// <summary>
  /// Set to -0.004 by onAwake and added to the base zHeight to report the depth of the children.
  /// </summary>
  private float _zHeight = 0.0f;

  private syvelinGui3dEveBackBarProEvent _onBackCallback = null;

  private Vector3[] _linesPoints = new Vector3[2];
  private Color[] _linesColors = new Color[2];
  
  public syvelinGui3dEveListProController()
  {
  }
  
  public syvelinIGui3dListProController list
  {
    get {
      return _list;
    }
    set {
      _list = value;
    }
  }
  
  public syvelinGui3dMesh icon
  {
    get {
      return _icon;
    }
    set {
      _icon = value;
    }
  }
  
  public syvelinIGui3dMeshText title
  {
    get {
      return _bar.text;
    }
  }
  
  /// <summary>
  /// Reads the bar's current height, which update_presentation sets to the row height.
  /// </summary>
  public float barHeight
  {
    get {
      return _bar.item.size.y;
    }
  }
  
  public syvelinIGui3dItem item
  {
    get {
      return _base.item;
    }
  }
  
  public syvelinIGui3dMeshText text
  {
    get {
      return _base.text;
    }
  }
  
  public float zHeight
  {
    get {
      return _base.zHeight + _zHeight;
    }
  }
  
  public string label
  {
    get {
      return _base.text.text;
    }
    set {
      _base.text.text = value;
    }
  }

  public syvelinGui3dEveBackBarProEvent onBackCallback
  {
    set {
      _onBackCallback = value;
    }
    get {
      return _onBackCallback;
    }
  }

  public void Update()
  {
    _base.Update();
    update_presentation();
  }
  
  /// <summary>
  /// Must run before the other members are used. It builds base → bar (z -0.014) → back arrow, icon
  /// and line chart, and base → list (z -0.001). It also wires the base item's events to the
  /// layout, layer and transparency handlers.
  /// </summary>
  public void onAwake(MonoBehaviour behaviour)
  {
    _base.onAwake(behaviour);
    
    _base.item.name = "eveRowList";
    
    _base.onGfxStateCallback += onGfxState;
    
    _base.item.onScreenChangedCallback += onScreenChanged;
    _base.item.onLayerChangedCallback += onLayerChanged;
    _base.item.onSizeChangedCallback += onSizeChanged;
    _base.item.onTransparencyCallback += onTransparencyChanged;

    _base.text.anchor = TextAnchor.MiddleLeft;
    _base.text.Update();
    
    // The background takes no input; the back action comes from the bar's click.
    _base.item.isInteractive = false;

    _base.item.transform.localPosition = new Vector3(_base.item.transform.localPosition.x, _base.item.transform.localPosition.y, 0.001f);
    _base.text.text = string.Empty;

    _base.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};

    _base.item.mesh.texture = null;
    _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveListBackgroundColor;
    
    // offset.z steps down 0.001 before each group, reaching -0.003 for the arrow and -0.004 for
    // the icon and lines. The bar and list take only offset's x and y, both 0, with fixed z
    // values.
    Vector3 offset = Vector3.zero;
  
    offset.z -= 0.001f;
  
    _bar = syvelin.Unity.Gui.System.CreateButton();
    _bar.item.transform.parent = _base.item.transform;
    _bar.item.name = "bar";
    _bar.onGfxStateCallback += onGfxState;
    _bar.text.anchor = TextAnchor.MiddleLeft;
    _bar.item.transform.localPosition = new Vector3(offset.x, offset.y, -0.014f);
    
    _bar.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
    
    _bar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
    _bar.item.mesh.color = Color.white;
    
    _bar.text.overflow = false;
    
    _bar.text.Update();
    
    offset.z -= 0.001f;

    _list = syvelin.Unity.Gui.System.CreateList();
    // The list's own mesh is marked empty, it lays out vertically, and its scroll bar is active.
    _list.item.mesh.isEmpty = true;
    _list.horizontal = false;
    _list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
    _list.scrollBar.item.isActive = true;
    _list.outline = false;
    
    _list.item.name = "list";
    _list.item.transform.parent = _base.item.transform;
    _list.item.transform.localPosition = new Vector3(offset.x, offset.y, -0.001f);
    
    _list.item.mesh.Update();

    offset.z -= 0.001f;

    // arrow back on the bar
    GameObject obj = new GameObject("arrowBack");
    obj.transform.parent = _bar.item.transform;
    obj.transform.localPosition = offset;
    
    _back = new syvelinGui3dMesh();
    _back.Init(obj);
    _back.gameObject.name = "backArrow";
    _back.color = Color.white;
    _back.texture = syvelin.Unity.Gui.System.skin.icons.texture;
    // The atlas entry holds the region size in x,y and its offset in z,w; the right arrow is
    // turned 180 degrees in UV to point back.
    Vector4 info = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
    _back.textureSize = new Vector2(info.x, info.y);
    _back.textureOffset = new Vector2(info.z, info.w);
    _back.RotateUV(180.0f);
    _back.Update();

    // Any click on the bar, not only on the arrow, raises onBackCallback with this controller;
    // nothing happens while it is unset.
    _bar.onClickedCallback = delegate(syvelinIGui3dButtonProController sender) {
      if (_onBackCallback != null)
      {
        _onBackCallback(this);
      }
    };

    offset.z -= 0.001f;

    // icon
    obj = new GameObject("icon");
    obj.transform.parent = _bar.item.transform;
    obj.transform.localPosition = offset;
    
    _icon = new syvelinGui3dMesh();
    _icon.Init(obj);
    _icon.gameObject.name = "icon";
    _icon.Update();
    
    // lines
    _lines = new syvelinGui3dMeshChart();
    _lines.Init();
    _lines.gameObject.name = "_lines";
    _lines.gameObject.transform.parent = _bar.item.transform;
    _lines.gameObject.transform.localPosition = offset;
    
    _lines.gameObject.transform.Rotate(0.0f, 0.0f, 90.0f);
    _lines.eType = EChartType.MixedLine;
    _lines.color = Color.grey;
    // Both chart points start at zero with white colours; update_presentation fills in the real
    // coordinates.
    for (int i = 0; i < _linesColors.Length; ++i)
    {
      _linesColors[i] = Color.white;
      _linesPoints[i] = Vector3.zero;
    }

    _zHeight = offset.z;
  }

  public void onDestroy()
  {
    _base.onDestroy();
    _icon.Term();
    _back.Term();
    _lines.Term();
  }

  private void onScreenChanged(float w, float h)
  {   
    update_presentation();  
  }
  
  /// <summary>
  /// Layer changes on the root are copied to every child built in onAwake, so all of them share the
  /// root's layer.
  /// </summary>
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    int layer = oObj.layer;
    
    _bar.item.layer = layer;
    _lines.gameObject.layer = layer;
    _list.item.layer = layer;
    _icon.gameObject.layer = layer;
    _back.gameObject.layer = layer;
  }
  
  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }
  
  private void onTransparencyChanged(float transparency)
  {
    // Transparency is copied to the bar, line chart and list items.
    _bar.item.transparency = _lines.transparency = _list.item.transparency = transparency;
  }
  
  /// <summary>
  /// Lays out the bar and list from the root size and H = msUtility.CalculateHeightRow(0.0f).
  /// Example with a root of 400 x 600 and H 50: the bar is 400 x 50 and the list is 400 x 550 at y
  /// -50. The arrow is 12.5 wide, the icon is a 37.5 square at x 356.25, y -6.25, the title offset
  /// is 15, and the line runs (0,-50) to (400,-50).
  /// </summary>
  private void update_presentation()
  {
    float width = _base.item.size.x;
   
    _bar.item.size = new Vector3(width, msUtility.CalculateHeightRow(0.0f), _bar.item.size.z);
    
    _list.item.size = new Vector3(width, _base.item.size.y - _bar.item.size.y, _base.item.size.z);
    _list.item.transform.localPosition = new Vector3(0.0f, -_bar.item.size.y, _list.item.transform.localPosition.z);

    _back.size = new Vector3(msUtility.CalculateHeightRow(0.0f) / 4.0f, _bar.text.textBounds.size.y, 0.0f);
    // Centres the arrow vertically within the bar's height, which extends below its origin.
    _back.gameObject.transform.localPosition = new Vector3(0.0f, -(_bar.item.size.y - _back.size.y) / 2.0f, _back.gameObject.transform.localPosition.z);

    _icon.size = new Vector3(_bar.item.size.y * 0.75f, _bar.item.size.y * 0.75f, 0.0f);
    _icon.gameObject.transform.localPosition = new Vector3(_bar.item.size.x - _icon.size.x - msUtility.CalculateHeightRow(0.0f) / 8.0f, -(_bar.item.size.y - _icon.size.y )/ 2.0f, _icon.gameObject.transform.localPosition.z);

    _bar.text.offset = new Vector3(_back.size.x * 1.2f, 0.0f, 0.0f);
    _bar.text.Update();

    _back.Update();
    _icon.Update();
    
    _linesPoints[0].x = 0.0f;
    _linesPoints[0].y = -_bar.item.size.y;
    _linesPoints[1].x = _bar.item.size.x;
    _linesPoints[1].y = -_bar.item.size.y;
    _lines.SetMixedLine(_linesPoints, _linesColors);
    _lines.Update();

    // The title's container is the bar width minus the icon width, and the text is rebuilt again
    // so it uses that container.
    _bar.text.containerSize = new Vector3(_bar.item.size.x - _icon.size.x, _bar.item.size.y);
    _bar.text.Update();
  }
  public void AddItem(syvelinIGui3dBaseController item)
  {
    // Forwards to the inner list with null as its second argument.
    _list.AddItem(item, null);
  }

  public void RemoveAllItems(bool destroy = true)
  {
    // destroy defaults to true and is passed to the list unchanged.
    _list.RemoveAllItems(destroy);
  }

  private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
  {
  }
}
