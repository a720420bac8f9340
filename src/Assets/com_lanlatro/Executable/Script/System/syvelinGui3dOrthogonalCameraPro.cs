/*
 * MonoBehaviour shell that creates the orthographic camera controller and forwards Awake and
 * OnDestroy to it.
 */
using UnityEngine;
using System;

public class syvelinGui3dOrthogonalCameraPro : MonoBehaviour 
{
	[NonSerialized]
	private syvelinGui3dOrthogonalCameraProController _controller = new syvelinGui3dOrthogonalCameraProController();
	public syvelinIGui3dOrthogonalCameraProController syvelinController
	{
		get {return _controller;}
	}
	void Awake() 
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
