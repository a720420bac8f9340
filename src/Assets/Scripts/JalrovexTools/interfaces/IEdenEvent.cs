/*
 * An event with an EdenEvent.EType kind, a DateTime, and five read-only typed payload properties,
 * from Completed through Reconnect.
 */
using UnityEngine;
using System;

namespace syvelin{ namespace Eden{
    public interface IEdenEvent{
        EdenEvent.EType eType{get;}
        DateTime                        dateTime                {get;}

        EdenEventCompleted              eventCompleted          {get;}
        EdenEventError                  eventError              {get;}
        EdenEventFrame                  eventFrame              {get;}
        EdenEventDownloadConfiguration  eventDownloadConfiguration{get;}
        EdenEventReconnect              eventReconnect          {get;}

    }
}}
