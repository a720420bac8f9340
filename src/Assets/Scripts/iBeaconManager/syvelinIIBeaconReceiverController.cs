/*
 * Beacon receiver contract: Start and Stop, plus five settable callback properties, one per beacon
 * delegate type.
 */
using UnityEngine;

public interface syvelinIIBeaconReceiverController {

    syvelinOnBeaconScanStartCallback     onScanStart{get;set;}
    syvelinOnBeaconScanStopCallback     onScanStop{get;set;}
    syvelinOnBeaconRangeChangedCallback onRangeChangedCallback{get;set;}
    syvelinOnBeaconArrivedCallback      onArrivedCallback{get;set;}
    syvelinOnBeaconOutOfRangeCallback   onOutOfRangeCallback{get;set;}

    void Start();
    void Stop();
}
