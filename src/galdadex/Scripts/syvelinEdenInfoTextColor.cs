/*
 * A read-only indicator whose received byte selects the graphic state of both the button's mesh
 * and its text. Awake makes the button non-interactive, adds a size-following background and
 * subscribes to data and view changes; both lead to refresh_status, which dims the button during a
 * pending response and otherwise calls refresh_gui. refresh_gui lays the text out by view mode,
 * applies the mesh and text states for the current value, tints the background when enableCircle
 * is set, and then sets visibility.
 */
using UnityEngine;

using syvelin.Eden;

public class syvelinEdenInfoTextColor : MonoBehaviour
{
  private syvelinIGui3dButtonController _btn = null;
  private syvelinIGui3dButtonController _background = null;
  
  /// <summary>
  /// Starts at 0, so Start shows state 0 until the first frame arrives.
  /// </summary>
  private byte _value = 0;

  private syvelinEdenParameterController _edenController = new syvelinEdenParameterController ();
  private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui ();

  // Costruttore.
  public syvelinEdenInfoTextColor () {}
  
  public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

  // Awake is called when the script instance is being loaded.
  void Awake ()
  {
    useGUILayout = false;
    
    _edenController.onDataCallback += syvelin_eden_OnData;
    
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;
    // Display only, so the button takes no input.
    _btn.item.isInteractive = false;

    /// create the background.
    _background = syvelinGui3dSystem.Create3dButton().syvelinController;
    _background.item.gameObject.name = "_background";
    _background.item.transform.parent = transform;
    // The small local z offset keeps the background off the button's plane.
    _background.item.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.01f);
    _background.item.isInteractive = false;
    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
    _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
    // Keeps the background the same size as the button.
    _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
      _background.item.size = newSize;
    };
  
    _background.item.isActive = false;

    // component gui.
    _componentGui.onViewCallback += delegate(uint prmID, object value)
    {
      // Hide and interactive data are set before the refresh reads them.
      _componentGui.SetHideData (prmID, value);
      _componentGui.SetInteractiveData (prmID, value);
      refresh_status ();
    };
  }

  // Start is called just before any of the Update methods is called the first time.
  void Start ()
  {
    refresh_gui ();
  }

  // Update is called once per frame.
  void Update ()
  {

  }
 
  void OnEnable ()
  {
    refresh_status ();
  }

  void OnDisable ()
  {
  }

  // Eden.
  void syvelin_eden_OnData (syvelin.Eden.IFrame iFrame)
  {
    // Each frame carries one unsigned byte that becomes the state index for both the mesh and the
    // text.
    byte value = iFrame.GetAsUChar();
    _value = value;
    refresh_status ();
  }

  // stati del bottone.
  /*
   * stati del controllo.
  */
  void waiting_state ()
  {
    Color oColor;
    
    // sfondo.
    oColor = _btn.item.mesh.color;
    oColor.a = 0.25f;
    _btn.item.mesh.color = oColor;

    // testo.
    oColor = _btn.text.color;
    oColor.a = 0.25f;
    // The text is dimmed along with the mesh while a response is pending.
    _btn.text.color = oColor;
  }

  void refresh_gui ()
  {
    // stati del controllo.
    switch (_componentGui.viewMode)
    {
      case syvelinEEdenConponentGuiViewMode.TextOnly:
        // TextOnly empties the mesh, anchors the text top-left and makes the background
        // transparent.
        _btn.item.mesh.isEmpty = true;
        _btn.item.isInteractive = false;
        _btn.item.mesh.Update ();

        _btn.text.anchor = TextAnchor.UpperLeft;
        _btn.text.offset = Vector3.zero;

        _background.item.mesh.isTrasparent = true;
        break;
      
      default:
        // The default branch sets only the text anchor and offset; mesh emptiness and background
        // transparency keep their earlier values.
        _btn.text.anchor = TextAnchor.LowerCenter;
        _btn.text.offset = new Vector3 (
          0.0f, 
          -_btn.text.textBounds.size.y, 
          0.0f
        );
        break;
    }

    // aggiorno le dimensioni del testo del box.
    _btn.text.Update ();

    // mesh.
    int itemIndex = _value;
    // If no state exists at this index, the mesh and background keep their colours.
    syvelinGui3dMeshGraphicState oState = _btn.item.mesh.GetGraphicState (itemIndex);

    if (oState != null)
    {
      // aggiorno lo stato grafico.
      _btn.item.mesh.SetGraphicState (itemIndex);

      // background.
      _background.item.isActive = _componentGui.enableCircle;

      if (_componentGui.enableCircle)
      {
        if (oState.isColored)
        {
          _btn.item.mesh.color = Color.white;
          _background.item.mesh.color = new Color (oState.color.r, oState.color.g, oState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
        }
        else
        {
          _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        }
      }
    }

    // text.
    syvelinGui3dMeshTextGraphicState oState2 = _btn.text.GetGraphicState (itemIndex);

    // The text state uses the same index, so a value with a mesh state but no text state changes
    // only the mesh.
    if (oState2 != null)
    {
      // aggiorno lo stato grafico.
      _btn.text.SetGraphicState (itemIndex);
    }

    // stati del controllo.
    switch (_componentGui.viewMode)
    {          
      case syvelinEEdenConponentGuiViewMode.Hidden:
        _btn.item.isActive = false; // non solo nascosto.
        break;
        
      default:
        // In non-Hidden modes the item's active flag follows isHide.
        _btn.item.isActive = !_componentGui.isHide;
        break;
    }
  }

  void refresh_status ()
  {
    if (_edenController.waitingResponse)
    {
      waiting_state ();
    }
    else
    {
      refresh_gui ();
    }
  }
}
