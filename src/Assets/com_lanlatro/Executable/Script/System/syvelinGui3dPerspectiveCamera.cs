using UnityEngine;

/// <summary>
/// A perspective camera of a Gui3d scene: the selection manager gives its hits to the main camera above it.
/// </summary>
public class syvelinGui3dPerspectiveCamera : syvelinGuiViewport
{
}
