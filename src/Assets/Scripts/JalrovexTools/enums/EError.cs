/*
 * Result codes, with NoError at zero so an unset EError reads as success. The rest run from
 * Warning up to specific failure kinds, numbered 1 to 11.
 */
namespace syvelin{
    public enum EError{
        NoError             = 0,
        Warning             = 1,
        Failed              = 2,
        StdError            = 3,
        Unknown             = 4,
        InvalidPointer      = 5,
        OutOfMemory         = 6,
        InvalidArgument     = 7,
        OutOfRange          = 8,
        DivisionByZero      = 9,
        SocketError         = 10,
        NotImplemented      = 11
    }
}
