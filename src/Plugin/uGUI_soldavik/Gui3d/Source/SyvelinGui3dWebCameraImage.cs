/*
 * Unity component that forwards Awake, every frame's Update and OnDestroy to its web camera image
 * controller and exposes that controller through its interface.
 */
using UnityEngine;

public class syvelinGui3dWebCameraImage : MonoBehaviour
{
	private syvelinGui3dWebCameraImageController _controller = new syvelinGui3dWebCameraImageController();

	public syvelinIGui3dWebCameraImageController syvelinController
	{
		get { return _controller; }
	}

	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	private void Update()
	{
		_controller.onUpdate();
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
