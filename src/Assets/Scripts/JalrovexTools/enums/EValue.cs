/*
 * Value type tags from Bool to BinaryData, numbered 1 to 13. UnKnown is zero, the value an unset
 * field of this enum holds; IFrame.typeValue reports one of these.
 */
namespace syvelin{
    public enum EValue{
        UnKnown             = 0,
        Bool                = 1,
        Char                = 2,
        UChar               = 3,
        Short               = 4,
        UShort              = 5,
        Int                 = 6,
        UInt                = 7,
        Long                = 8,
        ULong               = 9,
        Float               = 10,
        Double              = 11,
        CharString          = 12,
        BinaryData          = 13
    }
}
