/*
 * Links one parameter uid to the client's driver. Each SendValue overload sets waitingResponse and
 * passes the value, with the withoutCache flag, to the driver's send call for that type. The
 * default onDataCallback is on_data, which clears waitingResponse when data arrives. Assigning a
 * different callback replaces on_data, and nothing else shown clears the flag. edenDriver must be
 * set before any SendValue.
 */
using syvelin.Eden;

/// <summary>
/// A gateway parameter of a plant component: values go out through the client's driver, values in come through
/// onDataCallback; waitingResponse holds from a SendValue until the next value in. withoutCache sends Physical.
/// </summary>
public class syvelinEdenParameterController : syvelinIEdenParameterController
{
    public delegate void PtrOnData(IFrame iFrame);

    private syvelinIEdenClientController _edenDriver = null;
    private uint _uid = 0;
    private string _tag = string.Empty;
    private bool _withoutCache = false;
    private bool _waitingResponse = false;
    private PtrOnData _onDataCallback = null;

    public syvelinEdenParameterController()
    {
        // Starts with on_data as the callback, so an incoming frame ends the wait.
        _onDataCallback = on_data;
    }

    public syvelinIEdenClientController edenDriver
    {
        get { return _edenDriver; }
        set { _edenDriver = value; }
    }

    public uint uid
    {
        get { return _uid; }
        set { _uid = value; }
    }

    public string tag
    {
        get { return _tag; }
        set { _tag = value; }
    }

    public bool withoutCache
    {
        get { return _withoutCache; }
        set { _withoutCache = value; }
    }

    public bool waitingResponse
    {
        get { return _waitingResponse; }
    }

    public PtrOnData onDataCallback
    {
        get { return _onDataCallback; }
        set { _onDataCallback = value; }
    }

    public void SendValue(string value)
    {
        _waitingResponse = true;
        // Sends under this parameter's uid. The flag was set before the call, so it stays set
        // until a frame comes in through onDataCallback.
        _edenDriver.driver.eve.SendParameterValueAsString(_uid, value, _withoutCache);
    }

    public void SendValue(float value)
    {
        _waitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsFloat(_uid, value, _withoutCache);
    }

    public void SendValue(byte value)
    {
        _waitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsByte(_uid, value, _withoutCache);
    }

    public void SendValue(byte[] value)
    {
        _waitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsArray(_uid, value, _withoutCache);
    }

    private void on_data(IFrame iFrame)
    {
        // Any incoming frame ends the wait; its content is not read.
        _waitingResponse = false;
    }
}
