using UnityEngine;

/// <summary>
/// Interface for the single color circle class.
/// </summary>
public interface syvelinIGui3dMeshColorCircle
{
    // properties
    ushort steps { set; get; }
    /// <summary>
    /// ushort holds 0 to 65535, so a negative step count cannot be stored.
    /// </summary>
    float thickness { set; get; }
    /// <summary>
    /// Rebuild and Update are both declared; the interface does not say which one a property change
    /// needs.
    /// </summary>
    void Rebuild();
    void Update();

} // interface syvelinIGui3dMeshColorCircle
