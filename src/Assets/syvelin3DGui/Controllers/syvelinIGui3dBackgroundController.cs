using UnityEngine;

/// <summary>
/// Controller interface for the syvelinGui3dBackgroundController class.
/// </summary>
public interface syvelinIGui3dBackgroundController : syvelinIGui3dBaseController
{
} // class syvelinIGui3dBackgroundController
