/*
 * Controls parameter subscriptions and outgoing messages. Parameters are added and removed by ID.
 * References bind a parameter ID and a reference ID to one callback object, and the clear calls
 * drop all parameters or all messages. Messages go out by ID and command name with JSON arguments
 * given as text.
 */
using UnityEngine;
using syvelin.Eden;

namespace syvelin{namespace Eden{ 
    
    public interface IEdenLogicController {
        int  framesCount    {get;}

        #region method API
        void AddParameter     (uint paramterID);
        void RemoveParameter  (uint paramterID);

        /// <summary>
        /// Each reference pairs a parameter ID with a reference ID and carries its own
        /// IEdenLogicCommandsCallback.
        /// </summary>
        void AddReference     (uint paramterID, uint referenceID, IEdenLogicCommandsCallback callbacks);
        void RemoveReference  (uint paramterID, uint referenceID);

        void ClearAllParameters();
        void ClearAllMessages();
        #endregion

        #region commands
            #region send generic
            /// <summary>
            /// jsonArgs is plain text here, whereas the callbacks receive a parsed JSONNode.
            /// msExpiringFrameTime defaults to 0.
            /// </summary>
            void SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn, string tag, int msExpiringFrameTime=0);
            #endregion

            #region send specific
            void Read();
            void ReadTimers    (uint paramterID);
            void ReadGeneral ();
            #endregion
        #endregion
    }
}}
