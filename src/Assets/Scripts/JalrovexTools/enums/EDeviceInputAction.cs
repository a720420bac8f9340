/*
 * Kinds of device input: mouse clicks, presses, moves and scrolls, and keyboard strings or virtual
 * keys. Unknown is zero, so an unset value reads as Unknown.
 */
using UnityEngine;

namespace syvelin{ namespace Eden{
    public enum EDeviceInputAction{
        Unknown                     = 0,
        MouseRightClick             = 1,
        MouseLeftDown               = 2,
        MouseLeftUp                 = 3,
        MouseLeftClick              = 4,
        MouseLeftDoubleClick        = 5,
        MouseMove                   = 6,
        MouseScroll                 = 7,
        KeyboardString              = 8,
        KeyboardVirtualKey          = 9
    }
    
}}
