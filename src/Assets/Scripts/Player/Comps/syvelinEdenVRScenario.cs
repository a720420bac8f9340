/*
 * Drives a two-state (0/1) Eden parameter from the button on this object and shows the current
 * state through the button's graphic states and a pulsing alpha. In Classic and Hidden modes, a
 * click toggles the value directly. In Modal mode, a click opens a buttons box whose entries are
 * built as the button's mesh saves its graphic states. Incoming byte frames update _value without
 * sending it back. set_value sends a changed value, and refresh_status either dims the button
 * while a response is pending or redraws it.
 */
using UnityEngine;
using System.Collections;
using syvelin.Unity.Gui;
using syvelin.Eden;
using syvelinControllerSystem = syvelin.Unity.Gui.System;

public class syvelinEdenVRScenario : MonoBehaviour
{
    #region classes
    

    #endregion
    #region properties

    public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
    public syvelinIEdenConponentGui syvelinIEdenConponentGui               { get { return _componentGui; } }

    #endregion
    #region public

    public syvelinEdenVRScenario()
    {
        
    }

    #endregion
    #region protected

    #region MonoBehaviour

    void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += syvelin_eden_OnData;

        // The button's own mesh and its state-save events feed the buttons box created next.
        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        _btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        
        syvelinGui3dButtonsBox oBtnBox = syvelinGui3dSystem.Create3dButtonsBox();
        oBtnBox.transform.parent = transform;
        // Places the box one unit beyond the main camera's z position, labeled with this object's
        // name and on the button's layer.
        oBtnBox.transform.position = new Vector3(0.0f, 0.0f, syvelinControllerSystem.mainCamera.camera.transform.position.z + 1.0f);
        _btnBox = oBtnBox.syvelinController;
        _btnBox.onSelectCallback += syvelin_OnBox_Select;
        _btnBox.text.text = name;
        _btnBox.item.layer = _btn.item.layer;

        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        _btn.item.onSizeChangedCallback +=
            delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
            {
                _background.item.size = newSize;
            };
        _background.item.isActive = false;

        _componentGui.onViewCallback +=
            delegate(uint prmID, object value)
            {
                _componentGui.SetHideData(prmID, value);
                _componentGui.SetInteractiveData(prmID, value);

                refresh_status();
            };
    }

    /// <summary>
    /// Sizes the box to fit whatever buttons exist by now and keeps it hidden until a Modal click.
    /// </summary>
    void Start()
    {
        _btnBox.item.size = _btnBox.bestFitSize;
        _btnBox.item.isActive = false;
        refresh_gui();
    }

    void Update()
    {

    }

    void OnEnable()
    {
        refresh_status();
    }

    void OnDisable()
    {

    }

    #endregion
    #region syvelinGui

    /// <summary>
    /// Adds one box button for each graphic state the mesh saves, copying the mesh's current
    /// texture, texture rectangle and colors into it.
    /// </summary>
    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        syvelinIGui3dButtonController oBtn = _btnBox.CreateButton();
        oBtn.item.mesh.textureOffset = _btn.item.mesh.textureOffset;
        oBtn.item.mesh.textureSize   = _btn.item.mesh.textureSize;
        oBtn.item.mesh.texture       = _btn.item.mesh.texture;
        oBtn.item.mesh.color         = _btn.item.mesh.color;
        oBtn.text.color              = _btn.text.color;
    }
    /// <summary>
    /// Any box selection toggles the value: 0 becomes 1, and any nonzero value becomes 0. The id is
    /// not used.
    /// </summary>
    void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {   
        if (_value == 0) { set_value(1); }
        else             { set_value(0); }

        // Ends every coroutine running on this component, including a pulse that the set_value
        // above may have just started, before the selected button fades out.
        StopAllCoroutines();
        StartCoroutine("co_fade_out", oBtn);
    }
    
    void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (_componentGui.readOnly) { return; }

        // Clears any earlier box selection before each click is handled.
        _btnBox.DeselectAll();
        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Classic:
            case syvelinEEdenConponentGuiViewMode.Hidden:
                // Toggles in place: 0 becomes 1, and anything else becomes 0.
                set_value( _value == 0 ? (byte)1 : (byte)0 );
                break;
            case syvelinEEdenConponentGuiViewMode.Modal:
                _btnBox.item.gameObject.SetActive(true);
                _btnBox.text.text = name;
                _btnBox.item.size = _btnBox.bestFitSize;

                // Divides local scale by world scale so the box's world scale ends up near 1
                // regardless of its parents.
                Vector3 localScale = _btnBox.item.transform.localScale;
                Vector3 lossyScale = _btnBox.item.transform.lossyScale;
                localScale.x /= lossyScale.x;
                localScale.y /= lossyScale.y;
                localScale.z /= lossyScale.z;
                _btnBox.item.transform.localScale = localScale;
                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

                Vector3 oPosition = _btn.item.gameObject.GetComponent<UnityEngine.Renderer>().bounds.center;
                _btnBox.item.transform.position = new Vector3(oPosition.x - _btnBox.item.size.x * 0.5f,
                                                              oPosition.y + _btnBox.item.size.y * 0.5f,
                                                              0.0f);

                _btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                syvelinGui3dSystem.ShowModalRegionUnder(_btnBox.item, true, false, syvelin_OnLostFocus);
                syvelinGui3dSystem.SetBlurredBackground(_btnBox.item);
            break;
        } 
    }
    
    /// <summary>
    /// Hides the box when the modal region loses focus and redraws the button.
    /// </summary>
    void syvelin_OnLostFocus()
    {
        _btnBox.item.isActive = false; 
        refresh_gui();
    }

    #endregion
    #region syvelinEden
    
    /// <summary>
    /// Stores the incoming byte as the new value without sending it back, so the next set_value
    /// only sends if the value differs.
    /// </summary>
    void syvelin_eden_OnData(IFrame iFrame)
    {
        byte Value = iFrame.GetAsUChar();
        _value = Value;

        refresh_status(); 
    }
    
    #endregion
    #region local

    /// <summary>
    /// Sends and refreshes only when the value changes.
    /// </summary>
    void set_value(byte value)
    {
        if (value != _value)
        {
            _value = value;
            _edenController.SendValue(_value);

            refresh_status();
        }
    }
    
    /// <summary>
    /// Dims only the mesh alpha to 0.25 while a response is pending.
    /// </summary>
    void waiting_state()
    {
        Color oMeshColor = _btn.item.mesh.color;
        oMeshColor.a = 0.25f;
        _btn.item.mesh.color = oMeshColor;
    }
    
    void refresh_gui()
    { 
        // The value doubles as the graphic-state index, so 0 and 1 select the first and second
        // saved states. If GetGraphicState returns null, the mesh and circle are left as they are.
        int iState = _value;

        syvelinGui3dMeshGraphicState oGraphicState = _btn.item.mesh.GetGraphicState(iState);
        if (oGraphicState != null)
        {
            _btn.item.mesh.SetGraphicState(iState);
            
            //circle_state
            _background.item.isActive = _componentGui.enableCircle;
            if (_componentGui.enableCircle)
            {
                if (oGraphicState.isColored)
                {
                    _btn.item.mesh.color = Color.white;
                    _background.item.mesh.color = new Color(oGraphicState.color.r, oGraphicState.color.g, oGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }

        //set alpha to 1.
        Color oAlpha = _btn.item.mesh.color;
        oAlpha.a = 1.0f;
        _btn.item.mesh.color = oAlpha;

        // Value 0 stops all coroutines, ending any pulse. Value 1 restarts the pulse at speed 2.
        if (_btn.item.isActiveInHierarchy)
        {
            switch (_value)
            {
                case 0: StopAllCoroutines(); break;
                case 1: StopCoroutine("co_pulse_alpha"); StartCoroutine("co_pulse_alpha", 2); break;
            }
        }

        switch (_componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = true;
            break;
            default:
                // Outside Hidden mode, transparency follows isHide, and a non-interactive button
                // gets the skin's disabled color.
                _background.item.mesh.isTrasparent = _btn.item.mesh.isTrasparent = _componentGui.isHide;
                _btn.item.isInteractive = _componentGui.isInteractive;
                if (!_componentGui.isInteractive)
                    _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor; 
                break;
        }
         
    }
    
    void refresh_status()
    { 
        if (_edenController.waitingResponse)
            waiting_state();
        else
            refresh_gui();
    }
    
    
    #endregion
    #region memebers
    
    
    syvelinIGui3dButtonController              _background;
    syvelinIGui3dButtonController              _btn;

    syvelinIGui3dButtonsBoxController          _btnBox;
    byte                                   _value;

    syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
    syvelinEdenConponentGui        _componentGui   = new syvelinEdenConponentGui();
    
    #endregion
    #region coroutines
    
    /// <summary>
    /// Bounces the mesh alpha between 0 and 1 for as long as the value is nonzero. The first clamp
    /// reached sets the direction. At speed 2 each sweep takes about 0.5 s, so a full pulse takes
    /// about 1 s.
    /// </summary>
    System.Collections.IEnumerator co_pulse_alpha(float speed)
    {
        Color oColorMesh  = _btn.item.mesh.color;
        float alpha       = oColorMesh.a;
        bool  bSwap       = false;
        while (_value > 0 )
        {
            if (alpha >= 1.0f)
            {
                alpha = 1.0f;
                bSwap = true;
            }
            else if (alpha <= 0f)
            {
                alpha = 0f;
                bSwap = false;
            }

            if (bSwap)
                alpha -= Time.deltaTime * speed;
            else
                alpha += Time.deltaTime * speed;

            oColorMesh.a         = alpha;
            _btn.item.mesh.color = oColorMesh;
            yield return null;
        }
    }

    /// <summary>
    /// Lowers the alpha of the button's alphaColor from 1 at 3 per second, which takes about a
    /// third of a second. The last step can leave a small negative alpha, such as 0.02 - 0.05 =
    /// -0.03, and that ends the loop.
    /// </summary>
    System.Collections.IEnumerator co_fade_out(syvelinIGui3dButtonController oBtn)
    {
        Color oColorMesh = oBtn.item.mesh.alphaColor;  
        float alpha = 1.0f;
        float speed = 3; 
        while (alpha >0 )
        { 
            alpha                 -= Time.deltaTime * speed;
            oColorMesh.a           = alpha; 
            oBtn.item.mesh.alphaColor = oColorMesh;
            yield return null;
        } 
    }


    #endregion
    #endregion


}
