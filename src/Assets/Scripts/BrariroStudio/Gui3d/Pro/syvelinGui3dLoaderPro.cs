/*
 * Unity host for the loader controller: it passes Awake and OnDestroy to the controller, restarts
 * the spinner on Start and OnEnable, and stops the spinner and timeout on OnDisable. The
 * controller starts co_clip and co_timeout by name, so these method names must stay as they are.
 */
using System.Collections;

using UnityEngine;

public class syvelinGui3dLoaderPro : MonoBehaviour 
{
    private syvelinGui3dLoaderProController _controller = new syvelinGui3dLoaderProController();

    // Properties
	public syvelinIGui3dLoaderProController syvelinController {get {return this._controller;}}

    // Unity Callbacks
	private void Awake() 
    {
		useGUILayout = false;
		_controller.onAwake(this);
	}

    private void OnDestroy()
    {
        _controller.onDestroy();
    }

	private void Start() 
    {
		_controller.co_Start();
	}

	private void OnEnable()
	{
		_controller.co_Start();
	}
	
	private void OnDisable()
	{
		_controller.co_StopTimeout();
		_controller.co_Stop();
	}

	// Coroutines
	private IEnumerator co_clip()
	{
		_controller.co_ResetLoader();
		
		while(true)
		{
			_controller.co_UpdateLoader();										
			
			yield return null;
		}
	}

	/// <summary>
	/// onTimeoutCallback is invoked directly, so assign it before calling SetTimeout.
	/// </summary>
	private IEnumerator co_timeout(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		_controller.onTimeoutCallback(_controller);
	}
}
