/*
 * Declares the contract for a login list controller with a shared item view, the current and
 * previous logins, and a title bar. AddLogin builds a login from a properties object and returns
 * the new item controller. RemoveLogin removes a login by name and returns a bool. Callbacks
 * report add, remove, change, favorite, and login start and stop.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dLogin2Controller class.
/// </summary>
public interface syvelinIGui3dLogin2Controller : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dLogin2ItemViewController sharedItemView { get; }
    syvelinIGui3dLogin2ItemController currentLogin { get; }
    syvelinIGui3dLogin2ItemController previousLogin { get; }
    syvelinIGui3dBarController titleBar { get; }

    // Methods
    void SetTitleBarMode(ELogin2TitelBarMode eMode);
    void SetLoginFavorite(syvelinIGui3dLogin2ItemController oItem);
    syvelinIGui3dLogin2ItemController AddLogin(syvelinLogin2ItemProperties itemProperties);
    /// <summary>
    /// Unlike SetLoginFavorite, which takes an item controller, RemoveLogin identifies a login by
    /// its name string.
    /// </summary>
    bool RemoveLogin(string name);

    // callbacks
    syvelinLogin2OnCallback onAddCallback { set; get; }
    syvelinLogin2OnCallback onRemoveCallback { set; get; }
    syvelinLogin2OnChangedCallback onChangedCallback { set; get; }
    syvelinLogin2OnCallback onFavoriteCallback { set; get; }
    syvelinLogin2OnCallback onStartLoginCallback { set; get; }
    syvelinLogin2OnCallback onStopLoginCallback { set; get; }

} // class syvelinIGui3dLogin2Controller
