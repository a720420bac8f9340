/// <summary>
/// Declares a controller holding a background image, a url and a format string, and an isStarted
/// flag that callers can only read. It offers Start, Stop and FitImage methods, plus start, stop
/// and first-frame callbacks.
/// </summary>
public interface syvelinIGui3dImageSnapshotController : syvelinIGui3dBaseController
{
    // properties
    syvelinIGui3dBackgroundController image { get; }
    string url { set; get; }
    string format { set; get; }
    bool isStarted { get; }

    // callbacks
    syvelinImageSnapshotOnStartCallback onStartCallback { set; get; }
    syvelinImageSnapshotOnStopCallback onStopCallback { set; get; }
    syvelinImageSnapshotOnFirstFrameCallback onFirstFrameCallback { set; get; }

    // methods
    void Start();
    void Stop();
    void FitImage();
}
