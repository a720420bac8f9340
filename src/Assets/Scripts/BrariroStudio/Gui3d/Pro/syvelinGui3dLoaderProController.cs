/*
 * Spinning loader widget with a centred message. onAwake builds the base item on the host's
 * BoxCollider, a text in front at z -0.003 and a non-interactive button with the loader texture at
 * z -0.001. The host's co_clip calls co_ResetLoader once and then co_UpdateLoader every frame,
 * rotating the button around the base item's centre and fading it. Activation of the base item
 * starts that coroutine and deactivation stops it, while size and screen changes run
 * update_presentation to refit the text and rescale the loader.
 */
using UnityEngine;

public class syvelinGui3dLoaderProController : syvelinIGui3dBaseController, syvelinIGui3dLoaderProController
{
	// Internal
	private float _speed = 360;
	private float _zHeight = 0f;
	private Vector3 _axis = Vector3.forward;
	private MonoBehaviour _behaviour = null;
	private float _angleStep = 1f;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dButtonProController _loader;

	// Callbacks
	private syvelinGui3dLoaderProControllerEvent _onTimeoutCallback;

	// Properties
	public syvelinIGui3dItem item {get {return _baseItem;}}
	public syvelinIGui3dMeshText text{get {return _textItem;}}
	/// <summary>
	/// Depth of the message text, the front-most child.
	/// </summary>
	public float zHeight {get {return _zHeight;}}

	// Inner accessors
	public Color color {get {return _loader.item.mesh.color;} set {_loader.item.mesh.color = value;}}
	/// <summary>
	/// The text is re-laid out at once.
	/// </summary>
	public string message {get {return _textItem.text;} set {_textItem.text = value; _textItem.Update();}}
	public float speed {get {return _speed;} set {_speed = value;}}

	// Misc
	public void SetTimeout(float seconds)
	{		
		// Restarting by name makes only the latest delay count.
		_behaviour.StopCoroutine("co_timeout");
		_behaviour.StartCoroutine("co_timeout", seconds);
	}	

	public void Update()
	{		
		update_presentation();
	}

	// Callbacks
	public syvelinGui3dLoaderProControllerEvent onTimeoutCallback {get {return _onTimeoutCallback;} set {_onTimeoutCallback = value;}}
	
	// Startup
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;

		// Set Gui
		GameObject oSetting = _behaviour.gameObject;
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oSetting, oSetting.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
		_baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
		_baseItem.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
		_baseItem.onActiveCallback += new syvelinOnObjectCallback(onActive);
		_baseItem.onWillbeDeactivatedCallback += new syvelinOnObjectCallback(onWillbeDeactivated);
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.isTrasparent = true;

		// Text
		Vector3 localPosition = new Vector3(0f, 0f, -0.003f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oSetting.transform;
		_textItem.gameObject.transform.localPosition = localPosition;
		// The same vector is reused with z -0.001 for the loader, so the loader sits behind the
		// text.
		_zHeight = localPosition.z;
		localPosition.z = -0.001f;
	
		_loader = syvelin.Unity.Gui.System.CreateButton();
		_loader.item.name = "_loader";
		_loader.item.transform.parent = oSetting.transform;
		_loader.item.transform.localPosition = localPosition;
		_loader.item.isInteractive = false;
		_loader.item.mesh.texture = syvelin.Unity.Gui.System.skin.loaderTexture;
		_loader.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			
		};

		_loader.label = string.Empty;
		// The loader is tinted with the skin's alertColor, while the base uses backgroundColor.
		_loader.item.mesh.color = syvelin.Unity.Gui.System.skin.alertColor;
	}

	public void onDestroy()
	{
		// The spin coroutine is stopped before the text and base item are released.
		co_Stop();
		_textItem.Term();
		_baseItem.Term();
	}
	
	// Coroutines
	public void co_ResetLoader()
	{
		_loader.item.transform.localRotation = Quaternion.identity;
		_loader.item.transform.localPosition = new Vector3(0f, 0f, _loader.item.transform.localPosition.z);
		_axis = _loader.item.transform.forward;
		
		Color c = _loader.item.mesh.color;
		c.a = 1f;
		_loader.item.mesh.color = c;

		_angleStep = _speed / syvelin.Unity.syvelinSystem.frameRate;
	}
		
	public void co_UpdateLoader()
	{			
		// Rotates around the base item's bounds centre by the negative step each frame.
		_loader.item.transform.RotateAround(_baseItem.bounds.center, _axis, -_angleStep);
		
		// Maps the rotation quaternion's z in [-1, 1] to p in [0, 1], and alpha goes from 1 to
		// 0.25: at identity z is 0, p is 0.5 and alpha is 0.625.
		float p = (_loader.item.transform.localRotation.z + 1f) * 0.5f;
		Color c = _loader.item.mesh.color;
		c.a = Mathf.Lerp(1f, 0.25f, p);
		_loader.item.mesh.color = c;
	}
	
	public void co_Start()
	{            
		// Stopping first avoids running two spin coroutines at once.
		_behaviour.StopCoroutine ("co_clip");
		_behaviour.StartCoroutine ("co_clip");
	}
	
	public void co_Stop()
	{
		_behaviour.StopCoroutine ("co_clip");
	}

	public void co_StopTimeout()
	{
		_behaviour.StopCoroutine ("co_timeout");
	}

	// Events
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;
		_textItem.gameObject.layer = layer;
		_loader.item.layer = layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = transparency;
		_loader.item.transparency = transparency;
	}
	
	private void onActive(syvelinIGui3dItem oObj)
	{
		co_Start();
	}

	private void onWillbeDeactivated(syvelinIGui3dItem oObj)
	{
		co_Stop();
	}

	// Internal
	private void update_presentation()
	{
		Vector3 localScale = Vector3.one;
		Vector3 screenSize = _baseItem.size;

		_textItem.containerSize = screenSize;
		_textItem.Update();

		float a = screenSize.x / screenSize.y;

		if (a >= 1f)
		{
			localScale.x /= a;
		}
		else
		{
			localScale.y *= a;
		}
		
		_loader.item.mesh.scale = localScale;
		_loader.item.size = _baseItem.size;
		// Also snaps the rotation back to the start while the spin coroutine keeps running.
		_loader.item.transform.localRotation = Quaternion.identity;
		_loader.item.transform.localPosition = new Vector3(0f, 0f, _loader.item.transform.localPosition.z);
		_axis = _loader.item.transform.forward;
	}
}
