using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class syvelinGui3dBarGraph : MonoBehaviour {
    private syvelinGui3dBarGraphController _controller = new syvelinGui3dBarGraphController();

    public syvelinIGui3dBarGraphController syvelinController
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

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    // init values for the gameObject (called after Awake of all instatiated objects)
    private void Start () {
		
	}

    // game logic
    private void Update ()
    {
    }
	
	/// In "OnEnable()", you can do something when the object is actived.
	private void OnEnable() {
	}
 
	/// In "OnDisable()", you can do something when the object is inactived.
	private void OnDisable() {
    }

    /// <summary>
    /// Test driver. It feeds the controller a value from 0 to just past 1.1 and then wraps back to
    /// 0. It never ends on its own, so it runs until its coroutines are stopped.
    /// </summary>
    private IEnumerator co_test()
    {
        float time = 0;
        while (true)
        {
            if (time > 1.1f)
            {
                time = 0;
            }

            _controller.value = time;
            
            // Adds the frame's deltaTime, not the 0.01 s wait, so the ramp speed follows the real
            // frame rate.
            time += Time.deltaTime;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
