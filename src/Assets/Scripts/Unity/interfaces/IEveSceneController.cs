/*
 * An empty interface: implementing it adds no members to a type.
 */
namespace syvelin{namespace Unity{ 

    public interface IEveSceneController {
    }
}}
