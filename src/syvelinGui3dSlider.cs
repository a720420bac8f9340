/*
 * Holds one controller from construction, gives it the GameObject in Awake and calls it in
 * OnDestroy.
 */
using UnityEngine;

public class syvelinGui3dSlider : MonoBehaviour {
    private syvelinGui3dSliderController _controller = new syvelinGui3dSliderController();

    public syvelinIGui3dSliderController syvelinController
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
