/*
 * Login screen callbacks. Navigation, confirmation and lost-focus delegates pass only the login
 * controller. Create, change and delete also pass name, host, user and password. The Login2
 * delegates pass the controller and the affected item, plus the old properties on change, and the
 * item login callback passes the item alone.
 */
using UnityEngine;

public delegate void syvelinLoginOnNextCallback     (syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnPrevCallback     (syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnOkCallback       (syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnCancelCallback   (syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnLostFocus        (syvelinIGui3dLoginController oLogin);
public delegate void syvelinLoginOnCreateLoginCallback (syvelinIGui3dLoginController oLogin, string name, string host, string user, string password);
/// <summary>
/// changedName comes before name, and all six text arguments are strings, so swapping them still
/// compiles.
/// </summary>
public delegate void syvelinLoginOnChangeLoginCallback (syvelinIGui3dLoginController oLogin, string changedName, string name, string host, string user, string password);
public delegate void syvelinLoginOnDeleteLoginCallback (syvelinIGui3dLoginController oLogin, string name, string host, string user, string password);
public delegate void syvelinLogin2OnCallback          (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item);
public delegate void syvelinLogin2OnChangedCallback   (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item, syvelinLogin2ItemProperties oldProperties);
public delegate void syvelinLogin2ItemOnLoginCallback (syvelinIGui3dLogin2ItemController oItem);
