/*
 * Shows a date and time received from an Eden parameter as the text of a non-interactive button.
 * Incoming frames carry a JSON object with second, minute, hour, day-of-month, month and year
 * fields. Any of these fields equal to -1 takes the current local value, and the result is
 * formatted as a short date and time. Start switches to a text-only look when that view mode is
 * set. refresh_status restyles the button whenever data or view settings change.
 */
using UnityEngine;
using System;
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;

public class syvelinEdenTime : MonoBehaviour
{
    syvelinIGui3dButtonController _background;

    syvelinIGui3dButtonController _btn;
    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    public syvelinEdenTime()
    {
    }

    public syvelinIEdenParameterController syvelinIEdenParameterController
    {
        get { return _edenController; }
    }

    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get { return _componentGui; }
    }

    void Awake()
    {
        useGUILayout = false;

        _edenController.onDataCallback += syvelin_eden_OnData;

        _btn = GetComponent<syvelinGui3dButton>().syvelinController;
        // The button only displays the value and takes no clicks.
        _btn.item.isInteractive = false;
        _btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
        
        _background = syvelinGui3dSystem.Create3dButton().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.transform.parent = transform;
        _background.item.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        _background.item.isInteractive = false;
        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        _background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

        _btn.item.onSizeChangedCallback += (sender, newSize, previousSize) =>
        {
            _background.item.size = newSize;
        };
        _background.item.isActive = false;
        
        _componentGui.onViewCallback += (prmID, value) =>
        {
            _componentGui.SetHideData(prmID, value);
            _componentGui.SetInteractiveData(prmID, value);
            refresh_status();
        };
    }

    void Start()
    {
        var view = _componentGui.viewMode;
        // TextOnly empties the button's mesh and anchors the text to the upper left, so only the
        // text remains.
        if (view == syvelinEEdenConponentGuiViewMode.TextOnly) {
            _btn.item.mesh.isEmpty = true;
            _btn.item.isInteractive = false;
            _btn.item.mesh.Update();

            _btn.text.anchor = TextAnchor.UpperLeft;
            _btn.text.Update();
        }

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

    void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
    }
    
    /// <summary>
    /// If parsing gives null, the exception is thrown before txt is cleared, so the raw string
    /// stays on the button. If building the date throws, for example for month 13, txt is already
    /// empty and the button is blanked. Either error is only logged.
    /// </summary>
    void syvelin_eden_OnData(IFrame iFrame)
    {
        string txt = iFrame.GetAsString();
        try {
            if (!string.IsNullOrEmpty(txt)) {
                JSONNode json = JSON.Parse(txt);
                if (json == null) {
                    throw new syvelinException(EError.Failed, "No Main Data Found.");
                }

                txt = string.Empty;

                var s = json["s"].AsInt;
                var m = json["m"].AsInt;
                var h = json["h"].AsInt;
                
                var wd = json["wd"].AsInt;
                
                var md = json["md"].AsInt;
                var ym = json["ym"].AsInt;
                var y = json["y"].AsInt;
                
                // A value of -1 means "use now": with y = -1 and every other field set, only the
                // year comes from DateTime.Now.
                var now = System.DateTime.Now;
                if (y == -1) y = now.Year;
                if (ym == -1) ym = now.Month;
                if (md == -1) md = now.Day;
                if (h == -1) h = now.Hour;
                if (m == -1) m = now.Minute;
                if (s == -1) s = now.Second;
                
                var dt = new System.DateTime(y, ym, md, h, m, s);
                // "g" is the current culture's short date and short time pattern.
                txt = dt.ToString("g");
            }
        } catch (Exception e) {
            syvelin.Console.WriteLine(e);
        }
        
        _btn.text.text = txt;
        refresh_status();
    }

    /// <summary>
    /// Left empty, so a pending reply leaves the display unchanged.
    /// </summary>
    void waiting_state()
    {
    }

    /// <summary>
    /// TextOnly, Classic and Modal only re-lay out the text. Any other mode applies graphic state 0
    /// and the optional tinted background circle.
    /// </summary>
    void refresh_gui()
    {
        switch (_componentGui.viewMode) {
        case syvelinEEdenConponentGuiViewMode.TextOnly:
            _btn.text.Update();
            break;
        case syvelinEEdenConponentGuiViewMode.Classic:
            _btn.text.Update();
            break;
        case syvelinEEdenConponentGuiViewMode.Modal:
            _btn.text.Update();
            break;
        default:
            var idx = 0;
            var mg = _btn.item.mesh.GetGraphicState(idx);
            if (mg != null) {
                _btn.item.mesh.SetGraphicState(idx);
                
                _background.item.isActive = _componentGui.enableCircle;
                if (_componentGui.enableCircle) {
                    if (mg.isColored) {
                        _btn.item.mesh.color = Color.white;
                        _background.item.mesh.color = new Color(mg.color.r, mg.color.g, mg.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                    } else {
                        _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                    }
                }
            }
            break;
        }

        // Hidden deactivates the button entirely. Otherwise visibility follows isHide, and a
        // non-interactive component gives both mesh and text the disabled colour.
        var comp = _componentGui.viewMode;
        if (comp == syvelinEEdenConponentGuiViewMode.Hidden) {
        	_btn.item.isActive = false;
        } else {
            _btn.item.isActive = !_componentGui.isHide;

            if (!_componentGui.isInteractive) {
                var col = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                _btn.text.color = col;
            }
        }
    }

    void refresh_status()
    {
        if (_edenController.waitingResponse) {
            waiting_state();
        } else {
            refresh_gui();
        }
    }
}
