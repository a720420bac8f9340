/*
 * Tracks the world-space rectangle an orthographic camera sees and keeps a background button
 * filling it. onAwake takes the Camera on the same object, parents a new button to it and
 * subscribes to screen changes. It then calls onScreenChanged once, so the view bounds and pixel
 * size are set before other code reads them.
 */
using UnityEngine;

public class syvelinGui3dOrthogonalCameraProController : syvelinIGui3dOrthogonalCameraProController
{
	MonoBehaviour _behaviour = null;
	Camera _camera = null;
	syvelinIGui3dButtonProController _background = null;
	Vector3 _worldViewMin = Vector3.zero;
	Vector3 _worldViewMax = Vector3.zero;
	Vector3 _worldViewDelta = Vector3.zero;
	Vector2 _pixelSize = Vector2.zero;
	
	public syvelinIGui3dButtonProController background
	{
		get { return (_background); }
	}
	public Camera camera
	{
		get { return (_camera); }
	}
	public Vector3 worldViewMin
	{
		get { return (_worldViewMin); }
	}
	public Vector3 worldViewMax
	{
		get { return (_worldViewMax); }
	}
	public Vector3 worldViewDelta
	{
		get { return (_worldViewDelta); }
	}
	public Vector2 pixelSize
	{
		get { return (_pixelSize); }
	}
	
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		_camera = _behaviour.GetComponent<Camera>();
		_background = syvelin.Unity.Gui.System.CreateButton();
		_background.item.name = "background";
		_background.item.transform.parent = _behaviour.transform;
		Vector3 pos = _background.item.transform.localPosition;
		// Places the background one unit inside the far clip plane, behind nearer content.
		pos.z = _camera.farClipPlane-1;
		_background.item.transform.localPosition = pos;
		_background.text.text = string.Empty;
		_background.item.onScreenChangedCallback += onScreenChanged;
		_background.onGfxStateCallback = new syvelinGui3dButtonProGfxEvent(onGfxCallback);
		_background.Update();
		onScreenChanged(-1,-1);
	}

	public void onDestroy() 
	{
	}
	void onGfxCallback(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) 
	{
	}
	void onScreenChanged(float w, float h) 
	{
		_worldViewMin = _camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
		_worldViewMax = _camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
		_worldViewDelta = _worldViewMax - _worldViewMin;
		// World size of one pixel; for example, a view 10 units wide on a 1000-pixel screen gives
		// 0.01.
		_pixelSize.x = _worldViewDelta.x/Screen.width;
		_pixelSize.y = _worldViewDelta.y/Screen.height;
		Vector3 pos = syvelinAlignUtility.ObjectBoundsToScreen( syvelinAlignUtility.EMode.TopLeft, _camera, _background.item.transform.position, _background.item.bounds);
		_background.item.transform.position = pos;
		// z is cleared after the pixel sizes are computed, so the background gets a flat size.
		_worldViewDelta.z = 0f;
		// Enlarges the mesh by one pixel's width, for example a scale of 1.01 in that case.
		_background.item.mesh.scale = Vector3.one*(1f+_pixelSize.x);
		_background.item.size = _worldViewDelta;
	}
}
