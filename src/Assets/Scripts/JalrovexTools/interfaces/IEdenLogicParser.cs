/*
 * Builds outgoing logic messages and keeps a count of queued frames. BuildMessageReturn takes an
 * extra int mid. msExpiringFrameTime is a settable default that sits beside the per-call
 * msExpiringTime.
 */
using UnityEngine;
using syvelin.Eden;

namespace syvelin{namespace Eden{ 
    
    public interface IEdenLogicParser {
        string  version         {get;}
        int     framesCount     {get;}
        int     msExpiringFrameTime {get; set;}
        void    ClearAllMessages();

        #region builder commands
        void BuildMessage       (uint id, string strCmdName, string jsonArgs, bool bWantsReturn=false, string tag="", int msExpiringTime=0);
        void BuildMessageReturn (uint id, int mid,  string strCmdName, string jsonArgs, string tag="", int msExpiringTime=0);
        #endregion
    }
}}
