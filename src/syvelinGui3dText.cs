using UnityEngine;

public class syvelinGui3dText : MonoBehaviour {
    private syvelinGui3dTextController _controller = new syvelinGui3dTextController();

    public syvelinIGui3dTextController syvelinController
    {
        get
        {
            return _controller;
        }
    }

	/// called when gameObject is instantiated or enabled
	private void Awake() {		
		useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    // game logic: the cursor of the text being edited pulses
    private void Update () {
        if (syvelinGui3dTextController.currentCursorTextObject == _controller)
        {
            _controller.UpdateCursorPulse(2.0f);
        }
	}
}
