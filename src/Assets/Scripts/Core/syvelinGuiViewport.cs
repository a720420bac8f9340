using UnityEngine;

/// <summary>
/// A camera the syvelinSelectionManager can raycast through.
/// </summary>
public class syvelinGuiViewport : MonoBehaviour
{
	public Camera syvelinCamera
	{
		get { return GetComponent<Camera>(); }
	}
}
