/// <summary>
/// Navigator commands; an unset value defaults to up (0), and unknow is 9.
/// </summary>
public enum msNavigatorCommand{
    up          = 0,
    down        = 1,
    left        = 2,
    rigth       = 3,
    function0   = 4,
    function1   = 5,
    function2   = 6,
    function3   = 7,
    click       = 8,
    unknow      = 9
}
