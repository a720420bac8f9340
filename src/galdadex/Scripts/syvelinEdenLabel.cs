using UnityEngine;

using syvelin.Eden;

/// <summary>
/// Static label with no Eden parameter; only view data changes it.
/// </summary>
public class syvelinEdenLabel : MonoBehaviour
{
  private syvelinIGui3dButtonController _btn = null;
  private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui ();

  // Costruttore.
  public syvelinEdenLabel () {}
  
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

  // Awake is called when the script instance is being loaded.
  void Awake ()
  {
    useGUILayout = false;
    
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;

    // component gui.
    _componentGui.onViewCallback += delegate(uint prmID, object value)
    {
      _componentGui.SetHideData (prmID, value);
      _componentGui.SetInteractiveData (prmID, value);
      // No parameter means no pending reply, so it refreshes directly without a waiting state.
      refresh_gui ();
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
 
  // refresh.
  void refresh_gui ()
  {
    // text.
    syvelinGui3dMeshTextGraphicState oState = _btn.text.GetGraphicState (0);

    if (oState != null)
    {
      // aggiorno lo stato grafico.
      _btn.text.SetGraphicState (0);
    }

    // stati del controllo.
    switch (_componentGui.viewMode)
    {          
      case syvelinEEdenConponentGuiViewMode.Hidden:
        _btn.item.isActive = false; // non solo nascosto.
        break;
        
      default:
        // isHide makes only the text transparent and keeps the item active; Hidden deactivates the
        // item.
        _btn.text.transparency = (_componentGui.isHide) ? syvelinAlignUtility.ETransparencyMode.TransparentText : syvelinAlignUtility.ETransparencyMode.Opaque;
        break;
    }
  }
}
