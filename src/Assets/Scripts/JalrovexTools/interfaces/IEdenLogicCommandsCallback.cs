/*
 * Callbacks attached to a parameter reference through AddReference. The read callback gets only
 * the two IDs. The command and ack callbacks also get the source frame, the command type and JSON
 * arguments.
 */
using UnityEngine;

namespace syvelin{namespace Eden{ 
    
    public interface IEdenLogicCommandsCallback{

        string typeName{get;}
        void   CallbackRead        (uint parameterID, uint referenceID);

        void   CallbackCommand     (IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs);

        void   CallbackAck         (IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, JSONNode jsonArgs);
    }
}}
