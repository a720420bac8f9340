/// <summary>
/// Directions 0 to 3 and unknow at 4; an unset msGesture defaults to up.
/// </summary>
public enum msGesture{
    up          = 0,
    down        = 1,
    left        = 2,
    right       = 3,
    unknow      = 4
}
