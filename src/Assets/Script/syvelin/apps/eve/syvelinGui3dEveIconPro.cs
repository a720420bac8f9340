/*
 * Unity component that owns an icon controller, forwards Awake and OnDestroy to it, and exposes it
 * through its interface.
 */
using UnityEngine;

public class syvelinGui3dEveIconPro : MonoBehaviour
{
	syvelinGui3dEveIconProController _controller = new syvelinGui3dEveIconProController();
	public syvelinIGui3dEveIconProController syvelinController
	{
		get { return _controller; }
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
