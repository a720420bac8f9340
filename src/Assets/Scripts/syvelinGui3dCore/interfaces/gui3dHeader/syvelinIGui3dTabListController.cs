/*
 * Contract for a tab list control built on an inner list controller. Items are added with an
 * optional offset and a scaleY that defaults to 1, or they are attached to a specific tab.
 * Get3dItemTab reads the item back for a given tab. A camera can be attached for alignment in a
 * syvelinAlignUtility.EMode and later detached, which returns that camera.
 */
using UnityEngine;

public interface syvelinIGui3dTabListController : syvelinIGui3dBaseController {

    syvelinIGui3dListController tabsList{get;}
    
    Vector3 tabsSize{get; set;}
    Vector3 driverPosition{get; set;}
    Vector3 driverLocalPosition{get; set;}
    Vector2 tabContentCanvas{get; set;}

    syvelinAlignUtility.EMode       alignMode   {get;set;}
    Vector3                     size        {get;set;}    
    syvelinGui3dTabListOnTabChangeCallback onTabChangeCallback{get;set;}

    /// <summary>
    /// The overload without an offset takes the same optional scaleY of 1.
    /// </summary>
    void AddGui3dItem(syvelinIGui3dBaseController oItem, float scaleY = 1); 
    void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 offset, float scaleY = 1);

    void AddGui3dItemToTab(syvelinIGui3dBaseController oItem, syvelinIGui3dBaseController oTab);
    syvelinIGui3dBaseController Get3dItemTab(syvelinIGui3dBaseController oTab);
    void AttachAlignCamera(Camera oCamera, syvelinAlignUtility.EMode eMode, bool extend=false);
    Camera DetachAlignCamera();
    void ForceUpdate();
}
