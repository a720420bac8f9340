/*
 * Declares a chart mesh with the usual color, transparency, texture and UV properties, a canvas
 * size beside its size, and a settable chart type. Line data is given as point and color arrays.
 * Column data is given either all at once through SetColumn or bar by bar, with each bar split
 * into steps that have their own height and color.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dMeshChart class.
/// </summary>
public interface syvelinIGui3dMeshChart
{
    // properties
    GameObject gameObject { get; }
    Transform transform { get; }
    Vector3 size { get; set; }
    Vector3 canvasSize { get; set; }
    bool isEmpty { set; get; }
    bool isTrasparent { set; get; }
    float transparency { set; get; }
    Color color { set; get; }
    Color alphaColor { set; get; }
    Color maskColor { get; set; }
    float maskColorWeight { get; set; }
    Texture2D texture { set; get; }
    WebCamTexture textureWebCam { set; get; }
    RenderTexture textureRender { set; get; }
    Vector2[] uv { set; get; }
    Vector2[] uv1 { set; get; }
    Vector2 textureSize { set; get; }
    Vector2 textureOffset { set; get; }
    Mesh mesh { get; }
    EChartType eType { set; get; }

    // methods
    void SetMixedLine(Vector3[] positions, Color[] colors);
    void SetLine(Vector3[] positions, Color[] colors);
    /// <summary>
    /// SetAreaLine takes a single color for the whole line, where SetLine and SetMixedLine take a
    /// color array.
    /// </summary>
    void SetAreaLine(Vector3[] positions, Color color);
    void SetColumn(int barsCount, int[] barsSteps, float[] spacesBetweenBars, float[] widthBars, float[] barsStepsHeight, Color[] barsStepsColors);
    void SetBars(int nBars);
    /// <summary>
    /// SetBarProperties and SetBarStepProperties address a bar by idBar and a step within it by
    /// idStep. They are the per-bar alternative to passing every array to SetColumn.
    /// </summary>
    void SetBarProperties(int idBar, float width, float space, int steps);
    void SetBarStepProperties(int idBar, int idStep, float height, Color color);
    void Clear();
    void Update();
} // class syvelinIGui3dMeshChart
