/*
 * Read-only view of one logic message: its source, raw command, tag, frame and message IDs, status
 * flags, return request, expiry time, start time, and the isExpired and isEnd states.
 */
using UnityEngine;
using System;

namespace syvelin{ namespace Eden{

    public interface IEdenLogicFrame{
        #region info
        string source    { get;}
        string rawCommand{ get;}
        string tag       { get;}
        int    fid       { get;}
        int    mid       { get;}
        int    statusFlags{ get;}
        bool   wantsReturn{ get;}
        int    msExpiringTime{get;}

        bool   isExpired { get;}
        bool   isEnd     { get;}
        DateTime startTime{ get;}
        #endregion

        #region method API
        string ToString();
        #endregion
    }
}}
