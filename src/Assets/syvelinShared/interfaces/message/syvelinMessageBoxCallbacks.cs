/*
 * Message box button callback, given the button as a byte id.
 */
using UnityEngine;

public delegate void    syvelinMessageBoxOnButtonCallback(byte id);
