/*
 * Unity host that gives its GameObject to a login controller in Awake and releases it in
 * OnDestroy; Start and Update do nothing.
 */
using UnityEngine;

public class syvelinGui3dLogin2 : MonoBehaviour 
{
    private syvelinGui3dLogin2Controller _controller = new syvelinGui3dLogin2Controller();

    // Accessors
	public syvelinIGui3dLogin2Controller syvelinController {get {return this._controller;}}

    // Unity Callbacks
	private void Awake()
	{
		useGUILayout = false;
        _controller.onAwake(gameObject);
	}
	
	public void OnDestroy()
	{
        _controller.onDestroy();
	}
	
	void Start() {}
	void Update() {}
}
