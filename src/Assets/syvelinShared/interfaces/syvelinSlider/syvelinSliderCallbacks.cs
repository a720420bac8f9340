/*
 * Slider callbacks: one reports a new value, and the other formats a value as text.
 */
using UnityEngine;

public delegate void    syvelinSliderOnChangedCallback      (float newValue);
public delegate string  syvelinSliderFormatInfoCallback     (float value);
