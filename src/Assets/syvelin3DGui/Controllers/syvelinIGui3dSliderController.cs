/*
 * Declares a slider with step, min, max, value and suffix settings and a flag for moving info with
 * the slider. The value can also be read or set in normalized form, or set from a raycast hit,
 * with format and change callbacks.
 */
using UnityEngine;

/// <summary>
/// Controller Interface for the syvelinIGui3dSliderController class.
/// </summary>
public interface syvelinIGui3dSliderController : syvelinIGui3dBaseController
{
    // Properties 
    syvelinIGui3dItem slider { get; }
    /// <summary>
    /// range has no setter here, while min and max are set separately.
    /// </summary>
    float range { get; }
    float step { set; get; }
    float min { set; get; }
    float max { set; get; }
    float value { set; get; }
    string suffix { set; get; }
    bool moveInfoWithSlider { set; get; }
    
    // methods
    float GetNormalizedValue();
    void SetFromNormalizedValue(float value);
    void SetValueFromRayCast(RaycastHit hit);
    syvelinSliderFormatInfoCallback onFormatInfoCallback { set; get; }
    syvelinSliderOnChangedCallback onChangedCallback { set; get; }

} // class syvelinIGui3dSliderController
