using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dMessageBoxController class.
/// </summary>
public interface syvelinIGui3dMessageBoxController : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dButtonController buttonLeft { get; }
    syvelinIGui3dButtonController buttonCenter { get; }
    syvelinIGui3dButtonController buttonRight { get; }
    /// <summary>
    /// selectedButton is a byte, 0 to 255, while enableButtonsMask is an int.
    /// </summary>
    byte selectedButton { set; get; }
    int enableButtonsMask { set; get; }

    // events
    syvelinMessageBoxOnButtonCallback onButtonCallback { set; get; }
} // class syvelinIGui3dMessageBoxController
