using UnityEngine;


/// <summary>
/// Thin component wrapper. Unlike the other wrappers, it exposes the concrete controller type
/// rather than an interface.
/// </summary>
public class syvelinGui3dButtonsBox : MonoBehaviour {
    private syvelinGui3dButtonsBoxController _controller = new syvelinGui3dButtonsBoxController();

    public syvelinGui3dButtonsBoxController syvelinController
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

    private void OnDestroy()
    {
        _controller.onDestroy();
    }
    
    // init values for the gameObject (called after Awake of all instatiated objects)
    private void Start () {
		
	}

    // game logic
    private void Update () {
		
	}
	
	/// In "OnEnable()", you can do something when the object is actived.
	private void OnEnable() {

	}
}
