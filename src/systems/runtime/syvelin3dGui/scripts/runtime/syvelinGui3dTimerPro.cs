/*
 * A MonoBehaviour shell that creates its timer controller when constructed, passes itself to it in
 * Awake and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dTimerPro : MonoBehaviour
{
	private syvelinGui3dTimerProController	_controller = new syvelinGui3dTimerProController();
	public syvelinIGui3dTimerProController syvelinController					{ get { return _controller;	} }

	////////////////////////////////////////////////////////////	
	// Use this for initialization
	void Awake ()
	{
		this.useGUILayout = false;
		_controller.onAwake(this);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
