/*
 * Parameterless callback for a modal region's focus.
 */
using UnityEngine;

public delegate void        syvelinModalRegionFocusCallback();
