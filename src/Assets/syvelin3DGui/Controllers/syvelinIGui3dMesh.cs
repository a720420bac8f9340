/*
 * Declares the contract for a 3D GUI mesh. It covers size and scale, empty, transparent and
 * colored flags, colors, and transparency. Its texture can come from a Texture2D, a webcam texture
 * or a render texture. It also has two UV sets, texture size and offset, corner mask, resolution
 * and radius, and the Unity Mesh.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dMesh class.
/// </summary>
public interface syvelinIGui3dMesh
{
    // properties
    GameObject gameObject { get; }
    Vector3 size { get; set; }
    Vector3 scale { get; set; }
    bool isEmpty { set; get; }
    bool isTrasparent { set; get; }
    bool isColored { get; set; }
    Color color { set; get; }
    Color alphaColor { set; get; }
    Color maskColor { get; set; }
    float maskColorWeight { get; set; }
    float transparency { set; get; }
    Texture2D texture { set; get; }
    WebCamTexture textureWebCam { set; get; }
    RenderTexture textureRender { set; get; }
    Vector2[] uv { set; get; }
    Vector2[] uv1 { set; get; }
    Vector2 textureSize { set; get; }
    Vector2 textureOffset { set; get; }
    int cornerMask { set; get; }
    int cornerResolution { set; get; }
    float cornerRadius { set; get; }
    Mesh mesh { get; }

    // methods
    void Update();
    void RotateUV(float eulerAngle);
    /// <summary>
    /// Graphic states are keyed by an int id. SaveCurrentGraphicStateAs stores the current state
    /// under an id, which SetGraphicState and GetGraphicState later take, and onGraphicStateSaved
    /// is the matching callback.
    /// </summary>
    void SaveCurrentGraphicStateAs(int id);
    void SetGraphicState(int id);
    syvelinGui3dMeshGraphicState GetGraphicState(int id);

    syvelinGui3dMeshOnGraphicStateSavedCallback onGraphicStateSaved { set; get; }

} // class syvelinIGui3dMesh
