using UnityEngine;


/// <summary>
/// Thin component wrapper around the bar controller.
/// </summary>
public class syvelinGui3dBar : MonoBehaviour {
    private syvelinGui3dBarController _controller = new syvelinGui3dBarController();

    public syvelinIGui3dBarController syvelinController
    {
        get
        {
            return _controller;
        }
    }
	
	/// called when gameObject is instantiated or enabled
	private void Awake() {		
		useGUILayout = false;
        // Unlike most wrappers, this passes the component itself rather than its GameObject.
        _controller.onAwake(this);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    // init values for the gameObject (called after Awake of all instatiated objects)
    private void Start () {
		
	}

    // game logic
    private void Update () {
		
	}
}
