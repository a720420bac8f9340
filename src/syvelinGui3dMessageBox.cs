/*
 * Holds one controller from construction, gives it the GameObject in Awake and calls it in
 * OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dMessageBox : MonoBehaviour {
    private syvelinGui3dMessageBoxController _controller = new syvelinGui3dMessageBoxController();

    public syvelinIGui3dMessageBoxController syvelinController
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
