using UnityEngine;

/// <summary>
/// The orthographic camera of a Gui3d layer.
/// </summary>
public class syvelinGui3dOrthogonalCamera : syvelinGuiViewport
{
}
