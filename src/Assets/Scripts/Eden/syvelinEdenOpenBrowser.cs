using UnityEngine;
using syvelin.Unity.Gui;

// Public
/// <summary>
/// syvelinEdenOpenBrowser is a component that opens a url in a web browser when clicked.</summary>
/// <remarks>
/// To instantiate the object in your project call <see cref="syvelin.Unity.Gui.syvelinGui3dSystem.Create3dButton"/> function and attach it a syvelinEdenOpenBrowser instance.
/// </remarks>
public partial class syvelinEdenOpenBrowser : MonoBehaviour 
{
syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

#region syvelinIEdenConponentGui Members

/// <summary>
/// Gets the syvelinIEdenConponentGui interface.</summary>
public syvelinIEdenConponentGui syvelinIEdenConponentGui
{
    get	{ return _componentGui; }
}

#endregion // syvelinIEdenConponentGui Members

#region Url Members

string m_url = string.Empty;
public string syvelinUrl
{
    set	{ m_url = value; }
	get	{ return m_url; }
}

#endregion // Url Members
}

// Private
partial class syvelinEdenOpenBrowser
{
syvelinIGui3dButtonController _background		= null;
syvelinIGui3dButtonController _btn				= null;
}

#region MonoBehavior Messages

partial class syvelinEdenOpenBrowser : MonoBehaviour
{
#region Awake
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void Awake()
{
	this.useGUILayout = false;

	_btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
    _btn.onClickedCallback += delegate(syvelinIGui3dButtonController oBtn)
	{
        if(_componentGui.readOnly)	return;

		// Read-only only blocks opening the URL. The press and release alpha feedback below still
		// runs.
		Application.OpenURL(m_url);
	};

    _btn.onDownCallback += delegate(syvelinIGui3dButtonController oBtn)
    {
        Color c = oBtn.item.mesh.color;
        // Halves alpha while pressed. The release handler sets it back to 1, replacing whatever
        // alpha refresh_gui had set.
        c.a = 0.5f;
        oBtn.item.mesh.color = c;
    };

    _btn.onUpCallback += delegate(syvelinIGui3dButtonController oBtn)
    {
        Color c = oBtn.item.mesh.color;
        c.a = 1.0f;
        oBtn.item.mesh.color = c;
    };


    // Background
    syvelinIGui3dButtonController b = syvelin.Unity.Gui.syvelinGui3dSystem.Create3dButton().syvelinController;
    _background = b;
        b.item.gameObject.name = "_background";
        b.item.transform.parent = base.transform;
        b.item.transform.localPosition = new Vector3(0, 0, 0.01f);
        b.item.isInteractive = false;
        b.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        b.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        // Size changed callback
        _btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            _background.item.size = newSize;
        };
        b.item.isActive = false;

    _componentGui.onViewCallback += delegate(uint prmID, object value)
    {
        _componentGui.SetHideData(prmID, value);
        _componentGui.SetInteractiveData(prmID, value);
        // There is no Eden parameter here, so view changes redraw directly with no waiting state.
        refresh_gui();
    };
}
#endregion // Awake

#region Start
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void Start()
{
    refresh_gui();
}
#endregion // Start

#region Update
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void Update()
{
}
#endregion // Update

#region OnEnable
/// @cond unity_mono_method
/// <summary>
/// Called automatically by Unity engine. 
/// </summary>
/// @endcond
private void OnEnable()
{
    refresh_gui();
}
#endregion // OnEnable
}
#endregion // Messages

#region Refresh Function

partial class syvelinEdenOpenBrowser : MonoBehaviour
{
void refresh_gui()
{
    // Graphic state colors
    int iState = 0;
    syvelinGui3dMeshGraphicState pGraphicState = _btn.item.mesh.GetGraphicState(iState);
    if(pGraphicState != null)
    {
        _btn.item.mesh.SetGraphicState(iState);

        // The background is shown only when the circle is enabled and state 0 exists. Otherwise it
        // keeps the inactive flag set in Awake.
        _background.item.isActive = _componentGui.enableCircle;
        if(_componentGui.enableCircle)
        {
            if(pGraphicState.isColored)
            {
                _btn.item.mesh.color = Color.white;
                _background.item.mesh.color = new Color(	pGraphicState.color.r,
                                                            pGraphicState.color.g,
                                                            pGraphicState.color.b,
                                                            syvelinGui3dSystem.skin.itemBackgroundColor.a);
            }
            else
                _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        }
    }

    // Specific mode
    switch(_componentGui.viewMode)
    {
    case syvelinEEdenConponentGuiViewMode.Classic:
    // Modal only changes click handling, so it draws exactly like Classic.
    case syvelinEEdenConponentGuiViewMode.Modal:		// Same as Classic, because modal only handle onClick Events
    default:
        _btn.item.mesh.isTrasparent = _componentGui.isHide;
        _background.item.mesh.isTrasparent = _componentGui.isHide;
        _btn.item.isInteractive = _componentGui.isInteractive;
        if(!_componentGui.isInteractive)
        {
            _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
        }
        break;
    case syvelinEEdenConponentGuiViewMode.Hidden:
        _btn.item.mesh.isTrasparent = true;
        _background.item.mesh.isTrasparent = true;
        break;
    }
}
}
#endregion
