/*
 * Holds the view settings of one component. These are its view mode, its hide and interactive
 * rules, its text formats and its circle flag. It also keeps arbitrary state objects by integer id
 * and component GameObjects by string id. SetHideMode and SetInteractiveMode set a rule with the
 * parameter and value that drive it. SetHideData and SetInteractiveData feed in parameter values
 * and update isHide and isInteractive through matches, but only under Logic. RefreshButton applies
 * saved state 0, the circle and the hide and interactive results to a button and its background.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view side of a plant component: view mode, the hide and interactive logic (driven by the value of
/// another parameter), read-only, the circle, the text formats of an info and the saved graphic states.
/// </summary>
public class syvelinEdenConponentGui : syvelinIEdenConponentGui
{
    public class TextFormat
    {
        public byte decimals = 0;
        public byte digits = 0;
        public double divisor = 1;
        public string suffix = string.Empty;
    }

    private List<TextFormat> _textFormats = new List<TextFormat>();
    private syvelinEEdenConponentGuiViewMode _viewMode = syvelinEEdenConponentGuiViewMode.Classic;
    private syvelinEEdenComponentGuiHideMode _hideMode = syvelinEEdenComponentGuiHideMode.Never;
    private uint _hidePrmID = 0;
    private object _hideValue = null;
    private bool _isHide = false;
    private syvelinEEdenComponentGuiInteractiveMode _interactiveMode = syvelinEEdenComponentGuiInteractiveMode.Always;
    private uint _interactivePrmID = 0;
    private object _interactiveValue = null;
    private bool _isInteractive = true;
    private bool _readOnly = false;
    private bool _enableCircle = true;
    private Dictionary<int, object> _states = new Dictionary<int, object>();
    private Dictionary<string, GameObject> _components = new Dictionary<string, GameObject>();
    private syvelinEdenConponentGuiViewCallback _onViewCallback = null;

    public List<TextFormat> textFormats { get { return _textFormats; } }

    public syvelinEEdenConponentGuiViewMode viewMode
    {
        get { return _viewMode; }
        set { _viewMode = value; }
    }

    public syvelinEEdenComponentGuiHideMode hideMode { get { return _hideMode; } }
    public bool isHide { get { return _isHide; } }

    public void SetHideMode(syvelinEEdenComponentGuiHideMode eMode, uint prmID = 0, object prmValue = null)
    {
        _hideMode = eMode;
        _hidePrmID = prmID;
        _hideValue = prmValue;
        // Only Always starts hidden. Every other mode starts visible, and only Logic lets
        // SetHideData change that later.
        _isHide = (eMode == syvelinEEdenComponentGuiHideMode.Always);
    }

    public void SetHideData(uint prmID = 0, object prmValue = null)
    {
        // Values of any other parameter id are ignored. With a hide value of "2", a value of 2 for
        // the driving parameter hides the component and 3 shows it.
        if (_hideMode == syvelinEEdenComponentGuiHideMode.Logic && prmID == _hidePrmID)
            _isHide = matches(prmValue, _hideValue);
    }

    public syvelinEEdenComponentGuiInteractiveMode interactiveMode { get { return _interactiveMode; } }
    public bool isInteractive { get { return _isInteractive; } }

    public void SetInteractiveMode(syvelinEEdenComponentGuiInteractiveMode eMode, uint prmID = 0, object prmValue = null)
    {
        _interactiveMode = eMode;
        _interactivePrmID = prmID;
        _interactiveValue = prmValue;
        // Only Never starts non-interactive.
        _isInteractive = (eMode != syvelinEEdenComponentGuiInteractiveMode.Never);
    }

    public void SetInteractiveData(uint prmID = 0, object prmValue = null)
    {
        if (_interactiveMode == syvelinEEdenComponentGuiInteractiveMode.Logic && prmID == _interactivePrmID)
            _isInteractive = !matches(prmValue, _interactiveValue);
    }

    public bool readOnly
    {
        get { return _readOnly; }
        set { _readOnly = value; }
    }

    public bool enableCircle
    {
        get { return _enableCircle; }
        set { _enableCircle = value; }
    }

    public object GetState(int id)
    {
        object state;
        return _states.TryGetValue(id, out state) ? state : null;
    }

    public void AddState(int id, object state)
    {
        // A repeated id replaces the earlier state.
        _states[id] = state;
    }

    /// <summary>Saves the current look of the registered components as graphic state id.</summary>
    public void AddCurrentStateAs(int id)
    {
        // Only registered components that carry a syvelinGui3dButton save anything, each saving
        // both its mesh and its text under the same id.
        foreach (GameObject component in _components.Values)
        {
            syvelinGui3dButton btn = component.GetComponent<syvelinGui3dButton>();
            if (btn != null)
            {
                btn.syvelinController.item.mesh.SaveCurrentGraphicStateAs(id);
                btn.syvelinController.text.SaveCurrentGraphicStateAs(id);
            }
        }
    }

    public GameObject GetComponent(string strId)
    {
        GameObject component;
        return _components.TryGetValue(strId, out component) ? component : null;
    }

    public void AddComponent(string strId, GameObject component)
    {
        _components[strId] = component;
    }

    public syvelinEdenConponentGuiViewCallback onViewCallback
    {
        get { return _onViewCallback; }
        set { _onViewCallback = value; }
    }

    // The driving value matches the configured one (no configured value: any value but zero).
    private static bool matches(object value, object reference)
    {
        if (value == null)
            return false;
        string strValue = value.ToString();
        if (reference == null)
        {
            double d;
            return double.TryParse(strValue, out d) ? d != 0 : strValue.Length > 0;
        }
        return strValue == reference.ToString();
    }

    // The button of a component that opens a widget: its saved state, the circle behind it and the view mode.
    public void RefreshButton(syvelinIGui3dButtonController btn, syvelinIGui3dButtonController background)
    {
        // Saved state 0 is the button's default look. Without it the button's colour and the
        // circle are left as they were.
        syvelinGui3dMeshGraphicState gs = btn.item.mesh.GetGraphicState(0);
        if (gs != null)
        {
            btn.item.mesh.SetGraphicState(0);

            background.item.isActive = enableCircle;
            if (enableCircle)
            {
                // The circle takes the RGB of the saved colour at the alpha of the skin's item
                // background.
                background.item.mesh.color = gs.isColored ?
                    new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a) :
                    syvelinGui3dSystem.skin.itemBackgroundColor;
            }
        }

        // Hidden hides both parts whatever isHide says and leaves interactivity alone. Any other
        // mode shows or hides both by isHide, sets interactivity and greys the button when it is
        // not interactive. A later refresh that reapplies state 0 restores the colour.
        switch (viewMode)
        {
        case syvelinEEdenConponentGuiViewMode.Hidden:
            btn.item.mesh.isTrasparent = background.item.mesh.isTrasparent = true;
            break;
        default:
            btn.item.mesh.isTrasparent = background.item.mesh.isTrasparent = isHide;
            btn.item.isInteractive = isInteractive;
            if (!isInteractive)
            {
                btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
            }
            break;
        }
    }
}
