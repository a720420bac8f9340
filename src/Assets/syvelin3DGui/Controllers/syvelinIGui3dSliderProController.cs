using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dSliderProController class.
/// </summary>
public interface syvelinIGui3dSliderProController : syvelinIGui3dBaseController
{
    // Properties
    syvelinIGui3dButtonProController handler { get; }
    /// <summary>
    /// value and position are read-only and change through SetValue and SetPosition.
    /// </summary>
    float value { get; }
    float position { get; }
    /// <summary>
    /// min, max and step are settable floats.
    /// </summary>
    float min { get; set; }
    float max { get; set; }
    float step { get; set; }
    Color areaColor { get; set; }
    /// <summary>
    /// areaColor and filledAreaColor are set separately.
    /// </summary>
    Color filledAreaColor { get; set; }

    // methods
    void SetPosition(float position);
    void SetValue(float value);

    // callbacks
    syvelinGui3dSliderProEvent onChangeCallback { set; get; }

} // class syvelinIGui3dSliderProController
