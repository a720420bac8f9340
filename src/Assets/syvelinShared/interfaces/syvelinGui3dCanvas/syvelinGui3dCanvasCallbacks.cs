/*
 * Global callback delegates for the 3D GUI canvas. A selection change passes the newly selected
 * item and the one that lost selection. Size changes pass both the new and the previous Vector3
 * size. Layer changes pass the GameObject and its previous layer number. The selection-manager
 * callbacks take either a SelectionData record or a RaycastHit.
 */
using UnityEngine;

public delegate void    syvelinOnSelectionChangeCallback    (syvelinIGui3dItem selected, syvelinIGui3dItem lost);
public delegate void    syvelinOnInteractiveCallback        (bool bInteractive);
public delegate void    syvelinOnObjectCallback             (syvelinIGui3dItem oObj);
public delegate void    syvelinOnShowCallback               (bool bShow);
public delegate void    syvelinOnSizeChangedCallback        (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize);
public delegate void    syvelinOnTransparencyCallback       (float transparency);
public delegate void    syvelinOnScreenChangedCallback      (float w, float h);
public delegate void    syvelinOnLayerChangedCallback       (GameObject oObj, int previousLayer);

public delegate void    syvelinOnSelectionManageCallBack    (syvelinSelectionManager.SelectionData oData);
public delegate void    syvelinOnSelectionManageHitCallBack (RaycastHit hit);
