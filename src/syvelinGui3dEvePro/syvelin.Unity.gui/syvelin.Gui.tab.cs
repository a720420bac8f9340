/*
 * Unity component that owns a tab controller, turns off GUI layout and forwards Awake and
 * OnDestroy to it, exposing it as syvelinController.
 */
using UnityEngine;

using syvelin.Unity.Gui;

public class syvelinGui3dTabPro : MonoBehaviour
{
    syvelinGui3dTabProController _controller = new syvelinGui3dTabProController();

    public syvelinIGui3dTabProController syvelinController
    {
        get { return _controller; }
    }


    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
