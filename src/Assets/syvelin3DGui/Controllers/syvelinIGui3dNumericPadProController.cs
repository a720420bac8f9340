using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dNumericPadProController.
/// </summary>
public interface syvelinIGui3dNumericPadProController : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dButtonProController[] numbers { get; }
    /// <summary>
    /// numbers is an array, so its elements can be replaced even though the property has no setter.
    /// </summary>
    int lastNumber { get; }

    // callbacks
    syvelinGui3dNumericPadProNumberEvent onNumberCallback { set; get; }

} // class syvelinIGui3dNumericPadProController
