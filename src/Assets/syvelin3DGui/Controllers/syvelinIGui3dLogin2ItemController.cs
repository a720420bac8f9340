using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dLogin2ItemController class.
/// </summary>
public interface syvelinIGui3dLogin2ItemController : syvelinIGui3dBaseController
{
    // properties
    syvelinLogin2ItemProperties properties { get; set; }
    /// <summary>
    /// Points back to the parent login controller interface and is settable.
    /// </summary>
    syvelinIGui3dLogin2Controller loginItem { get; set; }
    /// <summary>
    /// No member enters edit mode; the interface exposes only ExitFromEditMode.
    /// </summary>
    bool isInEditMode { get; }
    syvelinIGui3dButtonController slideItem { get; }
    syvelinIGui3dButtonController favoriteItem { get; }
    syvelinIGui3dButtonController editItem { get; }

    // callbacks
    syvelinLogin2ItemOnLoginCallback onLoginCallback { set; get; }

    // Methods
    void ExitFromEditMode();

} // class syvelinIGui3dLogin2ItemController
