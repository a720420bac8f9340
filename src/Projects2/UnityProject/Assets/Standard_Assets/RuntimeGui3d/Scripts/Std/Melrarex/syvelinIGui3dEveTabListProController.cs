/// <summary>
/// Contract for a tab list that holds controllers, which can be added or removed, animated in or
/// out, or hidden. Start and end animation callbacks report the animations, and removed items are
/// destroyed unless false is passed.
/// </summary>
public interface syvelinIGui3dEveTabListProController: syvelinIGui3dBaseController
{
    syvelinIGui3dListProController list { get; set; }
    
    void AddItem(syvelinIGui3dBaseController item);
    void RemoveAllItems(bool destroy = true);
    void Animate(bool show);
    void Hide();

    syvelinGui3dEveTabListEndAnimationProEvent onEndAnimation { get; set; }
    syvelinGui3dEveTabListEndAnimationProEvent onStartAnimation { get; set; }
}
