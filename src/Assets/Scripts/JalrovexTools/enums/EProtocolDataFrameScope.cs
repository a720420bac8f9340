/*
 * Four frame scopes, Read through Physical, numbered zero to three.
 */
namespace syvelin{
    public enum EProtocolDataFrameScope{
        Read                = 0,
        Write               = 1,
        Response            = 2,
        Physical            = 3
    }
}
