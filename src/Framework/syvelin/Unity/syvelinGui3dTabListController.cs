/*
 * Manages a tabbed panel: a row of tab buttons held by a separate list controller, plus content
 * objects parented to a driver object, each content linked to one tab. Init must run first,
 * because it stores the panel item, driver and list controller that most other members
 * dereference. Tabs are added with AddGui3dItem and content with AddGui3dItemToTab.
 * onTabSelectionChange then hides the content of the tab that lost selection, shows and sizes the
 * content of the new tab, and reports both to an optional callback. An optional camera aligns the
 * panel to the screen, and ForceUpdate fits the tab strip to the panel width.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin.Unity;

public class syvelinGui3dTabListController : syvelinIGui3dBaseController, syvelinIGui3dTabListController
{
    private syvelinIGui3dItem _tab3dList = null;
    private syvelinGui3dMeshText _textItem = null;
    private GameObject _driver = null;
    private Camera _alignCamera = null;
    private bool _alignCameraExend = false;

    private syvelinIGui3dListController _list_controller = null;

    private syvelinGui3dTabListOnTabChangeCallback _onTabChangeCallback = null;

    /// <summary>
    /// Maps each tab controller to its content controller; a tab holds at most one content.
    /// </summary>
    Dictionary<syvelinIGui3dBaseController, syvelinIGui3dBaseController> _tabLinks = new Dictionary<syvelinIGui3dBaseController, syvelinIGui3dBaseController>();

    /// <summary>
    /// Explicit content size, used only when both x and y are nonzero; otherwise content is sized
    /// from the panel.
    /// </summary>
    Vector2 _tabContentCanvas = Vector2.zero;

    /// <summary>
    /// Camera alignment of the panel itself; separate from the tab strip alignment below, which
    /// only update_list_view reads.
    /// </summary>
    syvelinAlignUtility.EMode _eAlignMode = syvelinAlignUtility.EMode.Center;

    syvelinAlignUtility.EMode _list_eAlignMode = syvelinAlignUtility.EMode.TopLeft;

    /// <summary>
    /// Tab strip size; its y is both the scale factor for added tabs and the height removed from
    /// the panel when sizing content.
    /// </summary>
    Vector3 _list_size = Vector3.one;


    public syvelinIGui3dItem item
    {
        get { return _tab3dList; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return 0.0f; }
    }

    public void Update()
    {
    }

    public syvelinIGui3dListController tabsList
    {
        get { return _list_controller; }
    }

    public Vector3 tabsSize
    {
        set { _list_size = value; }
        get { return _list_size; }
    }

    public Vector3 driverPosition
    {
        set { _driver.transform.position = value; }
        get { return _driver.transform.position; }
    }
    public Vector3 driverLocalPosition
    {
        set { _driver.transform.localPosition = value; }
        get { return _driver.transform.localPosition; }
    }

    public Vector2 tabContentCanvas
    {
        set { _tabContentCanvas = value; }
        get { return _tabContentCanvas; }
    }

    public syvelinAlignUtility.EMode alignMode
    {
        set { _list_eAlignMode = value; }
        get { return _list_eAlignMode; }
    }

    public Vector3 size
    {
        set { _tab3dList.size = value; }
        get { return _tab3dList.size; }
    }

    public syvelinGui3dTabListOnTabChangeCallback onTabChangeCallback
    {
        set { _onTabChangeCallback = value; }
        get { return _onTabChangeCallback; }
    }

    public void AddGui3dItem(syvelinIGui3dBaseController  oItem,
                             float                    scaleY = 1.0f)
    {
        // Scales the whole vector, not only y: a tab of (2,1,0) with strip height 0.5 and scaleY 1
        // becomes (1,0.5,0). It is added at the list driver's current x extent, with bounds equal
        // to its scaled size.
        oItem.item.size *= _list_size.y * scaleY;

        _list_controller.AddGui3dItem(oItem, new Vector3(_list_controller.driverSize.x, 0.0f, 0.0f),
                                            oItem.item.size);
    }

    public void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 offset, float scaleY = 1.0f)
    {
        // Bounds height uses the size before scaling times the strip height, without scaleY;
        // bounds width starts as the slot width offset.x.
        Vector3 bounds = new Vector3(offset.x, oItem.item.size.y * _list_size.y, 0.0f);

        oItem.item.size *= _list_size.y * scaleY;

        // Centres the tab in its slot: with slot width 4 and scaled width 2, the shift is 1 and
        // bounds.x becomes 3, so shift plus bounds spans the full 4.
        bounds.x -= (offset.x - oItem.item.size.x) * 0.5f;

        _list_controller.AddGui3dItem(oItem, new Vector3(_list_controller.driverSize.x + (offset.x - oItem.item.size.x) * 0.5f, 0.0f, 0.0f),
                                            bounds);
    }


    public void AddGui3dItemToTab(syvelinIGui3dBaseController oItem, syvelinIGui3dBaseController oTab)
    {
        oItem.item.gameObject.transform.parent = _driver.transform;
        oItem.item.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);

        // Only the first content given for a tab is linked and hidden; a later one is still
        // reparented, but stays unlinked and keeps its active state.
        if (_tabLinks.ContainsKey(oTab) == false)
        {
            _tabLinks.Add(oTab, oItem);
            oItem.item.gameObject.SetActive(false);
        }
    }

    public syvelinIGui3dBaseController Get3dItemTab(syvelinIGui3dBaseController oTab)
    {
        syvelinIGui3dBaseController oResult = null;

        if (oTab != null && _tabLinks.ContainsKey(oTab))
        {
            oResult = _tabLinks[oTab];
        }

        return oResult;
    }


    public void AttachAlignCamera(Camera          oCamera, 
                                  syvelinAlignUtility.EMode eMode,
                                  bool            extend = false)
    {
        _alignCamera = oCamera;
        _eAlignMode = eMode;
        _alignCameraExend = extend;

        // Aligns at once instead of waiting for the next screen change; a null camera only clears
        // alignment.
        if (_alignCamera != null)
        {
            onScreenChanged(_alignCamera.pixelWidth, _alignCamera.pixelHeight);
        }
    }

    public Camera DetachAlignCamera()
    {
        Camera oCamera = _alignCamera;

        _alignCamera = null;

        return oCamera;
    }

    public void ForceUpdate()
    {
        update_list_view();
    }

    public void Init(syvelinIGui3dItem          oTabList, 
                     GameObject             oDriver, 
                     syvelinIGui3dListController oTabs)
    {
        _tab3dList = oTabList;
        _driver = oDriver;
        _list_controller = oTabs;

        _textItem = new syvelinGui3dMeshText();
        
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oTabList.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0.0f, 
                                                                   0.0f, 
                                                                  -0.01f);

    }

    public void Term()
    {
        _textItem.Term();
    }

    public void onTabSelectionChange(syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
    {
        syvelinIGui3dBaseController  oLost = null;
        syvelinIGui3dBaseController  oSel = null;
        
        // The lost tab is handled before the selected one, so if both are the same tab its content
        // ends up visible.
        if (lost != null && _tabLinks.ContainsKey(lost))
        {
            syvelinIGui3dBaseController oLink = _tabLinks[lost];

            oLink.item.gameObject.SetActive(false);
            oLost = oLink;
        }

        if (selected != null && _tabLinks.ContainsKey(selected))
        {
            syvelinIGui3dBaseController oLink = _tabLinks[selected];

            oLink.item.gameObject.SetActive(true);
            // Content is resized on each selection, so panel or canvas changes take effect the
            // next time the tab is picked.
            update_tab_content(oLink);
            oSel = oLink;
        }

        //	CALLBACK HANDLER
        if (_onTabChangeCallback != null)
        {
            // The callback receives the content controllers, not the tab buttons; either one is
            // null when that tab had no linked content.
            _onTabChangeCallback(this, oSel, oLost);
        }
    }

    public void onScreenChanged(float w, float h)
    {
        if (_alignCamera != null)
        {
            Vector3 v = syvelinAlignUtility.ObjectBoundsToScreen(_eAlignMode, _alignCamera,
                                                             _tab3dList.gameObject.transform.position,
                                                             _tab3dList.bounds);
            _tab3dList.gameObject.transform.position = v;

            if (_alignCameraExend == true)
            {
                // Mapping viewport corners (0,0) and (1,1) to world space gives D, the visible
                // world width and height.
                Vector3 A = _alignCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
                Vector3 B = _alignCamera.ViewportToWorldPoint(new Vector3(1, 1, 0));
                Vector3 D = B - A;

                switch (_eAlignMode)
                {
                    case syvelinAlignUtility.EMode.TopLeft:
                        // Goes through the size property, stretching the panel to the full visible
                        // height while keeping the mesh width and depth; any other mode only logs
                        // an error.
                        size = new Vector3(_tab3dList.mesh.size.x, D.y, _tab3dList.mesh.size.z);
                        _tab3dList.mesh.Update();
                        break;

                    default:
                        Debug.LogError("MUST BE IMPLEMENTED");
                        break;
                }
            }
        }
    }

    void update_tab_content(syvelinIGui3dBaseController  oItem)
    {
        Vector3 v = Vector3.zero;

        // Both components must be nonzero; a canvas of (8,0) is ignored.
        if (_tabContentCanvas.x != 0.0f && _tabContentCanvas.y != 0.0f)
        {
            v = _tabContentCanvas;
        }
        else
        {
            // Fills the panel below the tab strip: a 10x6 panel with strip height 1 gives content
            // of 10x5 with z 0.
            v.x = _tab3dList.size.x;
            v.y = _tab3dList.size.y - _list_size.y;
        }

        oItem.item.size = v;
    }

    void update_list_view()
    {
        GameObject oObject = _list_controller.item.gameObject;
        // The strip keeps its own height and is flattened to z 0. For TopLeft its width becomes
        // the panel width; otherwise the stored width stays and an error is logged.
        Vector3 v = _list_size;
        v.z = 0;

        switch (_list_eAlignMode)
        {
            case syvelinAlignUtility.EMode.TopLeft:
                v.x = _tab3dList.size.x;
                break;
            default:
                Debug.LogError("MUST BE IMPLEMENTED");
                break;
        }

        _list_controller.size = v;
    }
}
