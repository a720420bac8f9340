/*
 * Builds a window on the owning GameObject: a background item, a centred text, a title bar across
 * the top and a list of child items placed below it. onAwake stacks these parts at increasingly
 * negative z and stores the next free depth in _zHeight for children. Size and screen changes
 * refit the text and title bar and then call onResizeCallback with the child list; layer and
 * transparency changes are pushed to the text, the title bar and every child.
 * syvelinGui3dWindowPro owns the controller and forwards Awake and OnDestroy to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dWindowProController : syvelinIGui3dBaseController, syvelinIGui3dWindowProController
{
	private MonoBehaviour _behaviour;
	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinIGui3dTitleBarProController _titleBar;
	private float _zHeight;
	private syvelinGui3dWindowProResizeEvent _onResizeCallback;
	/// <summary>
	/// Items parented under this window; each entry appears once, and this list is what
	/// onResizeCallback receives.
	/// </summary>
	private List<syvelinIGui3dItem> _children = new List<syvelinIGui3dItem>();

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return _zHeight; } }
	public syvelinIGui3dTitleBarProController titleBar { get { return _titleBar; } }

	public void AddChild(syvelinIGui3dItem child)
	{
		// Adding the same child twice is ignored. A new child is placed just below the title bar
		// at the window's child depth and takes on the window's layer and transparency.
		if (_children.Contains(child) == false)
		{
			child.transform.parent = _baseItem.transform;
			child.transform.localPosition = new Vector3(0.0f, -_titleBar.item.size.y, _zHeight);
			child.layer = _baseItem.layer;
			child.transparency = _baseItem.transparency;
			_children.Add(child);
		}
	}

	public void RemoveChild(syvelinIGui3dItem child)
	{
		if (_children.Contains(child) == true)
		{
			// Hands the child back to the GUI system's root transform and main layer; items not in
			// the list are ignored.
			child.transform.parent = syvelin.Unity.Gui.System.transform;
			child.layer = syvelin.Unity.Gui.System.mainLayerID;
			child.transparency = 0;
			_children.Remove(child);
		}
	}

	public void Update()
	{
		update_presentation();
	}

	public syvelinGui3dWindowProResizeEvent onResizeCallback { get { return _onResizeCallback; } set { _onResizeCallback = value; } }

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		// setup base item
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		// Depth stack: the text sits at z -0.001 and the title bar at -0.002, and _zHeight ends at
		// -0.003 for children added later.
		Vector3 zHeight = new Vector3(0, 0, -0.001f);
		// add mandatory text
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();;
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zHeight;
		zHeight.z += -0.001f;
		// add title bar
		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label = "Window";
		_titleBar.item.gameObject.name = "_titleBar";
		_titleBar.item.gameObject.transform.parent = oObj.transform;
		_titleBar.item.gameObject.transform.localPosition = zHeight;
		zHeight.z += -0.001f;
		_zHeight = zHeight.z;
	}

	public void onDestroy ()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged (GameObject oObj, int previousLayer)
	{
		int iLayer = oObj.layer;
		_textItem.gameObject.layer = iLayer;
		_titleBar.item.layer = iLayer;
		for (int i = 0; i < _children.Count; ++i)
		{
			_children[i].layer = oObj.layer;
		}
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_textItem.transparency = _titleBar.item.transparency = transparency;
		for (int i = 0; i < _children.Count; ++i)
		{
			_children[i].transparency = transparency;
		}
	}

	private void update_presentation()
	{
		// update canvas size
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		// update title bar of window which includes the buttons, too
		Vector3 vSize = _baseItem.size;
		// The title bar spans the full window width, and its height is taken from the skin.
		vSize.y = syvelinGui3dSystem.skin.titelBarHeight;
		_titleBar.item.size = vSize;
		Vector3 vPos = _titleBar.item.transform.localPosition;
		_titleBar.item.transform.localPosition = vPos;
		// Runs after the title bar is sized, so the callback sees the current layout; it receives
		// the live child list rather than a copy.
		if (_onResizeCallback != null)
		{
			_onResizeCallback(this, _children);
		}
	}
}


/// <summary>
/// Component side of the window; outside code reaches the controller only through the
/// syvelinController interface property.
/// </summary>
public class syvelinGui3dWindowPro : MonoBehaviour
{
	syvelinGui3dWindowProController _controller = new syvelinGui3dWindowProController();
	public syvelinIGui3dWindowProController syvelinController { get { return _controller; } }

	void Awake()
	{
		useGUILayout = false;
		// notify controller
		_controller.onAwake(this);
	}

	void OnDestroy()
	{
		_controller.onDestroy();
	}
}
