/*
 * Adds a right-aligned value text to an event row. The controller wraps a
 * syvelinGui3dEveRowProController, which supplies the row's item, label, feedback bar and arrow,
 * and builds an extra mesh text under the same GameObject. onAwake must run first: it wakes the
 * base row, subscribes to the base item's screen, layer, size and transparency events, and creates
 * the text. Those events keep the text's layer and transparency matched to the row. They also
 * re-run update_presentation, which sizes and places the text from the row height and the item
 * size. Click handlers pass through to the base row, and SetValue and GetValue write and read the
 * text.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowInfoProController: syvelinIGui3dBaseController
{
  bool isFeedbackBarVisible {set; get;}
  bool isArrowSubMenuVisible {set; get;}

  syvelinGui3dEveRowSwitchProEvent onValueChangeCallback {set; get;}
  syvelinGui3dEveRowProEvent onClickedCallback {set; get;}

  string GetValue();
  void SetValue(string newValue);
  syvelinGui3dEveRowProController baseItemRow { get; }
  syvelinGui3dEveRowProEvent onClick {set; get;}
}

public class syvelinGui3dEveRowInfoProController: syvelinIGui3dBaseController, syvelinIGui3dEveRowInfoProController
{
  private MonoBehaviour _behaviour = null;

  private syvelinGui3dMeshText _info = null;

  private float _zHeight = 0.0f;
  
  private syvelinGui3dEveRowSwitchProEvent _onValueChangeCallback = null;
  private syvelinGui3dEveRowProEvent _onClickedCallback = null;

  /// <summary>
  /// Created with the controller, so baseItemRow always returns this same instance; it is only set
  /// up once onAwake calls its onAwake.
  /// </summary>
  private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

  public syvelinGui3dEveRowInfoProController()
  {
  }

  public syvelinGui3dEveRowProController baseItemRow
  {
    get {
      return _baseItem;
    }
  }

  public syvelinIGui3dItem item
  {
    get {
      return _baseItem.item;
    }
  }

  public syvelinIGui3dMeshText text
  {
    get {
      return _baseItem.text;
    }
  }
  
  public float zHeight
  {
    get {
      return _zHeight;
    }
  }
  
  public bool isFeedbackBarVisible
  {
    get {
      return _baseItem.isFeedbackBarVisible;
    }
    set {
      _baseItem.isFeedbackBarVisible = value;
    }
  }
  
  public bool isArrowSubMenuVisible
  {
    get {
      return _baseItem.isArrowSubMenuVisible;
    }
    set {
      _baseItem.isArrowSubMenuVisible = value;
    }
  }
  
  public syvelinGui3dEveRowSwitchProEvent onValueChangeCallback
  {
    set {
      _onValueChangeCallback = value;
    }
    get {
      return _onValueChangeCallback;
    }
  }
 
  public syvelinGui3dEveRowProEvent onClickedCallback
  {
    set {
      // Removes the handler set here before adding the new one, so only the latest one is chained
      // onto the base row; assigning null just removes the old one.
      _baseItem.onClickedCallback -= _onClickedCallback;
      _onClickedCallback = value;
      _baseItem.onClickedCallback += _onClickedCallback;
    }
    get {
      return _onClickedCallback;
    }
  }

  public syvelinGui3dEveRowProEvent onClick
  {
    set {
      // Replaces the base row's whole click delegate, including any handler chained through
      // onClickedCallback.
      _baseItem.onClickedCallback = value;
    }
    get {
      return _baseItem.onClickedCallback;
    }
  }

  public void Update()
  {
    update_presentation();
  }
  
  public void onAwake(MonoBehaviour behaviour)
  {
    _behaviour = behaviour;
    GameObject oObj = _behaviour.gameObject;

    Vector3 position = Vector3.zero;
    
    _baseItem.onAwake(behaviour);
    
    _baseItem.item.onScreenChangedCallback += onScreenChanged;
    _baseItem.item.onLayerChangedCallback += onLayerChanged;
    _baseItem.item.onSizeChangedCallback += onSizeChanged;
    _baseItem.item.onTransparencyCallback += onTransparencyChanged;
    
    // The value text sits 0.001 lower on z than the row root, and zHeight reports that offset.
    position.z = -0.001f;
  
    _info = new syvelinGui3dMeshText();
    _info.Init();
    _info.gameObject.name = "info";
    _info.text = string.Empty;
    _info.color = syvelinGui3dSystem.skin.textColor;
    _info.transform.parent = oObj.transform;
    _info.transform.localPosition = position;
      
    _info.anchor = TextAnchor.MiddleRight;

    _info.Update();
  
    _zHeight = position.z;
  }
  
  public void onDestroy()
  {
    _baseItem.onDestroy();
    
    _info.Term();
  }
  
  private void onScreenChanged(float w, float h)
  {   
    update_presentation();  
  }
  
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {    
    _info.gameObject.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  private void onTransparencyChanged(float transparency)
  {
    _info.transparency = transparency;
  }

  private void update_presentation()
  {
    Vector3 baseSize = _baseItem.item.size;

    // With H as the result of msUtility.CalculateHeightRow(0.0f), the font is 0.3 H. With the
    // MiddleRight anchor, x is H/2.5 short of the item width and y is half the item height down.
    // Example: H 50 and size 400 x 50 give font 15 and offset (380, -25, z).
    _info.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
    _info.offset = new Vector3(_baseItem.item.size.x - msUtility.CalculateHeightRow(0.0f) / 2.5f, -baseSize.y / 2.0f, baseSize.z);
    
    _info.Update();
  }

  public void SetValue(string newValue)
  {
    _info.text = newValue;
    _info.Update();
  }

  public string GetValue()
  {
    return _info.text;
  }
}
