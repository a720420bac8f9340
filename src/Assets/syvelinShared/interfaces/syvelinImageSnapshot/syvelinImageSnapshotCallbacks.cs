using UnityEngine;
 
public delegate void    syvelinImageSnapshotOnStartCallback();
public delegate void    syvelinImageSnapshotOnStopCallback();
/// <summary>
/// Only the first-frame callback carries data, a float progress.
/// </summary>
public delegate void    syvelinImageSnapshotOnFirstFrameCallback(float progress);
