/*
 * Builds a list item from a button, a thin feedback bar and a dropdown, with both extras placed as
 * children of the button's item and stepped along z. MyItem's Awake calls onAwake, which creates
 * the extras, fills the dropdown and subscribes to the item's events. Size and screen changes
 * rerun update_presentation to lay the children out again, while layer and transparency changes
 * are copied to them. A dropdown selection makes the feedback bar visible, and zHeight reports the
 * base depth plus the depth the children add.
 */
using syvelin.Unity;

public class MyItemController : IMyItemController, syvelinIGui3dBaseController
{
    syvelinGui3dButtonProController         _base = new syvelinGui3dButtonProController();
    syvelinIGui3dDropDownProController      _dropdown;
    syvelinGui3dMesh                        _feedbackBar = new syvelinGui3dMesh();
    /// <summary>
    /// Set only at the end of onAwake to the accumulated z offset, and 0 before that.
    /// </summary>
    float                               _zHeight;

    #region IMyItemController

    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }

    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }

    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    /// <summary>
    /// Reflects only the bar's own active flag; onAwake starts it hidden.
    /// </summary>
    public bool isFeedbackBarVisible
    {
        get { return _feedbackBar.gameObject.activeSelf; }
        set { _feedbackBar.gameObject.SetActive(value); }
    }

    #endregion

    #region IMyItemController

    public void Update()
    {
        // The base updates first because update_presentation reads the base item's size.
        _base.Update();
        update_presentation();
    }

    #endregion

    #region syvelinIGui3dBaseController

    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        _base.onGfxStateCallback += onGfxState;
        // item is _base.item, so these handlers react to changes on the button's own item.
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        text.anchor = UnityEngine.TextAnchor.MiddleLeft;
        text.Update();
        var vOffset = UnityEngine.Vector3.zero;
        vOffset.z = _base.zHeight - 0.001f;
        UnityEngine.GameObject oObj = null;
        oObj = new UnityEngine.GameObject("_feedbackBar");
        oObj.transform.parent = item.transform;
        oObj.transform.localPosition = vOffset;
        _feedbackBar.Init(oObj);
        _feedbackBar.color = syvelin.Unity.Gui.System.skin.warningColor;
        _feedbackBar.size = item.size;
        _feedbackBar.Update();
        _feedbackBar.gameObject.SetActive(false);
        vOffset.z = vOffset.z - 0.001f;
        _dropdown = syvelin.Unity.Gui.System.CreateDropDown();
        _dropdown.onSelectionChangedCallback += (syvelinIGui3dDropDownProController sender) =>
        {
            // Any selection change shows the bar, and this class never hides it again afterwards.
            isFeedbackBarVisible = true;
        };
        _dropdown.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _dropdown.item.transform.parent = item.transform;
        _dropdown.item.transform.localPosition = vOffset;
        vOffset.z =  vOffset.z + _dropdown.item.zHeight;
        {
            // A gray "..." entry comes first, then one entry per skin icon and one per eve icon,
            // each with a random color and its atlas region looked up by name, then a last plain
            // white entry.
            _dropdown.AddItem("...", UnityEngine.Color.gray);
            var more = syvelin.Unity.Gui.System.skin.iconsNames;
            var icons = syvelin.Unity.Gui.System.skin.icons.texture;
            for (int i = 0; i < more.Length; ++i)
            {
                _dropdown.AddItem(more[i], syvelinMathUtility.CreateRandomColor(), icons, syvelin.Unity.Gui.System.skin.icons.Get(more[i]));
            }
            more = syvelin.Unity.Gui.System.skin.eveIconsNames;
            icons = syvelin.Unity.Gui.System.skin.eveIcons.texture;
            for (int i = 0; i < more.Length; ++i)
            {
                _dropdown.AddItem(more[i], syvelinMathUtility.CreateRandomColor(), icons, syvelin.Unity.Gui.System.skin.eveIcons.Get(more[i]));
            }
            _dropdown.AddItem("jalrovex building automation system", UnityEngine.Color.white);
            // Each click toggles the dropdown between the Normal and EveClassic item styles.
            _dropdown.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) =>
            {
                if (_dropdown.eVisualItemsStyle == syvelinGui3dDropDownProController.EVisualItemsStyle.Normal)
                {
                    _dropdown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.EveClassic;
                }
                else
                {
                    _dropdown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
                }
            };
        }
        item.selectable.onChildrenNotify += (syvelinSelectionManager.SelectionData oData) =>
        {
            // Notifications from child objects go to the base item's selection callbacks together
            // with the base GameObject.
            _base.item.selectionCallbacks.Parse(oData, _base.item.gameObject);
        };

        // With a base zHeight of 0.01 and a dropdown zHeight of 0.01, this stores 0.018, and
        // zHeight then returns 0.028.
        _zHeight = vOffset.z;
    }

    public void onDestroy()
    {
        // The bar is terminated before the base controller is torn down.
        _feedbackBar.Term();
        _base.onDestroy();
    }

    #endregion

    #region Handlers

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer)
    {
        // The chained assignment moves both children to the item's new layer; previousLayer is not
        // needed.
        _feedbackBar.gameObject.layer = _dropdown.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _feedbackBar.transparency = _dropdown.item.transparency = transparency;
    }

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion

    #region Private

    void update_presentation()
    {
        var vSize = _base.item.size;
        // The bar is 0.005 wide and the full item height, and the text offset below keeps the
        // label clear of it.
        _feedbackBar.size = new UnityEngine.Vector3(0.005f, vSize.y, 0f);
        _feedbackBar.Update();
        text.offset = new UnityEngine.Vector3(0.01f, 0f, 0f);
        text.Update();
        var vPos = _dropdown.item.transform.localPosition;
        _dropdown.item.size = new UnityEngine.Vector3(vSize.x * 0.5f, vSize.y * 0.9f, 0f);
        // The dropdown is half the width and 90% of the height, centred vertically, with its x
        // inset by the same margin as y. For a 1 × 0.2 item: size 0.5 × 0.18, y = -0.01, x = 0.49.
        // Its z from onAwake is kept.
        vPos.y = (vSize.y - vSize.y * 0.9f) * -0.5f;
        vPos.x = vSize.x * 0.5f + vPos.y;
        _dropdown.item.transform.localPosition = vPos;
        _dropdown.Update();
    }

    #endregion
}

public class MyItem : UnityEngine.MonoBehaviour
{
    MyItemController    _controller = new MyItemController();

    public IMyItemController syvelinController
    {
        get { return _controller; }
    }

    #region MonoBehaviour

    void Awake()
    {
        // Turns off the IMGUI layout pass for this component.
        useGUILayout = false;
        // The controller's children and event subscriptions are built here, so it is usable only
        // after Awake.
        _controller.onAwake(this);
    }

    void OnDestroy()
    {   
        _controller.onDestroy();
    }

    #endregion
}
