/*
 * Unity shell for a syvelinGui3dMenuProController: Awake passes this component to the controller,
 * OnDestroy lets the controller clean up, and other code reaches it through syvelinController.
 */
using UnityEngine;

public class syvelinGui3dMenuPro : MonoBehaviour {
    private syvelinGui3dMenuProController _controller = new syvelinGui3dMenuProController();

    public syvelinIGui3dMenuProController syvelinController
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
