/*
 * Key codes stored as ushort; the values mix hex and decimal literals.
 */
namespace syvelin.Eden{ 
    public enum                 EVirtualKey:ushort{
        Back =0x08,
        Return =0x0d,
        Delete= 46,
    }
}
