using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dLoginProController class.
/// </summary>
public interface syvelinIGui3dLoginProController : syvelinIGui3dBaseController
{
    // Methods
    bool RemoveLogin(string connectionName);
    /// <summary>
    /// Takes the nested Login type from syvelinGui3dLoginProController and returns a string;
    /// RemoveLogin takes a string and returns a bool.
    /// </summary>
    string AddLogin(syvelinGui3dLoginProController.Login login);

    // events
    syvelinGui3dLoginProEvent onConnectLoginCallback { set; get; }
    syvelinGui3dLoginProEvent onRemovedLoginCallback { set; get; }
    syvelinGui3dLoginProEvent onFavoriteCallback { set; get; }
    /// <summary>
    /// Change has its own event type; connect, removed and favorite share
    /// syvelinGui3dLoginProEvent.
    /// </summary>
    syvelinGui3dLoginProChangeEvent onChangeLoginCallback { set; get; }

} // class syvelinIGui3dLoginProController
