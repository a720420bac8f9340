using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Records the writes made while a remote scenario is in REC mode; ToLogicString gives them as the args of
/// remotescenario_set: {"actions":[{"uid":N,"value":"V","delay":MS},...]}, delay from the previous action.
/// The gateway plays them back when the scenario is set to 1.
/// </summary>
public class syvelinRecorder : syvelinIRecorder
{
    private bool _isRecording = false;
    private uint _pid = 0;
    private float _lastTime = 0;
    private StringBuilder _actions = new StringBuilder();

    public bool isRecording { get { return _isRecording; } }
    public uint pid { get { return _pid; } }

    public void Start(uint uid)
    {
        _pid = uid;
        _actions.Length = 0;
        _lastTime = Time.realtimeSinceStartup;
        _isRecording = true;
    }

    public void Stop()
    {
        _isRecording = false;
    }

    public void Add(uint uid, string strValue)
    {
        if (!_isRecording)
            return;

        float now = Time.realtimeSinceStartup;
        if (_actions.Length > 0)
            _actions.Append(',');
        _actions.Append("{\"uid\":").Append(uid)
            .Append(",\"value\":\"").Append(strValue.Replace("\\", "\\\\").Replace("\"", "\\\""))
            .Append("\",\"delay\":").Append((int)((now - _lastTime) * 1000)).Append('}');
        _lastTime = now;
    }

    public string ToLogicString()
    {
        return "{\"actions\":[" + _actions + "]}";
    }
}
