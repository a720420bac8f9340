/*
 * Text edit callbacks for begin, change, end and cancel, each given the text controller.
 */
using UnityEngine;

public delegate void    syvelinTextOnEditBeginCallback(syvelinIGui3dTextController oText);
public delegate void    syvelinTextOnEditChangeCallback(syvelinIGui3dTextController oText);
public delegate void    syvelinTextOnEditEndCallback(syvelinIGui3dTextController oText);
public delegate void    syvelinTextOnEditCancelCallback(syvelinIGui3dTextController oText);
