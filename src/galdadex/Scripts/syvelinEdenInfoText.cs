/*
 * Shows a string received through the Eden controller as the button's text. When text formats are
 * set and the string parses as a number, the value can be scaled and given a suffix. Awake makes
 * the button non-interactive, adds a size-following background and subscribes to data and view
 * changes; both lead to refresh_status. refresh_status dims the button during a pending response
 * and otherwise calls refresh_gui. refresh_gui lays the text out for TextOnly or default mode,
 * applies graphic state 0 and the background tint, and then sets visibility.
 */
using UnityEngine;
using System.Globalization;

using syvelin.Eden;

public class syvelinEdenInfoText : MonoBehaviour
{
  private syvelinIGui3dButtonController _btn = null;
  private syvelinIGui3dButtonController _background = null;

  private syvelinEdenParameterController _edenController = new syvelinEdenParameterController ();
  private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui ();

  // Costruttore.
  public syvelinEdenInfoText () {}

  public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

  
  // Awake is called when the script instance is being loaded.
  void Awake ()
  {
    useGUILayout = false;
    
    _edenController.onDataCallback += syvelin_eden_OnData;
    
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;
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
    string value = iFrame.GetAsString ();

    // formatto il testo.
    if (_componentGui.textFormats.Count > 0)
    {
      string sText = value;
      double oValue = 0;

      // If parsing fails, the raw string is shown unchanged.
      if (syvelin.Utility.StringToDouble (value, out oValue))
      {
        double sign = (oValue < 0) ? -1 : 1;

        // Counts digits in the integer part of the absolute value, e.g. -1234567.8 gives 1234567,
        // so 7 digits, and 0.5 gives 1.
        byte digits = (byte) ((long) (oValue*sign)).ToString ().Length;
      
        syvelinEdenConponentGui.TextFormat oTextFormat = null;
      
        // cerco il textFormat per il quale il valore ricade nell'intervallo indicato.
        // (es: "3": milioni, "[3 - 5]": milioni, "[4 - +[": milioni).  
        for (int i = 0;  i < _componentGui.textFormats.Count; i++)
        {
          syvelinEdenConponentGui.TextFormat oFormat = _componentGui.textFormats [i];
          syvelinEdenConponentGui.TextFormat oNextFormat = null;

          // The list is read as sorted by ascending digits: format i matches when digits fall in
          // [its digits, the next format's digits), and the last format has no upper bound. With
          // formats at 4 and 7 digits, 12345 picks the first, 1234567 the second, and 123 neither.
          if (i < _componentGui.textFormats.Count - 1)
          {
            oNextFormat = _componentGui.textFormats [i + 1];
          }
        
          if (oNextFormat == null)
          {
            if (digits >= oFormat.digits)
            {
              oTextFormat = oFormat;
              break;
            }
          }
          else
          {
            if ((digits >= oFormat.digits) && (digits < oNextFormat.digits))
            {
              oTextFormat = oFormat;
              break;
            }
          }
        }

        // Without a matching format the raw string is kept.
        if (oTextFormat != null)
        {
          oValue /= oTextFormat.divisor;
          // Divides by the divisor and formats with N and the format's decimal count, in the
          // culture from syvelinGui3dMeshText.locale, then appends a space and the suffix. For
          // example, a divisor of 1000000, 2 decimals and suffix M turn 1234567 into 1.23 M in an
          // English culture.
          sText = oValue.ToString ("N" + oTextFormat.decimals, CultureInfo.GetCultureInfo (syvelinGui3dMeshText.locale)) + " " + oTextFormat.suffix;
        }
      }

      // The text is set even when no format applied.
      _btn.text.text = sText;
    }
    else
    {
      _btn.text.text = value;
    }

    refresh_status ();
  }

  // stati del bottone.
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
    _btn.text.color = oColor;
  }

  void refresh_gui ()
  {
    // reset stati del testo.
    Color color = _btn.text.color;
    // Restores the text alpha lowered by waiting_state.
    color.a = 1.0f;
    _btn.text.color = color;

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
        _btn.item.mesh.isEmpty = false;
        _btn.item.isInteractive = false;
        _btn.item.mesh.Update ();
        
        _btn.text.anchor = TextAnchor.LowerCenter;
        // Moves the text down by its own height below the lower-centre anchor.
        _btn.text.offset = new Vector3 (
          0.0f, 
          -_btn.text.textBounds.size.y, 
          0.0f
        );

        _background.item.mesh.isTrasparent = false;
        break;
    }

    // aggiorno le dimensioni del testo del box.
    _btn.text.Update ();

    // mesh.
    int itemIndex = 0;
    // The state index is always 0 here, because the received value is text.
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
   
    switch (_componentGui.viewMode)
    {          
      case syvelinEEdenConponentGuiViewMode.Hidden:
        // Hidden turns the item off entirely.
        _btn.item.isActive = false;
        break;
        
      default:
        _btn.item.isActive = !_componentGui.isHide;

        if (!_componentGui.isInteractive)
        {
          // When not interactive, both text and mesh take the disabled colour.
          _btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
        }
        break;
    }
  }

  void refresh_status ()
  {
    if (_edenController.waitingResponse)
    {
      waiting_state();
    }
    else
    {
      refresh_gui ();
    }
  }
}
