/*
 * Unity component that turns off GUILayout for itself and hands its Awake and OnDestroy events to
 * a controller it owns and exposes.
 */
using UnityEngine;

public class syvelinGui3dSliderPro : MonoBehaviour
{
    private syvelinGui3dSliderProController _controller = new syvelinGui3dSliderProController();

    void Awake()
    {
        this.useGUILayout = false;

        _controller.onAwake(this);
    }

	void OnDestroy()
	{
	    _controller.onDestroy();
	}

    public syvelinIGui3dSliderProController syvelinController
    {
        get { return(_controller); }
    }
}
