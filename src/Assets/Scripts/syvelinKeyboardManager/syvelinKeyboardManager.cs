/*
 * Unity component that owns one keyboard controller, exposes it by interface, turns off GUI layout
 * and closes its keyboard on destroy.
 */
using UnityEngine;

public class syvelinKeyboardManager : MonoBehaviour
{
	private syvelinKeyboardManagerController _controller = new syvelinKeyboardManagerController();

	public syvelinIKeyboardManagerController syvelinController
	{
		get { return _controller; }
	}

	private void Awake()
	{
		useGUILayout = false;
	}

	private void OnDestroy()
	{
		_controller.CloseKeyboard();
	}
}
