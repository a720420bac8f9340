/*
 * Unity component that creates one IP camera controller, exposes it as syvelinController, and
 * forwards Awake and OnDestroy to its onAwake and onDestroy.
 */
using UnityEngine;

public class syvelinGui3dEveIPCameraPro : MonoBehaviour  {
    private syvelinGui3dEveIPCameraProController _controller = new syvelinGui3dEveIPCameraProController();
    public syvelinIGui3dEveIPCameraProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    void Awake()
    {
        this.useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
