/*
 * Declares the contract for a text mesh. It has a container size and offset, and text and
 * placeholder strings with their own colors and font styles. It also covers overflow settings,
 * editable and password modes, font size, resolution, line spacing, anchor and transparency.
 * MeasureText takes any string and returns a Vector3. Graphic states are saved and restored by
 * integer id, as on the other meshes.
 */
using UnityEngine;

/// <summary>
/// Controller Interface for the syvelinIGui3dMeshText class.
/// </summary>
public interface syvelinIGui3dMeshText
{
    // properties
    GameObject gameObject { get; }
    Transform transform { get; }
    Vector3 containerSize { get; set; }
    Vector3 offset { set; get; }
    Color color { set; get; }
    Color colorPlaceholder { set; get; }
    bool overflow { set; get; }
    /// <summary>
    /// eOverflow uses the nested type syvelinGui3dMeshText.EOverFlow, next to the plain overflow
    /// flag and the overflowScale vector.
    /// </summary>
    syvelinGui3dMeshText.EOverFlow eOverflow { set; get; }
    Vector3 overflowScale { set; get; }
    bool editable { set; get; }
    bool password { set; get; }
    string textPlaceholder { set; get; }
    string text { set; get; }
    /// <summary>
    /// textBounds has no setter, unlike containerSize, which callers set.
    /// </summary>
    Bounds textBounds { get; }
    float lineSpacing { set; get; }
    float fontSize { set; get; }
    float fontResolution { set; get; }
    FontStyle fontStyle { set; get; }
    FontStyle fontStylePlaceholder { set; get; }
    TextAnchor anchor { set; get; }
    float transparency { set; get; }

    // methods
    Vector3 MeasureText(string text);
    void Update();
    void SaveCurrentGraphicStateAs(int id);
    void SetGraphicState(int id);
    syvelinGui3dMeshTextGraphicState GetGraphicState(int id);

    syvelinGui3dMeshTextOnGraphicStateSavedCallback onGraphicStateSaved { set; get; }

} // class syvelinIGui3dMeshText
