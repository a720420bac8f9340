/*
 * Video stream callbacks; the first-frame callback also reports float progress.
 */
using UnityEngine;

public delegate void    syvelinVideoStreamOnStartCallback(syvelinIGui3dVideoStreamController sender);
public delegate void    syvelinVideoStreamOnFirstFrameCallback(syvelinIGui3dVideoStreamController sender, float progress);
