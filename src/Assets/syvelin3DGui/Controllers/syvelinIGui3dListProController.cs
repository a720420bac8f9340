/*
 * Declares the contract for a list of base controllers. Layout can be horizontal, scrollable,
 * outlined and centered, and the list exposes a border mesh, a scroll bar and a content area. Each
 * item can carry a user data object, set when it is added or later. Callers are told of content
 * updates and selection changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controller interface for the syvelinIGui3dListProController class.
/// </summary>
public interface syvelinIGui3dListProController : syvelinIGui3dBaseController
{
    // properties
    bool horizontal { get; set; }
    bool scrollable { get; set; }
    bool outline { get; set; }
    bool centerItems { get; set; }
    int count { get; }
    syvelinGui3dMeshBorder border { get; }
    List<syvelinIGui3dBaseController> children { get; }
    Vector3 contentArea { get; }
    syvelinIGui3dScrollBarProController scrollBar { get; }

    // Methods
    void AttachCropCamera(Camera oCamera);
    Camera DetachCropCamera();
    void SetItemUserData(syvelinIGui3dBaseController oItem, object userData);
    object GetItemUserData(syvelinIGui3dBaseController oItem);
    /// <summary>
    /// userData defaults to null when AddItem is called with the item alone. RemoveItem and
    /// RemoveAllItems both default bDestroy to true.
    /// </summary>
    void AddItem(syvelinIGui3dBaseController oItem, object userData = null);
    void RemoveItem(syvelinIGui3dBaseController oItem, bool bDestroy = true);
    void RemoveAllItems(bool bDestroy = true);
    /// <summary>
    /// bRecompute defaults to false, while AlignContent defaults bBottom to true.
    /// </summary>
    void Reorder(bool bRecompute = false);
    void AlignContent(bool bBottom = true);

    // callbacks
    syvelinGui3dListProEvenContentUpdate onContentUpdateCallback { set; get; }
    syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback { set; get; }

} // class syvelinIGui3dListProController
