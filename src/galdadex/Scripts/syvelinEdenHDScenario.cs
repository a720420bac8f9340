/*
 * Shows a byte value on a 3D button, sends a new value through the Eden parameter controller when
 * the user acts on it, and redraws whenever data or view settings change. Awake wires the
 * callbacks: incoming frames store the received byte, and view changes update the hide and
 * interactive data first. It also creates a hidden buttons box and a background button that
 * follows the button's size. A click sends 1 directly in Classic and Hidden modes; in Modal mode
 * it shows the box over the button, and picking a box entry sends 1 and fades that entry.
 * refresh_status then chooses between a dimmed waiting look and refresh_gui.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using syvelin.Eden;

public class syvelinEdenHDScenario : MonoBehaviour
{
  private syvelinIGui3dButtonController _btn;
  private syvelinIGui3dButtonController _background;
  private syvelinIGui3dButtonsBoxController _controller;
  
  /// <summary>
  /// Last value sent or received; refresh_gui uses it as the index of the button mesh's graphic
  /// state.
  /// </summary>
  private byte _value;

  private syvelinEdenParameterController _edenController = new syvelinEdenParameterController ();
  private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui ();


  // Costruttore
  public syvelinEdenHDScenario () {}

  public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
  public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }


  // Awake is called when the script instance is being loaded.
  void Awake()
  {
    useGUILayout = false;
    
    _edenController.onDataCallback += syvelin_eden_OnData;
    
    // Needs a syvelinGui3dButton on the same GameObject, because the result is used straight away
    // with no null check.
    _btn = GetComponent<syvelinGui3dButton>().syvelinController;
    _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

    // create a buttonsBox.
    syvelinGui3dButtonsBox oBox = syvelinGui3dSystem.Create3dButtonsBox();
    oBox.transform.parent = transform;
    // World position with z one unit past the main camera's z.
    oBox.transform.position = new Vector3 (
      0.0f,
      0.0f,
      syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1.0f
    );
    _controller = oBox.syvelinController;
    _controller.onSelectCallback += syvelin_OnBox_Select;
    _controller.text.text = name;
    _controller.item.layer = _btn.item.layer;

    /// create the background for the scenario.
    _background = syvelinGui3dSystem.Create3dButton().syvelinController;
    _background.item.gameObject.name = "_background";
    _background.item.transform.parent = transform;
    // The small local z offset keeps the background off the button's own plane.
    _background.item.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.01f);
    _background.item.isInteractive = false;
    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
    _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
    // Keeps the background the same size as the button on every resize.
    _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
      _background.item.size = newSize;
    };

    // Stays off until refresh_gui turns it on, which happens when enableCircle is set.
    _background.item.isActive = false;

    // component gui.
    _componentGui.onViewCallback += delegate(uint prmID, object value)
    {
      // Hide and interactive data are stored before the refresh, so refresh_status reads the new
      // isHide and isInteractive values.
      _componentGui.SetHideData (prmID, value);
      _componentGui.SetInteractiveData (prmID, value);
      refresh_status ();
    };
  }

  // Start is called just before any of the Update methods is called the first time.
  void Start()
  {
    // The box is sized once and then hidden; only a Modal click shows it again.
    _controller.item.size = _controller.bestFitSize;
    _controller.item.isActive = false;
    refresh_gui ();
  }

  // Update is called once per frame.
  void Update()
  {

  }
 
  void OnEnable()
  {
    // Reapplies the waiting or normal look each time the component is enabled.
    refresh_status ();
  }

  void OnDisable()
  {
  }

  // Events
  void syvelin_OnBox_Select (syvelinIGui3dButtonController oBtn, int id)
  {
    // Sends 1 whatever entry id was picked; StopAllCoroutines cancels a fade still running before
    // a new one starts.
    set_value (1);  
    StopAllCoroutines();
    // The coroutine is started by its name string, so renaming co_fade_out would stop the fade
    // without any compile error.
    StartCoroutine ("co_fade_out", oBtn);
  }

  void syvelin_OnClicked (syvelinSelectionManager.SelectionData oData)
  {    
    // In read-only mode clicks change nothing.
    if (_componentGui.readOnly)
      return;

    _controller.DeselectAll ();

    switch (_componentGui.viewMode)
    {
      case syvelinEEdenConponentGuiViewMode.Classic:
      case syvelinEEdenConponentGuiViewMode.Hidden:
        set_value (1);
        break;

      // mostro la finestra di dialogo.
      case syvelinEEdenConponentGuiViewMode.Modal:
        
        _controller.item.gameObject.SetActive (true);
        _controller.text.text = name;
        _controller.item.size = _controller.bestFitSize;

        // scalo il pannello per fissare le sue dimensioni allo schermo.
        Vector3 oScale = _controller.item.transform.lossyScale;
        
        // Dividing local scale by lossy scale gives the box a world scale of about 1, e.g. parent
        // scale 2 and local 1 give lossy 2, so local becomes 0.5; a zero scale axis would divide
        // by zero.
        Vector3 oLocalScale = _controller.item.transform.localScale;
        oLocalScale.x /= oScale.x;
        oLocalScale.y /= oScale.y;
        oLocalScale.z /= oScale.z;

        _controller.item.transform.localScale = oLocalScale;

        _controller.item.AlignToScreen (syvelinAlignUtility.EMode.Center);

        Vector3 oPos = _btn.item.gameObject.GetComponent<Renderer>().bounds.center;
        // Subtracting half the width and adding half the height puts the box's centre on the
        // centre of the button's renderer bounds, with the box origin at its top-left.
        _controller.item.transform.position = new Vector3(oPos.x - _controller.item.size.x * 0.5f, oPos.y + _controller.item.size.y * 0.5f, 0);

        // Alignment is applied again so it acts on the new position.
        _controller.item.AlignToScreen (syvelinAlignUtility.EMode.Center);

        // z.
        Vector3 oNewZ = _controller.item.transform.position;
        oNewZ.z = 0.0f;
        _controller.item.transform.position = oNewZ;

        // When the modal region loses focus, syvelin_OnLostFocus hides the box.
        syvelinGui3dSystem.ShowModalRegionUnder (_controller.item, true, false, syvelin_OnLostFocus);
        syvelinGui3dSystem.SetBlurredBackground (_controller.item);
        break;
    }
  }

  void syvelin_OnLostFocus()
  {
    _controller.item.isActive = false;
    refresh_gui ();
  }

  // Eden.
  void syvelin_eden_OnData (syvelin.Eden.IFrame iFrame)
  {
    // The frame is read as one unsigned byte.
    byte value = iFrame.GetAsUChar();
    _value = value;
    refresh_status ();
  }

  // Methods.
  void set_value (byte value)
  {
    // The value is stored before sending, so the refresh draws it unless the controller reports a
    // pending response.
    _value = value;
    _edenController.SendValue (_value);

    refresh_status ();
  }

  // stati del controllo.

  void waiting_state ()
  {
    Color oColor;
    
    // mesh.
    oColor = _btn.item.mesh.color;
    // The quarter alpha marks the waiting state; refresh_gui sets alpha back to 1.
    oColor.a = 0.25f;
    _btn.item.mesh.color = oColor;
  }

  void refresh_gui ()
  {
    int itemIndex = _value;

    // With no state at this index the state and colour steps are skipped, but alpha and
    // transparency are still applied.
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
          // A coloured state tints the background with the state's RGB and the skin's background
          // alpha, and leaves the button white.
          _btn.item.mesh.color = Color.white;
          _background.item.mesh.color = new Color (
            oState.color.r,
            oState.color.g, 
            oState.color.b, 
            syvelinGui3dSystem.skin.itemBackgroundColor.a
          );
        }
        else
        {
          _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        }
      }
    }

    Color color = _btn.item.mesh.color;
    color.a = 1.0f;
    _btn.item.mesh.color = color;
    
    switch (_componentGui.viewMode)
    {
      case syvelinEEdenConponentGuiViewMode.Hidden:
        // Hidden makes both meshes transparent and returns early, so the interactive flag and
        // disabled colour are left unchanged.
        _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
        return; 
        
      default:
        _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
        break;
    }

    _btn.item.isInteractive = _componentGui.isInteractive;
    
    if (!_componentGui.isInteractive)
    {
      // The disabled colour replaces any colour set above.
      _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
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

  // coroutine.
  IEnumerator co_fade_out (syvelinIGui3dButtonController oBtn)
  {
    Color oColorMesh = oBtn.item.mesh.alphaColor;

    float alpha = 1.0f;
    float speed = 3.0f;

    // At speed 3 alpha falls from 1 to 0 in about a third of a second; the last step can go
    // slightly below 0, e.g. 0.02 minus 0.05 gives -0.03.
    while (alpha > 0.0f)
    {
        // fade-out.
        alpha -= Time.deltaTime * speed;
        
        oColorMesh.a = alpha;
        oBtn.item.mesh.alphaColor = oColorMesh;

        yield return null;
    }
  }

  // struct.
  public class State
  {
    public bool isColored;
    public Texture2D texture;
    public Vector2 textureOffset = Vector2.zero;
    public Vector2 textureSize = Vector2.zero;
    public Color color = Color.white;
    public Color textColor = Color.white;
  };
}
