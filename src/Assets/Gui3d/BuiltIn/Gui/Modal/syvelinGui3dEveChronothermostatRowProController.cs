/*
 * A list row with an on/off switch and a settings button: it wraps a row controller for the
 * background, label and item, and creates two buttons parented to the owning GameObject. Clicking
 * the switch flips _switchState, raises the value-change callback, then swaps the icon atlas and
 * tint. setValue applies a state and its icon without raising anything. The settings button only
 * raises onChronothermostatPopUpClick. update_presentation, run on Update and on screen and size
 * changes, sizes both buttons to half a row height and places them at the row's right end.
 */
using System;
using UnityEngine;

public class syvelinGui3dEveChronothermostatRowProController : syvelinIGui3dBaseController, syvelinIGui3dEveChronothermostatRowProController
{

  /// <summary>
  /// Kept so onAwake can parent the buttons to its GameObject.
  /// </summary>
  private UnityEngine.MonoBehaviour _behaviour;

  private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

  private syvelinIGui3dButtonProController _switch;

  private syvelinIGui3dButtonProController _chronothermostatButton;

  /// <summary>
  /// The switch's state of record; getValue reads it, and the click handler copies it into the
  /// button's selected flag.
  /// </summary>
  private bool _switchState;

  private syvelinGui3dEveChronothermostatRowProEvent _onValueChangeCallback;
  private syvelinGui3dEveChronothermostatRowProEvent _onChronothermostatPopUpClick;
  private float _zHeight;

  public syvelinGui3dEveChronothermostatRowProEvent onValueChangeCallback
  {
    get
    {
      return _onValueChangeCallback;
    }
    set
    {
      _onValueChangeCallback = value;
    }
  }

  public syvelinGui3dEveChronothermostatRowProEvent onChronothermostatPopUpClick
  {
    get
    {
      return _onChronothermostatPopUpClick;
    }
    set
    {
      _onChronothermostatPopUpClick = value;
    }
  }

  /// <summary>
  /// Alias of onValueChangeCallback sharing the same field, so setting either one replaces the
  /// handler of both.
  /// </summary>
  public syvelinGui3dEveChronothermostatRowProEvent onStateChangeCallback
  {
    get
    {
      return _onValueChangeCallback;
    }
    set
    {
      _onValueChangeCallback = value;
    }
  }

  /// <summary>
  /// Alias of onChronothermostatPopUpClick sharing the same field.
  /// </summary>
  public syvelinGui3dEveChronothermostatRowProEvent onClickSettingCallback
  {
    get
    {
      return _onChronothermostatPopUpClick;
    }
    set
    {
      _onChronothermostatPopUpClick = value;
    }
  }

  public syvelinGui3dEveRowProEvent onClick
  {
    get
    {
      return _baseItem.onClickedCallback;
    }
    set
    {
      _baseItem.onClickedCallback = value;
    }
  }

  public bool isFeedbackBarVisible
  {
    get
    {
      return _baseItem.isFeedbackBarVisible;
    }
    set
    {
      _baseItem.isFeedbackBarVisible = value;
    }
  }

  public bool isArrowSubMenuVisible
  {
    get
    {
      return _baseItem.isArrowSubMenuVisible;
    }
    set
    {
      _baseItem.isArrowSubMenuVisible = value;
    }
  }

  public syvelinGui3dEveRowProController baseItemRow
  {
    get
    {
      return _baseItem;
    }
  }

  public syvelinIGui3dItem item
  {
    get
    {
      return _baseItem.item;
    }
  }

  public syvelinIGui3dMeshText text
  {
    get
    {
      return _baseItem.text;
    }
  }

  public float zHeight
  {
    get
    {
      // Holds the -0.001 depth set at the end of onAwake, and 0 before that.
      return _zHeight;
    }
  }

  //
	// MonoBehaviours
	//

  public void Update()
  {
    update_presentation();
  }

  //
	// ISyvelinGui3dBaseController
	//

	public void onAwake(MonoBehaviour behaviour)
	{
    _behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;

    _baseItem.onAwake(behaviour);
    _baseItem.item.onScreenChangedCallback += onScreenChanged;
    _baseItem.item.onLayerChangedCallback += onLayerChanged;
    _baseItem.item.onSizeChangedCallback += onSizeChanged;
    _baseItem.item.onTransparencyCallback += onTransparencyChanged;

    _baseItem.text.anchor = TextAnchor.MiddleLeft;

    _baseItem.item.mesh.textureSize = new Vector2(1f, 2f);

    // Local depth given to both child buttons.
    Vector3 local = new Vector3(0, 0, -0.001f);  





    // switch
    _switch = syvelin.Unity.Gui.System.CreateButton();
    _switch.item.gameObject.transform.parent = oObj.transform;
    // Only z is set here; update_presentation places x and y.
    _switch.item.gameObject.transform.localPosition = new Vector3(_switch.item.gameObject.transform.localPosition.x, _switch.item.gameObject.transform.localPosition.y, local.z);

    _switch.text.text = String.Empty;
    _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
    // Get returns the named sprite's UV rectangle, with size in x,y and offset in z,w, as the next
    // two lines unpack it.
    Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
    _switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
    _switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);

    _switch.toggle = true;
    _switch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    };
    _switch.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
    {
      // State and selected flag change before the callback fires, so a listener calling getValue
      // sees the new state; the icon swap follows the callback.
      _switchState = !_switchState;
      sender.selected = _switchState;

      if (_onValueChangeCallback != null)
      {
        _onValueChangeCallback(this);
      }

      if (_switchState)
      {
        _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
        transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("circle");
        _switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        _switch.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
      }
      else
      {
        _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
        _switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        _switch.item.mesh.color = Color.white;
      }
    };




    // _chronothermostatButton
    _chronothermostatButton = syvelin.Unity.Gui.System.CreateButton();
    _chronothermostatButton.item.gameObject.transform.parent = oObj.transform;
    _chronothermostatButton.item.gameObject.transform.localPosition = new Vector3(_chronothermostatButton.item.gameObject.transform.localPosition.x, _chronothermostatButton.item.gameObject.transform.localPosition.y, local.z);
    
    _chronothermostatButton.text.text = String.Empty;
    _chronothermostatButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveChronothermostatTexture;
    _chronothermostatButton.item.mesh.color = Color.white;

    _chronothermostatButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    };
    _chronothermostatButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
    {
      if (_onChronothermostatPopUpClick != null)
      {
        _onChronothermostatPopUpClick(this);
      }
    };

    // Set only after both buttons exist, so zHeight reads 0 until onAwake finishes.
    _zHeight = local.z;
	}





	public void onDestroy()
	{
    _baseItem.onDestroy();
	}

  private void onScreenChanged(float w, float h)
  {
    update_presentation();
  }

  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    // The chained assignment gives the settings button, the switch and the row the layer of the
    // object that changed.
    _chronothermostatButton.item.layer = _switch.item.layer = _baseItem.item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  private void onTransparencyChanged(float transparency)
  {
    _chronothermostatButton.item.transparency = _switch.item.transparency = _baseItem.item.transparency = transparency;
  }

  void update_presentation()
  {
    // Switch
    var _itemSize = _baseItem.item.size;

    _switch.item.size = new Vector3((_itemSize.x * 0.06f), (_itemSize.x * 0.06f), 0f);
    var local1 = _switch.item.gameObject.transform.localPosition;
    // This size replaces the one set two lines above: a square half the row-0 height on each side.
    _switch.item.size = new Vector3(msUtility.CalculateHeightRow(0) / 2, msUtility.CalculateHeightRow(0) / 2, 0);
    // x is the row width minus 1.5 switch widths and y is -h/2 + s/2: a row 10 by 1 with s = 0.5
    // gives (9.25, -0.25).
    _switch.item.gameObject.transform.localPosition = new Vector3(_itemSize.x - _switch.item.size.x - _switch.item.size.x * 0.5f, -_itemSize.y / 2f + _switch.item.size.y / 2f, local1.z);
    _chronothermostatButton.item.size = _switch.item.size;
    // x is the row width minus three switch widths, so the same row gives 8.5, 0.75 left of the
    // switch.
    _chronothermostatButton.item.transform.localPosition = new Vector3(_itemSize.x - _switch.item.size.x * 2f - _switch.item.size.x, -_itemSize.y / 2f + _chronothermostatButton.item.size.y / 2f, local1.z);
  }

  /// <summary>
  /// Sets state and icon without raising onValueChangeCallback and without touching the button's
  /// selected flag.
  /// </summary>
  public void setValue(bool value)
  {
    _switchState = value;
    if (value)
    {
      _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
      Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("circle");
      _switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
      _switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
      _switch.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
    }
    else
    {
      _switch.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
      Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
      _switch.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
      _switch.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
      _switch.item.mesh.color = Color.white;
    }
  }

  public bool getValue()
  {
    return _switchState;
  }

}
