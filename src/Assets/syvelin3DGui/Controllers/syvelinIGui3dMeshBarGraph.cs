/*
 * Declares a bar graph mesh with the fill, color, transparency, texture and UV properties of the
 * other 3D GUI meshes. It adds a bar count, a visual mode and an orientation, none of which has a
 * setter here.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dMeshBarGraph
/// </summary>
public interface syvelinIGui3dMeshBarGraph
{
    // properties
    GameObject gameObject { get; }
    Transform transform { get; }
    Vector3 size { get; set; }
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
    Mesh mesh { get; }
    EBarGraphVisual eMode { get; }
    EBarGraphOrientation eOrientation { get; }
    int barsCount { get; }

    // methods
    void Rebuild(int nBars, EBarGraphVisual eMode = EBarGraphVisual.Square, EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal);
    void SetAlpha(float min, float max);
    /// <summary>
    /// SetColor takes a color and a starting bar index.
    /// </summary>
    void SetColor(Color color, int startBar);
    void SetPosition(float position);
    void SetDefaultColors();
    void Update();

} // class syvelinIGui3dMeshBarGraph
