/*
 * Tuner week mode change callback taking an int status.
 */
using UnityEngine;

public delegate void syvelinTunerWeekOnModeChangeCallback(int status);
