/*
 * MonoBehaviour host that creates a pop-up controller, wakes it in Awake, tears it down in
 * OnDestroy, and exposes it through an interface.
 */
using UnityEngine;

public class syvelinGui3dEvePopUpPro : MonoBehaviour
{
	syvelinGui3dPopUpProController _controller = new syvelinGui3dPopUpProController();
	public syvelinIGui3dEvePopUpProController syvelinController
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
