/*
 * System parameter identifiers starting at 1000000. UserData at 1010000 sits just below the first
 * EEveCommand value.
 */
namespace syvelin{
    public enum EEdenSystemParameters{
        Application         = 1000000,
        Monitor             = 1000001,
        Command             = 1000002,
        Relation            = 1000003,
        HeartBeat           = 1000004,

        UserData            = 1010000
    }
}
