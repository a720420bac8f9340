/*
 * Unity component that forwards Awake and OnDestroy to its image controller, exposed through the
 * controller's interface as syvelinController.
 */
using UnityEngine;

public class syvelinGui3dEveImagePro : MonoBehaviour
{
	syvelinGui3dEveImageProController	_controller = new syvelinGui3dEveImageProController();

	public	syvelinIGui3dEveImageProController		syvelinController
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
