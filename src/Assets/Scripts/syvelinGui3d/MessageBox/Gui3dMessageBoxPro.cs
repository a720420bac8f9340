/*
 * MonoBehaviour that creates a message box controller along with itself, forwards Awake and
 * OnDestroy to it, and exposes it through its interface.
 */
using UnityEngine;

public class syvelinGui3dMessageBoxPro : MonoBehaviour
{

	private syvelinGui3dMessageBoxProController _controller = new syvelinGui3dMessageBoxProController();

	public syvelinIGui3dMessageBoxProController syvelinController { get { return _controller; } }

	private void Awake()
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}

	private void OnDestroy()
	{
		_controller.onDestroy();
	}
}
