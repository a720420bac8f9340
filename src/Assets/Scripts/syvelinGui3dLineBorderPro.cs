/*
 * Unity component that forwards Awake and OnDestroy to a line-border controller and exposes it
 * through an interface.
 */
using UnityEngine;

public class syvelinGui3dLineBorderPro : MonoBehaviour
{
	syvelinGui3dLineBorderProController	_controller = new syvelinGui3dLineBorderProController();

	public	syvelinIGui3dLineBorderProController		syvelinController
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
