/*
 * Turns a list controller into a list panel with a scroll bar, an optional border, user data for
 * each item and a size for each item along the layout axis. onAwake must run before anything else:
 * it stores the item and list, creates the scroll bar under the list item, hooks the list's
 * content events to keep the scroll bar in step, and builds the border. AddItem puts each new item
 * where the list's current driver size ends and records its size, and Reorder passes those
 * recorded sizes back to the list. Screen changes, size changes and Update all lead to
 * update_presentation, which resizes the scroll bar and border and recentres the content when
 * centerItems is set.
 */
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dListProController : syvelinIGui3dBaseController, syvelinIGui3dListProController
{
	// Internal
	private MonoBehaviour _behaviour;
	private syvelinIGui3dItem _item;
	private syvelinIGui3dListController _list;
	private syvelinIGui3dScrollBarProController _scrollBar;
	private syvelinGui3dMeshBorder _border;
	private bool _centerItems = false;
	private float _zHeight = 0f;
	/// <summary>
	/// Lowest item zHeight seen so far, minus 0.001, so it stays at or below zero; an item with
	/// zHeight -0.02 makes it -0.021. Added to _zHeight, it puts the scroll bar and border in front
	/// of the deepest item. Only RemoveAllItems resets it.
	/// </summary>
	private float _maxItemZ = 0f;
	private Vector3[] _linesPoints = new Vector3[5];
	private Color[] _linesColors = new Color[5];
    /// <summary>
    /// Keyed by item controller; a stored value may be null.
    /// </summary>
    private Dictionary<syvelinIGui3dBaseController, System.Object> _userData = new Dictionary<syvelinIGui3dBaseController, object>();
    /// <summary>
    /// Extent of each item along the layout axis (x when horizontal, y when vertical), handed to
    /// ReorderHorizontally or ReorderVertically.
    /// </summary>
    private Dictionary<syvelinIGui3dBaseController, float> _itemsSize = new Dictionary<syvelinIGui3dBaseController, float>();

	// Orientation
	private bool _bHorizontal = false;
	private bool _bScrollable = true;

	// Callbacks
	private syvelinGui3dListProEvenContentUpdate _onContentUpdateCallback = null;
	private syvelinGui3dListProEvenSelectionChanged _onSelectionChangedCallback = null;

	// Properties
	public syvelinGui3dMeshBorder border {get {return _border;}}
	public syvelinIGui3dItem item {get {return _item;}}
	public syvelinIGui3dMeshText text {get {return _list.text;}}
	/// <summary>
	/// _zHeight is this item's zHeight minus 0.001 (set in onAwake), shifted further by _maxItemZ.
	/// </summary>
	public float zHeight {get {return _zHeight + _maxItemZ;}}

	public bool horizontal 
	{
		get { return _bHorizontal; }
		// Turns scrolling on for the chosen axis whatever _bScrollable holds, so set horizontal
		// before scrollable=false or scrolling comes back on.
		set
		{
			_bHorizontal = value;

			if (_bHorizontal)
			{
				_list.scrollHorizontal = true;
				_list.scrollVertical = false;

				_scrollBar.orientation = EScrollBarOrientation.BottomHorizontal;
			}
			else
			{
				_list.scrollHorizontal = false;
				_list.scrollVertical = true;

				_scrollBar.orientation = EScrollBarOrientation.RightVertical;
			}
		}
	}

	public bool scrollable
	{
		get { return _bScrollable; }
		// Uses _bHorizontal to pick the axis; false turns off both axes.
		set
		{
			_bScrollable = value;

			if (_bScrollable)
			{
				if (_bHorizontal)
				{
					_list.scrollHorizontal = true;
					_list.scrollVertical = false;
				}
				else
				{
					_list.scrollHorizontal = false;
					_list.scrollVertical = true;
				}
			}
			else
			{
				_list.scrollHorizontal = false;
				_list.scrollVertical = false;
			}
		}
	}

	public bool outline 
	{
		get {return _border.gameObject.activeSelf;}
		set {_border.gameObject.SetActive(value);}
	}

	public bool centerItems{get {return _centerItems;} set {_centerItems = value;}}
	public int count {get {return _list.children.Count;}}
    public List<syvelinIGui3dBaseController> children { get { return _list.children; } }

    /// <summary>
    /// driverSize with y negated, the same conversion update_scroll_bar and the centering code use,
    /// so it can be compared with _item.size.
    /// </summary>
    public Vector3 contentArea
    {
        get
        {
            Vector3 v3 = _list.driverSize;
            return new Vector3(v3.x, -_list.driverSize.y, _list.driverSize.z);
        }
    }

    public syvelinIGui3dScrollBarProController scrollBar{get {return _scrollBar;}}

	// Crop camera
	public void AttachCropCamera(Camera oCamera)
	{
		_list.AttachCropCamera(oCamera);
	}

	public Camera DetachCropCamera()
	{
		return _list.DetachCropCamera();
	}

	// Items
	public void SetItemUserData(syvelinIGui3dBaseController oItem, System.Object userData)
	{
        if (!_userData.ContainsKey(oItem))
        {
            _userData.Add (oItem, userData);
        }
        else
		{
			_userData[oItem] = userData;
		}
	}

    /// <summary>
    /// Returns null both for an unknown item and for an item stored with null.
    /// </summary>
    public System.Object GetItemUserData(syvelinIGui3dBaseController oItem)
    {
        System.Object userData = null;

        if (_userData.ContainsKey(oItem))
		{
			userData = _userData[oItem];
		}

		return userData;
	}

    public void AddItem(syvelinIGui3dBaseController oItem, System.Object userData = null)
	{
		// Keep _maxItemZ in front of the deepest item added so far.
		if (oItem.item.controller.zHeight < _maxItemZ)
		{
			_maxItemZ = oItem.item.controller.zHeight - 0.001f;
		}

		Vector3 size = oItem.item.size;
		Vector3 position = Vector3.zero;
		
		// Append along the axis: the new item starts where the current content ends, e.g. vertical
		// with driverSize.y -0.3 gives position (0, -0.3, 0).
		if (_bHorizontal)
		{
			position.x = _list.driverSize.x;
			position.y = 0f;
		}
		else
		{
			position.x = 0f;
			position.y = _list.driverSize.y;
		}

		_list.AddGui3dItem(oItem, position, size);

		// Without centering the content goes back to the origin; with centering the offset set by
		// Reorder or update_presentation is kept.
		if (!_centerItems)
		{
			_list.driverOffset = Vector3.zero;
		}

		_list.ForceUpdate();

		// Adding an item again without userData overwrites its earlier data with null.
		if (!_userData.ContainsKey(oItem))
		{
			_userData.Add (oItem, userData);
		}
		else
		{
			_userData[oItem] = userData;
		}

		// The axis is read when the item is added; after changing horizontal, call Reorder(true)
		// to re-read the sizes.
		if (_bHorizontal)
		{
			if (!_itemsSize.ContainsKey(oItem))
			{
				_itemsSize.Add(oItem, size.x);
			}
			else
			{
				_itemsSize[oItem] = size.x;
			}
		}
		else
		{
			if (!_itemsSize.ContainsKey(oItem))
			{
				_itemsSize.Add(oItem, size.y);
			}
			else
			{
				_itemsSize[oItem] = size.y;
			}
		}		
	}

	/// <summary>
	/// Clears the bookkeeping, then removes the item and resets the driver offset even when
	/// centerItems is set; the next Reorder or update_presentation centres again. _maxItemZ is not
	/// recomputed.
	/// </summary>
	public void RemoveItem(syvelinIGui3dBaseController oItem, bool bDestroy = true)
	{
		if (_userData.ContainsKey(oItem))
		{
			_userData.Remove(oItem);
		}

		if (_itemsSize.ContainsKey(oItem))
		{
			_itemsSize.Remove(oItem);
		}

		_list.RemoveGui3dItem(oItem);
		_list.driverOffset = Vector3.zero;
		_list.ForceUpdate();

		if (bDestroy)
		{
			// Pass bDestroy=false to keep the item's GameObject for reuse.
			Object.Destroy(oItem.item.gameObject);
		}
	}

	/// <summary>
	/// With bBottom, takes the last item of the first run of active children: [active A, active B,
	/// inactive C] gives B; if that run reaches the end, or no child is active, the last child is
	/// used. It then moves the driver along y only, so that item sits _item.size.y below the list
	/// item's position. An empty list moves nothing.
	/// </summary>
	public void AlignContent(bool bBottom = true)
	{
		if (bBottom)
		{
			syvelinIGui3dBaseController obj = null;
			bool stop = false;
			
			for(int i=0; i<_list.children.Count; i++)
			{
				obj = _list.children[i];
				if (obj.item.isActive)
				{
					stop = true;
				}
				else if (stop)
				{
					if (i > 0)
					{
						obj = _list.children[i-1];
					}
					
					break;
				}
			}
			
			if (obj != null)
			{
				Vector3 delta = _list.item.transform.position - (_item.size) - obj.item.transform.position;
				_list.driver.transform.Translate(0f, delta.y, 0f);
			}
		}
		else
		{
			// The other branch only finds the first active child and writes its world position to
			// the console; nothing moves.
			syvelinIGui3dBaseController obj = null;
			for(int i=0; i<_list.children.Count; i++)
			{
				obj = _list.children[i];
				if (obj.item.isActive)
				{
					break;
				}
				else
				{
					obj = null;
				}
			}
			
			if (obj != null)
			{
				syvelin.Console.WriteLine(obj.item.transform.position);
			}
		}
	}
	
    /// <summary>
    /// With bRecompute, re-reads the size of every child along the current axis before reordering;
    /// otherwise the sizes stored by AddItem are used.
    /// </summary>
    public void Reorder(bool bRecompute = false)
    {
		if (bRecompute)
		{
			if (_bHorizontal)
			{
				for(int i=0; i<_list.children.Count; i++)
				{
					_itemsSize[_list.children[i]] = _list.children[i].item.size.x;
				}
				
				_list.ReorderHorizontally(_itemsSize);
			}
			else
			{
				for(int i=0; i<_list.children.Count; i++)
				{
					_itemsSize[_list.children[i]] = _list.children[i].item.size.y;
				}

				_list.ReorderVertically(_itemsSize);
			}
		}
		else
		{
			if (_bHorizontal)
			{
				_list.ReorderHorizontally(_itemsSize);
			}
			else
			{
				_list.ReorderVertically(_itemsSize);
			}
		}

		// Centres by half the spare space: panel height 1.0 and content 0.6 give delta.y 0.4 and
		// offset.y 0.2. When the content fills or overflows the panel, the offset on that axis
		// keeps its previous value.
		if (_centerItems)
		{
			Vector3 area = _item.size;
			Vector3 contentArea = _list.driverSize;
			contentArea.y = -contentArea.y;
			Vector3 delta = area - contentArea;
			Vector3 offset = _list.driverOffset;

			if (_bHorizontal)
			{
				if (delta.x > 0f)
				{
					offset.x = delta.x * 0.5f;
				}
			}
			else
			{
				if (delta.y > 0f)
				{
					offset.y = delta.y * 0.5f;
				}
			}

			_list.driverOffset = offset;
		}
    }

	public void RemoveAllItems(bool bDestroy = true)
	{
		_list.RemoveAllItems(bDestroy);
		// Besides emptying the list, resets depth tracking and both dictionaries.
		_maxItemZ = 0f;
		_userData.Clear();
		_itemsSize.Clear();
	}

	public void Update()
	{
		_list.ForceUpdate();
		update_presentation();
	}

	// Callbacks
	public syvelinGui3dListProEvenContentUpdate onContentUpdateCallback {get {return _onContentUpdateCallback;} set {_onContentUpdateCallback = value;}}
	public syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback {get {return _onSelectionChangedCallback;} set {_onSelectionChangedCallback = value;}}

	// Runtime
	public void onAwake(MonoBehaviour behaviour, syvelinIGui3dItem item, syvelinIGui3dListController list)
	{
		_behaviour = behaviour;
		_item = item;
		_list = list;
		_list.cursorEnabled = false;
		_list.scrollHorizontal = false;
		_list.scrollVertical = true;

		_list.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

		// Scroll bar
		_scrollBar = syvelin.Unity.Gui.System.CreateScrollBar();
		_scrollBar.item.name = "_scrollBar";
		_scrollBar.item.isActive = false;
		_scrollBar.item.mesh.color = new Color(1f,1f,1f,0.3f);
		_scrollBar.orientation = EScrollBarOrientation.RightVertical;
		_scrollBar.visibleArea = Vector3.one;
		_scrollBar.contentArea = Vector3.one; 
		_scrollBar.thickness = 0.01f;
		_scrollBar.position = 0.0f;
		_scrollBar.item.transform.parent = _list.item.transform;
		_scrollBar.item.transform.localPosition = Vector3.zero;

		// List callbacks
		_list.onContentUpdateStartCallback += delegate(syvelinIGui3dListController sender, Vector3 normalizedPosition)
		{
			if (_scrollBar.item.isActive)
			{
				update_scroll_bar(normalizedPosition);
				_scrollBar.item.Show(true, true, 0f);
			}
		};		

		_list.onContentUpdateCallback += delegate(syvelinIGui3dListController sender, Vector3 normalizedPosition)
		{
			if (_scrollBar.item.isActive)
			{
				update_scroll_bar(normalizedPosition);
			}
		};

		_list.onContentUpdateStopCallback += delegate(syvelinIGui3dListController sender, Vector3 normalizedPosition)
		{
			if (_scrollBar.item.isActive)
			{
				update_scroll_bar(normalizedPosition);
				_scrollBar.item.Show(false, true, 0.5f);
			}		
		};

		// Re-raises the list's selection change with this controller as sender.
		_list.onSelectionChangeCallback += delegate(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
		{
			if (_onSelectionChangedCallback != null) _onSelectionChangedCallback(this, selected, lost);
		};

		// Item callbacks
		_item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
		_item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
		_item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

		// Border
		Vector3 localPosition = Vector3.zero;
		localPosition.z = _item.zHeight;
		localPosition.z += -0.001f;

		GameObject go = new GameObject("_border");
		_border = new syvelinGui3dMeshBorder();
		_border.Init(go);
		_border.gameObject.transform.parent = behaviour.transform;
		_border.gameObject.transform.localPosition = Vector3.zero;
		_border.color = syvelin.Unity.Gui.System.skin.eveLineColor;
		// Square corners: mask 0, radius 0, resolution 0.
		_border.isInner = true;
		_border.cornerMask = 0x0;
		_border.cornerRadius = 0f;
		_border.cornerResolution = 0;

		_zHeight = localPosition.z;
	}

	public void onDestroy()
	{
		// Releases only the border created in onAwake.
		_border.Term();
	}

	// Internal
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the new layer to the scroll bar and border so they follow the panel.
		int layer = oObj.layer;
		_scrollBar.item.layer = layer;
		_border.gameObject.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		// Passes the panel's transparency on to its decorations.
		_scrollBar.item.transparency = transparency;
		_border.transparency = transparency;
	}

	/// <summary>
	/// Refreshes the bar's areas, takes x or y of the list's normalized position according to the
	/// bar's orientation, then pins the bar's z in front of the items.
	/// </summary>
	private void update_scroll_bar(Vector3 normalizedPosition)
	{
		_scrollBar.visibleArea = _item.size;
		_scrollBar.contentArea = new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);
		
		switch (_scrollBar.orientation)
		{
			case EScrollBarOrientation.BottomHorizontal :
			case EScrollBarOrientation.TopHorizontal :
				_scrollBar.position = normalizedPosition.x;
				break;

			case EScrollBarOrientation.RightVertical :
			case EScrollBarOrientation.LeftVertical :
				_scrollBar.position = normalizedPosition.y;
				break;
		}

		_scrollBar.Update();

		Vector3 v3 = _scrollBar.item.transform.localPosition;
		v3.z = _zHeight + _maxItemZ;
		_scrollBar.item.transform.localPosition = v3;
	}

	private void update_presentation()
	{
		if (_scrollBar.item.isActive)
		{
			// Bar thickness is three times mainCamera.pixelSize.x, and the border below uses one;
			// both are recomputed when the screen or size changes.
			_scrollBar.thickness =  syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 3f;
			_scrollBar.visibleArea = _item.size;
			_scrollBar.contentArea = new Vector3(_list.driverSize.x, -_list.driverSize.y, _list.driverSize.z);
			_scrollBar.Update();
		}

		// The depth is pinned even while the bar is inactive, so it is right when the bar appears.
		Vector3 v3 = _scrollBar.item.transform.localPosition;
		v3.z = _zHeight + _maxItemZ;
		_scrollBar.item.transform.localPosition = v3;

		// Border
		if (_border.gameObject.activeSelf)
		{
			_border.gameObject.transform.localPosition = new Vector3(0f, 0f, _zHeight + _maxItemZ);	
			_border.size = item.size;
			_border.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
			_border.Update();
		}

		// Centering
		if (_centerItems)
		{
			// Same centering as in Reorder, repeated on each presentation update.
			Vector3 area = _item.size;
			Vector3 contentArea = _list.driverSize;
			contentArea.y = -contentArea.y;
			Vector3 delta = area - contentArea;
			Vector3 offset = _list.driverOffset;
			
			if (_bHorizontal)
			{
				if (delta.x > 0f)
				{
					offset.x = delta.x * 0.5f;
				}
			}
			else
			{
				if (delta.y > 0f)
				{
					offset.y = delta.y * 0.5f;
				}
			}
			
			_list.driverOffset = offset;
		}
	}
}
