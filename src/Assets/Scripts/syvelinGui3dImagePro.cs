/*
 * Unity component that forwards its Awake and OnDestroy to an image controller and exposes that
 * controller through an interface.
 */
using UnityEngine;

public class syvelinGui3dImagePro : MonoBehaviour
{
	syvelinGui3dImageProController	_controller = new syvelinGui3dImageProController();

	public	syvelinIGui3dImageProController		syvelinController
	{
		get { return _controller; }
	}

	void Awake()
	{
		useGUILayout			= false;
		_controller.onAwake(this);
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
