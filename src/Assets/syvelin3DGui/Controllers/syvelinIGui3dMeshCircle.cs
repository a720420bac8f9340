using UnityEngine;

/// <summary>
/// Interface for the single mesh class.
/// </summary>
public interface syvelinIGui3dMeshCircle
{
    // Methods
    void Update();

} // interface syvelinIGui3dMeshCircle
