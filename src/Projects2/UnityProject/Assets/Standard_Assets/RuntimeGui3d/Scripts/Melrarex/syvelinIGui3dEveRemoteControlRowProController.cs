/// <summary>
/// Contract for a remote-control row wrapping a base row, with a sub-menu arrow flag and a pop-up
/// click callback.
/// </summary>
public interface syvelinIGui3dEveRemoteControlRowProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }

    syvelinGui3dEveRemoteControlRowProEvent onRemoteControlPopUpClick { get; set; }

    bool isArrowSubMenuVisible { get; set; }
}
