using UnityEngine;

/// <summary>
/// Controller interface to the syvelinGui3dLineBorderProController class.
/// </summary>
public interface syvelinIGui3dLineBorderProController : syvelinIGui3dBaseController
{
    float radius { get; set; }
    /// <summary>
    /// steps is signed, so the type does not exclude a negative count.
    /// </summary>
    int steps { get; set; }
    /// <summary>
    /// Named cornersMask here but cornerMask on syvelinIGui3dMesh, so the two do not match by name.
    /// </summary>
    int cornersMask { get; set; }
} // class syvelinIGui3dLineBorderProController
