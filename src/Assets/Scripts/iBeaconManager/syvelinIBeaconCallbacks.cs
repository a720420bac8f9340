/*
 * Five global callback delegates for a beacon receiver. Each gets the controller as sender. Range,
 * arrival and out-of-range callbacks also carry beacons typed as UnityEngine.Object.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void    syvelinOnBeaconScanStartCallback    (syvelinIIBeaconReceiverController sender);
public delegate void    syvelinOnBeaconScanStopCallback     (syvelinIIBeaconReceiverController sender);
public delegate void    syvelinOnBeaconRangeChangedCallback (syvelinIIBeaconReceiverController sender, List<UnityEngine.Object> beacons);
public delegate void    syvelinOnBeaconArrivedCallback      (syvelinIIBeaconReceiverController sender, UnityEngine.Object beacon);
public delegate void    syvelinOnBeaconOutOfRangeCallback   (syvelinIIBeaconReceiverController sender, UnityEngine.Object beacon);
