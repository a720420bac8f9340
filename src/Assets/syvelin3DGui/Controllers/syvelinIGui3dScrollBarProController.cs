using UnityEngine;

/// <summary>
/// Controller interface readonly for the scroll bar component.
/// </summary>
public interface syvelinIGui3dScrollBarProController : syvelinIGui3dBaseController
{
    // properties
    EScrollBarOrientation orientation { get; set; }

    /// <summary>
    /// All five properties here have setters.
    /// </summary>
    float thickness { get; set; }
    Vector3 visibleArea { set; get; }
    /// <summary>
    /// visibleArea and contentArea are Vector3; position is a float.
    /// </summary>
    Vector3 contentArea { set; get; }
    float position { set; get; }
} // class syvelinIGui3dScrollBarProController
