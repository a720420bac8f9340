/*
 * Unity shell for a syvelinGui3dColorProController: Awake passes this component to the controller,
 * OnDestroy lets the controller clean up, and other code reaches it through syvelinController.
 */
using UnityEngine;

public class syvelinGui3dColorPro : MonoBehaviour {
    private syvelinGui3dColorProController _controller = new syvelinGui3dColorProController();

    public syvelinIGui3dColorProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

	/// called when gameObject is instantiated or enabled
	private void Awake() {		
		useGUILayout = false;
        _controller.onAwake(this);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }
}
