/*
 * Declares the contract for a login panel. It has text fields for name, host, user and password,
 * and ok, cancel, previous and next buttons. There is a callback for each button, plus callbacks
 * for creating, deleting and changing a login. A login is added as four strings, and the current
 * one is read back through out parameters.
 */
using UnityEngine;

/// <summary>
/// Interface for the login panel controller.
/// </summary>
public interface syvelinIGui3dLoginController : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dTextController textName { get; }
    syvelinIGui3dTextController textHost { get; }
    syvelinIGui3dTextController textUser { get; }
    syvelinIGui3dTextController textPassword { get; }
    syvelinIGui3dButtonController btnOk { get; }
    syvelinIGui3dButtonController btnCancel { get; }
    syvelinIGui3dButtonController btnPrev { get; }
    syvelinIGui3dButtonController btnNext { get; }

    // callbacks
    syvelinLoginOnCancelCallback onCancelCallback { set; get; }
    syvelinLoginOnOkCallback onOkCallback { set; get; }
    syvelinLoginOnPrevCallback onPrevCallback { set; get; }
    syvelinLoginOnNextCallback onNextCallback { set; get; }
    syvelinLoginOnCreateLoginCallback onCreateLoginCallback { set; get; }
    syvelinLoginOnDeleteLoginCallback onDeleteLoginCallback { set; get; }
    syvelinLoginOnChangeLoginCallback onChangeLoginCallback { set; get; }

    // Methods
    int loginIndex { set; get; }
    void AddLogin(string strName, string strHost, string strUser, string strPassword);
    /// <summary>
    /// GetCurrentLogin returns the four fields in the same order that AddLogin takes them: name,
    /// host, user, then password.
    /// </summary>
    void GetCurrentLogin(out string strName, out string strHost, out string strUser, out string strPassword);

} // class syvelinIGui3dLoginController
