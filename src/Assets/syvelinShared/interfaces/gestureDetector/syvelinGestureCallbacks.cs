/*
 * Gesture delegate receiving the detector and the recognised gesture.
 */
using UnityEngine;

public delegate void syvelinOnGestureCallback(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture);
