/*
 * Declares a border mesh with the same size, scale, color, transparency, texture, UV and corner
 * properties as syvelinIGui3dMesh. It adds a thickness, an isInner flag and an integer fade. It
 * does not extend syvelinIGui3dMesh, so a reference of one type cannot be used as the other, and
 * it has no graphic state methods.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dMeshBorder class.
/// </summary>
public interface syvelinIGui3dMeshBorder
{
    // properties
    GameObject gameObject { get; }
    Vector3 size { get; set; }
    Vector3 scale { get; set; }
    bool isEmpty { set; get; }
    bool isTrasparent { set; get; }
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
    float thickness { get; set; }
    bool isInner { get; set; }
    int fade { get; set; }

    Mesh mesh { get; }

    // methods
    void Update();

} // class syvelinIGui3dMeshBorder
