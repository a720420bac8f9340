/*
 * Holds one controller from construction, gives it the GameObject in Awake and calls it in
 * OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dLogin : MonoBehaviour {
    private syvelinGui3dLoginController _controller = new syvelinGui3dLoginController();

    public syvelinIGui3dLoginController syvelinController
    {
        get
        {
            return _controller;
        }
    }

	/// called when gameObject is instantiated or enabled
	private void Awake() {		
		// Turns off Unity's OnGUI layout pass for this component.
		useGUILayout = false;
        _controller.onAwake(gameObject);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }
}
