using UnityEngine;

/// <summary>
/// Controller interface for the syvelinGui3dImageProController class.
/// </summary>
public interface syvelinIGui3dImageProController : syvelinIGui3dBaseController
{
    // properties
    bool letterBox { get; set; }
    Color backgroundColor { get; set; }
    Color imageColor { get; set; }
    /// <summary>
    /// imageScale is a full Vector3.
    /// </summary>
    Vector3 imageScale { get; set; }
    Texture2D image { get; set; }
    /// <summary>
    /// Offset and size are Vector3 here, while syvelinIGui3dMesh uses Vector2; Unity's implicit
    /// Vector3-to-Vector2 conversion drops z.
    /// </summary>
    Vector3 imageTextureOffset { get; set; }
    Vector3 imageTextureSize { get; set; }
}
