using UnityEngine;

/// <summary>
/// Controller interface for the syvelinIGui3dLoaderProController class.
/// </summary>
public interface syvelinIGui3dLoaderProController : syvelinIGui3dBaseController
{
    // properties
    Color color { get; set; }
    string message { get; set; }
    /// <summary>
    /// speed is a float; the type does not exclude zero or negative values.
    /// </summary>
    float speed { get; set; }

    // methods
    void SetTimeout(float seconds);

    // events
    syvelinGui3dLoaderProControllerEvent onTimeoutCallback { set; get; }

} // class syvelinIGui3dLoaderProController
