using sysrand = System.Random;

using System;

using UnityEngine;

/// <summary>
/// Thin component wrapper. The controller is bound to the GameObject in Awake and released in
/// OnDestroy.
/// </summary>
public class syvelinGui3dColor : MonoBehaviour {
    private syvelinGui3dColorController _controller = new syvelinGui3dColorController();

    public syvelinIGui3dColorController syvelinController {
        get
        {
            return _controller;
        }
    }

    /// called when gameObject is instantiated or enabled
    private void Awake() {
        // Skips Unity's OnGUI layout pass for this component.
        useGUILayout = false;
        _controller.onAwake(gameObject);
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
	
	/// In "OnEnable()", you can do something when the object is actived.
	private void OnEnable() {
	}
	
	/// In "OnDisable()", you can do something when the object is inactived.
	private void OnDisable() {
	}
}
