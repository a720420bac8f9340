/// <summary>
/// Controller interface for the syvelinIGui3dResizeProController class.
/// </summary>
public interface syvelinIGui3dResizeProController : syvelinIGui3dBaseController
{
    /// <summary>
    /// Takes the base controller interface, so any controller type can be passed.
    /// </summary>
    void AttachTo(syvelinIGui3dBaseController oItem);
} // class syvelinIGui3dResizeProController
