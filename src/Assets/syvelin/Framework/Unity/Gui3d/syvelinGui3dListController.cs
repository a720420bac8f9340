/*
 * Runs a scrollable, selectable list of 3D GUI items. Each added item is parented under a driver
 * object, and scrolling moves only that driver inside the parent item's area. Adding, removing and
 * reordering items keep a running content extent and a centering offset. The drag handlers,
 * momentum scrolling and a timed snap-back use these to detect and correct overscroll through a
 * per-axis bit mask. Driver movement is reported as a normalized position through start, update
 * and stop callbacks, and clicked items become the selection, which a cursor follows. Init must
 * run first, then Update and LateUpdate each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dListController : syvelinIGui3dBaseController, syvelinIGui3dListController
{
	private syvelinGui3dMeshText _textItem;
	/// <summary>
	/// Items in display order; _listSelection holds each item's GameObject at the same index, so
	/// both lists must always be added to and removed from together.
	/// </summary>
	private List<syvelinIGui3dBaseController> _list = new List<syvelinIGui3dBaseController>();
	private List<GameObject> _listSelection = new List<GameObject>();
	private syvelinGui3dListOnSelectionChangeCallback _on_selection_change_callback;
	/// <summary>
	/// Per-axis momentum; scrollHorizontal and scrollVertical set its per-axis time.
	/// </summary>
	private syvelinMomentumScrolling _momentumScrollig = new syvelinMomentumScrolling();
	/// <summary>
	/// Timer for the snap-back of the driver after overscroll: 1 second when momentum hits an edge,
	/// 0.25 seconds after a release.
	/// </summary>
	private syvelinStateMachineTimer _alignOverflow = new syvelinStateMachineTimer();
	private syvelinIGui3dItem _parent;
	private syvelinIGui3dItem _cursor;
	private syvelinDraggableCallbacks _draggable;
	/// <summary>
	/// Holds every item as a child; scrolling moves this object, never the items themselves.
	/// </summary>
	private GameObject _driver;
	/// <summary>
	/// Set to 1 on release; Update clears it and fires the stop callback on the first frame the
	/// driver did not move.
	/// </summary>
	private int _driver_status;
	/// <summary>
	/// Content extent from the driver origin: x grows rightward as a positive width, y grows
	/// downward as a negative value, and z is the small depth at which items are placed.
	/// </summary>
	private Vector3 _driverSize = Vector3.zero;
	/// <summary>
	/// Shift that centers content smaller than the parent; zero on an axis where content fills or
	/// exceeds the parent.
	/// </summary>
	private Vector3 _driverOffset = Vector3.zero;
	private Vector3 _driverNormalizedPosition = Vector3.zero;
	/// <summary>
	/// Overscroll bit mask from computeOverflow: 1, 2 and 4 flag the start side of x, y and z, and
	/// 16, 32 and 64 the far side.
	/// </summary>
	private int _overflow;
	/// <summary>
	/// Target driver position per flagged axis, filled by computeOverflowSize.
	/// </summary>
	private Vector3 _overflowSize = Vector3.zero;
	/// <summary>
	/// Turned on once content exceeds the parent on an axis, which enables per-item culling in
	/// updateVisibility; nothing in this class turns it off again.
	/// </summary>
	private bool _visibilityUpdate;
	private syvelinAlignUtility.EMode _eAlignMode = syvelinAlignUtility.EMode.Center;
	private Camera _alignCamera;
	private bool _alignCameraExend;
	private Camera _viewportCamera;
	/// <summary>
	/// Requests matchViewportWithParent on the next LateUpdate.
	/// </summary>
	private bool _viewportUpdate;
	private Color _selectionColor = Color.white;
	/// <summary>
	/// -1 means nothing is selected; _lastIndex holds the previous selection the same way.
	/// </summary>
	private int _selectedIndex = -1;
	private int _lastIndex = -1;
	/// <summary>
	/// While true, selecting the already selected index still refreshes the cursor and fires the
	/// selection callback.
	/// </summary>
	private bool _bReselect = true;
	private bool _cursorEnabled = true;
	private syvelinGui3dListOnContentUpdateChangeCallback _onContentUpdateStartCallback;
	private syvelinGui3dListOnContentUpdateChangeCallback _onContentUpdateCallback;
	private syvelinGui3dListOnContentUpdateChangeCallback _onContentUpdateStopCallback;

	public syvelinGui3dListController()
	{
	}

	public syvelinIGui3dItem item
	{
		get
		{
			return _parent;
		}
	}

	public syvelinIGui3dMeshText text
	{
		get
		{
			return _textItem;
		}
	}

	public float zHeight
	{
		get
		{
			return 0f;
		}
	}

	/// <summary>
	/// Scrolling on x is the inverse of the drag lock, and the momentum time component for x
	/// follows the same switch: 0.4 when on, 0 when off.
	/// </summary>
	public bool scrollHorizontal
	{
		get
		{
			return !_draggable.lockX;
		}
		set
		{
			_draggable.lockX = !value;

			Vector3 time = _momentumScrollig.time;
			time.x = (value == false ? 0.0f : 0.4f);
			_momentumScrollig.time = time;
		}
	}

	/// <summary>
	/// Same as scrollHorizontal, for the y axis.
	/// </summary>
	public bool scrollVertical
	{
		get
		{
			return !_draggable.lockY;
		}
		set
		{
			_draggable.lockY = !value;

			Vector3 time = _momentumScrollig.time;
			time.y = (value == false ? 0.0f : 0.4f);
			_momentumScrollig.time = time;
		}
	}

	public GameObject driver
	{
		get
		{
			return _driver;
		}
	}

	public Vector3 driverSize
	{
		get
		{
			return _driverSize;
		}
	}

	/// <summary>
	/// Computed by driver_position_updated; 0 at the start of the content and 1 when scrolled to
	/// its end on each axis.
	/// </summary>
	public Vector3 driverNormalizedPosition
	{
		get
		{
			return _driverNormalizedPosition;
		}
	}

	public Vector3 driverOffset
	{
		get
		{
			return _driverOffset;
		}
		set
		{
			if (_driverOffset != value)
			{
				_driverOffset = value;
			}
		}
	}

	public Vector3 size
	{
		get
		{
			return _parent.mesh.size;
		}
		// Resizes the parent's mesh and the item together, then recomputes the centering offset
		// against the new size.
		set
		{
			_parent.mesh.size = value;
			_parent.size = value;

			update_driver_offset();
		}
	}

	public List<syvelinIGui3dBaseController> children
	{
		get
		{
			return _list;
		}
	}

	/// <summary>
	/// Closes the gap left by the removed item by shifting every later item by the vertical spacing
	/// between the removed item and its successor, and shrinks the content height by that spacing.
	/// Unknown items and an empty list are ignored. Selection is cleared rather than remapped,
	/// because indices after the removed one shift down.
	/// </summary>
	public void RemoveGui3dItem(syvelinIGui3dBaseController oItem)
	{
		if (_list.Count == 0)
		{
			return;
		}
		int previous = -1;
		int just = -1;
		float distance = 0f;

		int index = _list.IndexOf(oItem);
		if (index == -1)
		{
			return;
		}
		// First item: the spacing to the second item is removed; with a single item the whole
		// content height goes, so _driverSize.y returns to zero.
		if (index == 0)
		{
			if (_list.Count > 1)
			{
				just = 1;
				Vector3 beforeJustPosition = _list[index].item.transform.localPosition;
				Vector3 justPosition = _list[just].item.transform.localPosition;
				distance = justPosition.y - beforeJustPosition.y;
				for (int a = just; a < _list.Count; a += 1)
				{
					_list[a].item.transform.Translate(0f, -distance, 0f);
				}
			}
			else
			{
				distance = _driverSize.y;
			}
		}
		else
		{
			// Last item: nothing moves, and the spacing to the previous item is removed from the
			// height.
			if (index == _list.Count - 1)
			{
				if (_list.Count > 1)
				{
					previous = index - 1;
					Vector3 currentPosition = _list[index].item.transform.localPosition;
					Vector3 previousPosition = _list[previous].item.transform.localPosition;
					distance = currentPosition.y - previousPosition.y;
				}
			}
			else
			{
				previous = index - 1;
				just = index + 1;
				Vector3 currentPosition = _list[index].item.transform.localPosition;
				Vector3 justPosition = _list[just].item.transform.localPosition;
				distance = justPosition.y - currentPosition.y;
				for (int a = just; a < _list.Count; a += 1)
				{
					_list[a].item.transform.Translate(0f, -distance, 0f);
				}
			}
		}

		// The spacing is negative for a list laid out downward (items at y 0 and -1 give -1), so
		// subtracting it raises _driverSize.y toward zero, shrinking the content.
		_driverSize.y -= distance;

		// Content now shorter than the parent is recentered: with parent height 4 and
		// _driverSize.y -3 the offset is 4 * 0.5 - 1.5 = 0.5.
		if (-_driverSize.y < size.y)
		{
			_driverOffset.y = size.y * 0.5f - _driverSize.y * -0.5f;
		}

		_list.RemoveAt(index);
		_listSelection.RemoveAt(index);
		_selectedIndex = -1;
		_lastIndex = -1;
		// The cursor may be parented to the removed item, so it goes back under the driver before
		// the item is detached.
		_cursor.gameObject.transform.parent = _driver.transform;
		update_cursor();

		// The item is left in the scene as a root object, not destroyed.
		oItem.item.transform.parent = null;

		driver_position_updated(1);
	}

	/// <summary>
	/// Resets extent and offset to the empty state Init sets up, then either destroys each item's
	/// GameObject or unparents it, and clears the selection. The cursor is moved under the driver
	/// first, so destroying the selected item does not take the cursor with it.
	/// </summary>
	public void RemoveAllItems(bool bDestroy = true)
	{
		_driverOffset = Vector3.zero;
		_driverSize = Vector3.zero;
		_driverSize.z = -0.001f;

		_cursor.gameObject.transform.parent = _driver.transform;
		for (int a = 0; a < _list.Count; a += 1)
		{
			syvelinIGui3dBaseController obj = _list[a];
			if (bDestroy == true)
			{
				UnityEngine.Object.Destroy(obj.item.gameObject);
			}
			else
			{
				obj.item.transform.parent = null;
			}
		}
		_list.Clear();
		_listSelection.Clear();
		_selectedIndex = -1;
		_lastIndex = -1;
		update_cursor();

		driver_position_updated(1);
	}

	/// <summary>
	/// pos is the item's top-left corner in driver space and size its extent, with y growing
	/// downward: an item at pos.y -2 with height 1 reaches y -3. The extent only grows. Each axis
	/// is recentered while smaller than the parent (parent height 4 gives offset (4 - 3) * 0.5 =
	/// 0.5); otherwise culling is switched on.
	/// </summary>
	public void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 pos, Vector3 size)
	{
		oItem.item.selectionCallbacks.lostClickIfDragged = true;
		oItem.item.gameObject.transform.parent = _driver.transform;
		// Items sit at the fixed z depth kept in _driverSize.z.
		oItem.item.gameObject.transform.localPosition = new Vector3(pos.x, pos.y, _driverSize.z);

		if (pos.x + size.x > _driverSize.x)
		{
			_driverSize.x = pos.x + size.x;
		}
		if (_driverSize.x < _parent.size.x)
		{
			_driverOffset.x = (_parent.size.x - _driverSize.x) * 0.5f;
		}
		else
		{
			_visibilityUpdate = true;
			_driverOffset.x = 0.0f;
		}

		if (pos.y - size.y < _driverSize.y)
		{
			_driverSize.y = pos.y - size.y;
		}
		if (_driverSize.y > -_parent.size.y)
		{
			_driverOffset.y = (_parent.size.y - -_driverSize.y) * 0.5f;
		}
		else
		{
			_visibilityUpdate = true;
			_driverOffset.y = 0.0f;
		}

		oItem.item.layer = _driver.layer;

		_list.Add(oItem);
		_listSelection.Add(oItem.item.gameObject);
		syvelinSelectionCallbacks sc = oItem.item.selectionCallbacks;
		// Clicking an item selects it through onItemClicked.
		sc.onClickedCallback += new syvelinSelectionCallbacks.syvelinOnClickedCallback(onItemClicked);
		// Selection data from items that notify their parent is passed to the list's own selection
		// callbacks against the list's GameObject.
		if (oItem.item.selectable.parentNotify == true)
		{
			oItem.item.selectable.onChildrenNotify += new syvelinSelectable.syvelinOnChildrenNotify(delegate(syvelinSelectionManager.SelectionData oData)
				{
					_parent.selectionCallbacks.Parse(oData, _parent.gameObject);
				});
		}

		driver_position_updated(1);
	}

	/// <summary>
	/// Stacks all items top to bottom from y 0 and stretches each to the list's width. Heights
	/// found in the dictionary replace an item's height; other items keep theirs. Heights 1 and 2
	/// place items at y 0 and -1 and give _driverSize.y -3. The centering offset is reset to zero,
	/// not recomputed.
	/// </summary>
	public void ReorderVertically(Dictionary<syvelinIGui3dBaseController, float> heights)
	{
		_driverOffset = Vector3.zero;

		float position = 0f;
		_driverSize.x = size.x;
		for (int a = 0; a < _list.Count; a += 1)
		{
			syvelinIGui3dBaseController obj = _list[a];

			Vector3 objSize = obj.item.size;
			Vector3 objPosition = obj.item.transform.localPosition;

			objPosition.y = -position;
			objSize.x = size.x;
			if (heights.ContainsKey(obj) == true)
			{
				objSize.y = heights[obj];
			}
			position += objSize.y;

			obj.item.transform.localPosition = objPosition;
			obj.item.size = objSize;
		}
		_driverSize.y = -position;

		driver_position_updated(1);
	}

	/// <summary>
	/// Horizontal counterpart: items run left to right from x 0 at the list's height, and
	/// _driverSize.x becomes their summed width.
	/// </summary>
	public void ReorderHorizontally(Dictionary<syvelinIGui3dBaseController, float> widths)
	{
		_driverOffset = Vector3.zero;

		float position = 0f;
		_driverSize.y = size.y;
		for (int a = 0; a < _list.Count; a += 1)
		{
			syvelinIGui3dBaseController obj = _list[a];

			Vector3 objSize = obj.item.size;
			Vector3 objPosition = obj.item.transform.localPosition;

			objPosition.x = position;
			objSize.y = size.y;
			if (widths.ContainsKey(obj) == true)
			{
				objSize.x = widths[obj];
			}
			position += objSize.x;

			obj.item.transform.localPosition = objPosition;
			obj.item.size = objSize;
		}
		_driverSize.x = position;

		driver_position_updated(1);
	}

	/// <summary>
	/// Makes the camera orthographic and limits it to the parent's layer, then registers it as a
	/// selection viewport. Fitting its screen rect to the parent is deferred to the next
	/// LateUpdate.
	/// </summary>
	public void AttachCropCamera(Camera oCamera)
	{
		_viewportCamera = oCamera;
		_viewportCamera.gameObject.layer = _parent.layer;
		_viewportCamera.cullingMask = 1 << _parent.layer;
		_viewportCamera.orthographic = true;
		_viewportCamera.orthographicSize = 1.0f;

		_viewportUpdate = true;
		syvelinGui3dSystem.mainSelectionManager.syvelinRegisterViewport(_viewportCamera);
	}

	/// <summary>
	/// Undoes AttachCropCamera and returns the camera that was attached, or null if none was.
	/// </summary>
	public Camera DetachCropCamera()
	{
		Camera oB4 = _viewportCamera;
		if (_viewportCamera != null)
		{
			_viewportUpdate = false;
			syvelinGui3dSystem.mainSelectionManager.syvelinUnRegisterViewport(_viewportCamera);
			_viewportCamera.gameObject.layer = 0;
			_viewportCamera.cullingMask = 1;
			_viewportCamera = null;
		}
		return oB4;
	}

	/// <summary>
	/// Aligns the list to the camera at once; with extend set, onScreenChanged also stretches the
	/// list to the camera's visible area.
	/// </summary>
	public void AttachAlignCamera(Camera oCamera, syvelinAlignUtility.EMode eMode, bool extend = false)
	{
		_alignCamera = oCamera;
		_eAlignMode = eMode;
		_alignCameraExend = extend;

		if (_alignCamera != null)
		{
			onScreenChanged(_alignCamera.pixelWidth, _alignCamera.pixelHeight);
		}
	}

	public Camera DetachAlignCamera()
	{
		Camera oB4 = _alignCamera;
		_alignCamera = null;
		return oB4;
	}

	/// <summary>
	/// An object that is not in the list gives index -1, which clears the selection.
	/// </summary>
	public void SelectItem(GameObject oObj)
	{
		int index = _listSelection.IndexOf(oObj);
		SelectItemByIndex(index);
	}

	/// <summary>
	/// Clamps the index: negatives mean no selection and too large picks the last item, so on an
	/// empty list any index ends up -1. The callback receives the new and the previous item, with
	/// the previous one null when the same item is picked again.
	/// </summary>
	public void SelectItemByIndex(int index)
	{
		if (_bReselect == false && index == _selectedIndex)
		{
			return;
		}
		if (index < 0)
		{
			index = -1;
		}
		if (index > _list.Count - 1)
		{
			index = _list.Count - 1;
		}

		_lastIndex = _selectedIndex;
		syvelinIGui3dBaseController oLast = _lastIndex == -1 ? null : _list[_lastIndex];
		syvelinIGui3dBaseController oSelection = index == -1 ? null : _list[index];
		_selectedIndex = index;

		update_cursor();

		if (_on_selection_change_callback != null)
		{
			if (oSelection == oLast)
			{
				oLast = null;
			}
			_on_selection_change_callback(this, oSelection, oLast);
		}
	}

	public Color selectionColor
	{
		get
		{
			return _selectionColor;
		}
		set
		{
			if (value != _selectionColor)
			{
				_selectionColor = value;
				_cursor.mesh.color = _selectionColor;
			}
		}
	}

	public syvelinIGui3dItem cursor
	{
		get
		{
			return _cursor;
		}
	}

	/// <summary>
	/// Hiding the cursor keeps the selection; enabling it again shows it on the selected item.
	/// </summary>
	public bool cursorEnabled
	{
		get
		{
			return _cursorEnabled;
		}
		set
		{
			_cursorEnabled = value;
			update_cursor();
		}
	}

	public int selectedIndex
	{
		get
		{
			return _selectedIndex;
		}
	}

	public syvelinIGui3dBaseController selectedItem
	{
		get
		{
			if (_selectedIndex == -1)
			{
				return null;
			}
			return _list[_selectedIndex];
		}
	}

	public int lastIndex
	{
		get
		{
			return _lastIndex;
		}
	}

	public syvelinIGui3dBaseController lastItem
	{
		get
		{
			if (_lastIndex == -1)
			{
				return null;
			}
			return _list[_lastIndex];
		}
	}

	public syvelinGui3dListOnSelectionChangeCallback onSelectionChangeCallback
	{
		get
		{
			return _on_selection_change_callback;
		}
		set
		{
			_on_selection_change_callback = value;
		}
	}

	public syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateStartCallback
	{
		get
		{
			return _onContentUpdateStartCallback;
		}
		set
		{
			_onContentUpdateStartCallback = value;
		}
	}

	public syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateCallback
	{
		get
		{
			return _onContentUpdateCallback;
		}
		set
		{
			_onContentUpdateCallback = value;
		}
	}

	public syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateStopCallback
	{
		get
		{
			return _onContentUpdateStopCallback;
		}
		set
		{
			_onContentUpdateStopCallback = value;
		}
	}

	public void ForceUpdate()
	{
		forceUpdate();
	}

	public syvelinDraggableCallbacks draggable
	{
		get
		{
			return _draggable;
		}
	}

	/// <summary>
	/// Must run before any other member, because it supplies the parent, driver, cursor and drag
	/// settings that the rest of the class dereferences. All drag axes start locked, so nothing
	/// scrolls until scrollHorizontal or scrollVertical is enabled.
	/// </summary>
	public void Init(syvelinIGui3dItem oParent, GameObject oDriver, syvelinIGui3dItem oCursor)
	{
		_parent = oParent;
		_driver = oDriver;

		_driverSize = Vector3.zero;
		// Items are placed at this small z offset; RemoveAllItems restores the same value.
		_driverSize.z = -0.001f;

		_selectionColor = syvelinGui3dSystem.skin.selectionColor;

		_cursor = oCursor;
		// The cursor stays hidden until update_cursor shows it on a selection.
		_cursor.gameObject.SetActive(false);
		_cursor.isInteractive = false;

		_cursor.mesh.color = _selectionColor;
		_cursor.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_cursor.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_cursor.mesh.Update();

		_draggable = new syvelinDraggableCallbacks();
		_draggable.local = true;
		_draggable.lockX = true;
		_draggable.lockY = true;
		_draggable.lockZ = true;

		_alignOverflow.duration = 1.0f;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = _parent.transform;
		// The label is offset slightly along local z from the parent.
		_textItem.gameObject.transform.localPosition = new Vector3(0f, 0f, -0.01f);
	}

	/// <summary>
	/// Only the text item created in Init is released here.
	/// </summary>
	public void Term()
	{
		_textItem.Term();
	}

	private void onItemClicked(syvelinSelectionManager.SelectionData oData)
	{
		SelectItem(oData.objectOver);
	}

	/// <summary>
	/// Positions the parent by its bounds for the align mode. With extend on, TopLeft and TopRight
	/// take the camera's full visible height, and Center takes full width and height; other modes
	/// log an error and keep their size. The aligned position is computed again after resizing,
	/// because the bounds changed.
	/// </summary>
	public void onScreenChanged(float w, float h)
	{
		if (_alignCamera != null)
		{
			Vector3 newPosition = syvelinAlignUtility.ObjectBoundsToScreen(_eAlignMode, _alignCamera, _parent.gameObject.transform.position, _parent.bounds);

			if(_alignCameraExend == true)
			{
				Vector3 worldMin = _alignCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
				Vector3 worldMax = _alignCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
				Vector3 worldDis = worldMax - worldMin;

				switch(_eAlignMode)
				{
					case syvelinAlignUtility.EMode.TopLeft:
					case syvelinAlignUtility.EMode.TopRight:
					{
						this.size = new Vector3(_parent.mesh.size.x, worldDis.y, _parent.mesh.size.z);
						_parent.mesh.Update();
					} break;
					case syvelinAlignUtility.EMode.Center:
					{
						this.size = new Vector3(worldDis.x, worldDis.y, _parent.mesh.size.z);
						_parent.mesh.Update();
					} break;
					default: Debug.LogError("MUST BE IMPLEMENTED"); break;
				}

				newPosition = syvelinAlignUtility.ObjectBoundsToScreen(_eAlignMode, _alignCamera, _parent.gameObject.transform.position, _parent.bounds);
			}

			_parent.gameObject.transform.position = newPosition;
		}

		// The parent may have moved on screen, so the crop rect is refreshed on the next
		// LateUpdate.
		_viewportUpdate = true;
	}

	/// <summary>
	/// A press takes over from momentum and any running snap-back.
	/// </summary>
	public void onDown()
	{
		_momentumScrollig.Stop(0);
		_alignOverflow.Stop();
	}

	/// <summary>
	/// Uses the overflow mask from the last computeOverflow rather than recomputing it. Momentum is
	/// cut on any axis already past an edge. If the list is still out of bounds and no momentum
	/// remains, a quick 0.25-second snap-back starts. Setting _driver_status makes Update send the
	/// stop callback once the driver comes to rest.
	/// </summary>
	public void onUp()
	{
		_driver_status = 1;

		if (this.isOverflowX == true)
		{
			_momentumScrollig.Stop(1);
		}
		if (this.isOverflowY == true)
		{
			_momentumScrollig.Stop(2);
		}
		if (this.isOverflowZ == true)
		{
			_momentumScrollig.Stop(3);
		}
		if (isOverflow == true && _momentumScrollig.isActive == false)
		{
			_alignOverflow.Stop();
			computeOverflowSize();
			_alignOverflow.duration = 0.25f;
			_alignOverflow.Start();
		}
	}

	public void onDragStart()
	{
		driver_position_updated(0);
	}

	/// <summary>
	/// While dragged past an edge, the driver is pulled three quarters of the way to its in-bounds
	/// position on each drag event, so overscroll is resisted but allowed.
	/// </summary>
	public void onDrag()
	{
		computeOverflow();
		if (isOverflow == true)
		{
			computeOverflowSize();
			_driver.transform.localPosition = Vector3.Lerp(_driver.transform.localPosition, computeOverflowAlignPosition(), 0.75f);
		}
		updateVisibility();

		driver_position_updated(1);
	}

	/// <summary>
	/// Momentum starts from the last drag delta before onUp, which may stop it at once on axes that
	/// end the drag out of bounds.
	/// </summary>
	public void onDragEnd()
	{
		_momentumScrollig.Start(_draggable.GetDeltaPosition());
		onUp();
	}

	/// <summary>
	/// The crop rect is fitted after the frame's movement; the request stays pending while no crop
	/// camera is attached.
	/// </summary>
	public void LateUpdate()
	{
		if (_viewportUpdate)
		{
			if (_viewportCamera != null)
			{
				matchViewportWithParent();
				_viewportUpdate = false;
			}
		}
	}

	/// <summary>
	/// Advances the snap-back and momentum, and culls items when either moved the driver. It also
	/// flags a crop refresh when the parent transform changed and reports movement through the
	/// content callbacks.
	/// </summary>
	public void Update()
	{
		bool driver_updated = false;
		bool visibility_updated = false;

		if (_alignOverflow.Update() == true)
		{
			visibility_updated = true;
			computeOverflowSize();
			Vector3 newPosition = computeOverflowAlignPosition();
			// Each frame lerps from the current position, with normalized time as the weight, so
			// the driver reaches the target when that time reaches 1.
			float alpha = _alignOverflow.GetNormalizedTime();
			Vector3 vDriverPosition = _driver.transform.localPosition;
			if (this.isOverflowX == true)
			{
				vDriverPosition.x = Mathf.Lerp(vDriverPosition.x, newPosition.x, alpha);
			}
			if (this.isOverflowY == true)
			{
				vDriverPosition.y = Mathf.Lerp(vDriverPosition.y, newPosition.y, alpha);
			}
			if (this.isOverflowZ == true)
			{
				vDriverPosition.z = Mathf.Lerp(vDriverPosition.z, newPosition.z, alpha);
			}
			_driver.transform.localPosition = vDriverPosition;
			driver_updated = true;
		}

		// Momentum that carries the driver past an edge is stopped on that axis and handed to a
		// 1-second snap-back, unless one is already running.
		if (_momentumScrollig.Update() == true)
		{
			visibility_updated = true;
			_driver.transform.Translate(_momentumScrollig.deltaPosition);

			computeOverflow();
			if (this.isOverflowX == true)
			{
				_momentumScrollig.Stop(1);
			}
			if (this.isOverflowY == true)
			{
				_momentumScrollig.Stop(2);
			}
			if (this.isOverflowZ == true)
			{
				_momentumScrollig.Stop(3);
			}

			if (isOverflow == true && _alignOverflow.isActive == false)
			{
				computeOverflowSize();
				_alignOverflow.duration = 1.0f;
				_alignOverflow.Start();
			}
			driver_updated = true;
		}

		if (visibility_updated == true)
		{
			updateVisibility();
		}

		// hasChanged is cleared here, so only later moves of the parent trigger another crop
		// refresh.
		if (_parent.gameObject.transform.hasChanged)
		{
			_parent.gameObject.transform.hasChanged = false;
			_viewportUpdate = true;
		}

		// A moving driver reports an update; after a release, the first still frame reports stop
		// once.
		if (driver_updated == true)
		{
			driver_position_updated(1);
		}
		else if ((_driver_status & 1) == 1)
		{
			_driver_status = 0;
			driver_position_updated(2);
		}
	}

	private bool isOverflow
	{
		get
		{
			return _overflow != 0;
		}
	}

	/// <summary>
	/// An axis overflows on either side: x uses bits 1 and 16, y 2 and 32, z 4 and 64.
	/// </summary>
	private bool isOverflowX
	{
		get
		{
			return ((_overflow & 1) == 1) || ((_overflow & 16) == 16);
		}
	}

	private bool isOverflowY
	{
		get
		{
			return ((_overflow & 2) == 2) || ((_overflow & 32) == 32);
		}
	}

	private bool isOverflowZ
	{
		get
		{
			return ((_overflow & 4) == 4) || ((_overflow & 64) == 64);
		}
	}

	/// <summary>
	/// Simulates a press and release to cancel running motion. It then recomputes overflow, pulls
	/// the driver 75 percent of the way into bounds, and refreshes culling and the cursor.
	/// </summary>
	private void forceUpdate()
	{
		onDown();
		onUp();

		computeOverflow();
		computeOverflowSize();
		_driver.transform.localPosition = Vector3.Lerp(_driver.transform.localPosition, computeOverflowAlignPosition(), 0.75f);
		updateVisibility();
		update_cursor();
	}

	/// <summary>
	/// Rebuilds the mask from scratch for each unlocked axis, comparing the driver's position and
	/// the content extent with the parent size plus offset. Content that fits on x or y always sets
	/// that axis's start bit, so the driver is pulled back to the centering offset there.
	/// </summary>
	private void computeOverflow()
	{
		_overflow = 0;

		Vector3 position = _driver.transform.localPosition;

		// Worked x case: parent width 4, offset 0, content width 10. At x 1 the start bit is set;
		// at x -7, -7 + 10 - 4 = -1, so the content's right edge is inside the parent and bit 16
		// is set.
		if (_draggable.lockX == false)
		{
			float maxx = _parent.size.x + _driverOffset.x;
			if (_driverSize.x > maxx)
			{
				if (position.x > 0f)
				{
					_overflow |= 1;
				}
				else if (position.x + _driverSize.x - maxx < 0f)
				{
					_overflow |= 16;
				}
			}
			else
			{
				_overflow |= 1;
			}
		}

		// y mirrors x because content runs downward: dragging down past the top makes position.y
		// negative, and bit 32 means the bottom edge has risen into the parent.
		if (_draggable.lockY == false)
		{
			float maxy = _parent.size.y + _driverOffset.y;
			if (_driverSize.y < -maxy)
			{
				if (position.y < 0f)
				{
					_overflow |= 2;
				}
				else if (position.y + _driverSize.y + maxy > 0f)
				{
					_overflow |= 32;
				}
			}
			else
			{
				_overflow |= 2;
			}
		}

		// z has no fits-inside case; only the two edge tests apply.
		if (_draggable.lockZ == false)
		{
			float maxz = _parent.size.z + _driverOffset.z;
			if (position.z < 0f)
			{
				_overflow |= 4;
			}
			else if (position.z + _driverSize.z + maxz > 0f)
			{
				_overflow |= 64;
			}
		}
	}

	/// <summary>
	/// Turns each flagged side into the driver position that ends the overscroll, using _overflow
	/// from the latest computeOverflow. Start-side x targets the offset, and start-side y targets
	/// its negation because y runs down. Far-side x targets maxx minus the width (4 - 10 = -6), and
	/// far-side y targets the height minus maxy (10 - 4 = 6).
	/// </summary>
	private void computeOverflowSize()
	{
		_overflowSize = Vector3.zero;

		if (_draggable.lockX == false)
		{
			float maxx = _parent.size.x + _driverOffset.x;
			if ((_overflow & 1) == 1)
			{
				_overflowSize.x = 0.0f + _driverOffset.x;
			}
			else if ((_overflow & 16) == 16)
			{
				_overflowSize.x = -_driverSize.x + maxx;
			}
		}

		if (_draggable.lockY == false)
		{
			float maxy = _parent.size.y + _driverOffset.y;
			if ((_overflow & 2) == 2)
			{
				_overflowSize.y = 0.0f - _driverOffset.y;
			}
			else if ((_overflow & 32) == 32)
			{
				_overflowSize.y = -_driverSize.y - maxy;
			}
		}

		if (_draggable.lockZ == false)
		{
			float maxz = _parent.size.z + _driverOffset.z;
			if ((_overflow & 4) == 4)
			{
				_overflowSize.z = 0.0f - _driverOffset.z;
			}
			else if ((_overflow & 64) == 64)
			{
				_overflowSize.z = -_driverSize.z - maxz;
			}
		}
	}

	/// <summary>
	/// Keeps the current position on unflagged axes and substitutes the computed target on flagged
	/// ones, so computeOverflowSize must run first.
	/// </summary>
	private Vector3 computeOverflowAlignPosition()
	{
		Vector3 vDriverPosition = _driver.transform.localPosition;

		if ((_overflow & 1) == 1)
		{
			vDriverPosition.x = _overflowSize.x;
		}
		else if ((_overflow & 16) == 16)
		{
			vDriverPosition.x = _overflowSize.x;
		}

		if ((_overflow & 2) == 2)
		{
			vDriverPosition.y = _overflowSize.y;
		}
		else if ((_overflow & 32) == 32)
		{
			vDriverPosition.y = _overflowSize.y;
		}

		if ((_overflow & 4) == 4)
		{
			vDriverPosition.z = _overflowSize.z;
		}
		else if ((_overflow & 64) == 64)
		{
			vDriverPosition.z = _overflowSize.z;
		}

		return vDriverPosition;
	}

	/// <summary>
	/// Does nothing until content has once exceeded the parent. An item is active only when its
	/// bounds, widened on each side by its own size as a margin, overlap the parent's bounds on the
	/// scrolling axes. With both axes free, x and y must both overlap; the single-axis cases also
	/// include the item's text bounds. With x and y both locked, no item is changed.
	/// </summary>
	private void updateVisibility()
	{
		if (_visibilityUpdate == false)
		{
			return;
		}

		if (_draggable.lockX == false && _draggable.lockY == false)
		{
			foreach (syvelinIGui3dBaseController obj in _list)
			{
				int osc = 0;
				Vector3 vSize = obj.item.size;
				float sx = vSize.x;
				float sy = vSize.y;

				if (obj.item.bounds.max.x + sx >= _parent.bounds.min.x)
				{
					if (obj.item.bounds.min.x - sx <= _parent.bounds.max.x)
					{
						osc += 1;
					}
				}

				if (obj.item.bounds.max.y + sy >= _parent.bounds.min.y)
				{
					if (obj.item.bounds.min.y - sy <= _parent.bounds.max.y)
					{
						osc += 1;
					}
				}

				obj.item.isActive = osc == 2;
			}
		}
		else if (_draggable.lockX == false)
		{
			Vector3 max = _parent.bounds.max;
			Vector3 min = _parent.bounds.min;
			for (int a = 0; a < _list.Count; a += 1)
			{
				var obj = _list[a];

				Vector3 vSize = obj.item.size;
				float len = vSize.x;
				Bounds bounds = obj.item.bounds;
				bounds.Encapsulate(obj.text.textBounds);
				float maxX = bounds.max.x + len;
				float minX = bounds.min.x - len;
				obj.item.isActive = maxX > min.x && minX < max.x;
			}
		}
		else if (_draggable.lockY == false)
		{
			Vector3 max = _parent.bounds.max;
			Vector3 min = _parent.bounds.min;
			for (int a = 0; a < _list.Count; a += 1)
			{
				var obj = _list[a];

				Vector3 vSize = obj.item.size;
				float len = vSize.y;
				Bounds bounds = obj.item.bounds;
				bounds.Encapsulate(obj.text.textBounds);
				float maxY = bounds.max.y + len;
				float minY = bounds.min.y - len;
				obj.item.isActive = maxY > min.y && minY < max.y;
			}
		}
	}

	/// <summary>
	/// Projects the parent's bounds through the main camera and sets the crop camera's viewport
	/// rect to the part that is on screen, one axis at a time. Bits 1 and 2 record that the top and
	/// bottom edges lie within the screen; 4 and 8 do the same for the right and left edges.
	/// </summary>
	private void matchViewportWithParent()
	{
		Rect oRect = _viewportCamera.rect;
		Vector3 worldPosition = Vector3.zero;

		Vector3 oneParent = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().WorldToViewportPoint(_parent.bounds.min);
		Vector3 twoParent = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().WorldToViewportPoint(_parent.bounds.max);

		// Both high bits start set and are cleared as soon as any edge falls within the screen; if
		// they survive, the rect is zeroed.
		int testParent = 24576;//16384 + 8192;
		if (twoParent.y >= 0.0f && twoParent.y <= 1.0f)
		{
			testParent |= 1;
			testParent &= ~(24576/*16384 + 8192*/);
		}
		if (oneParent.y >= 0.0f && oneParent.y <= 1.0f)
		{
			testParent |= 2;
			testParent &= ~(24576/*16384 + 8192*/);
		}
		if (twoParent.x >= 0.0f && twoParent.x <= 1.0f)
		{
			testParent |= 4;
			testParent &= ~(24576/*16384 + 8192*/);
		}
		if (oneParent.x >= 0.0f && oneParent.x <= 1.0f)
		{
			testParent |= 8;
			testParent &= ~(24576/*16384 + 8192*/);
		}

		// Both edges visible: the rect spans them. Only the top visible: from the screen bottom up
		// to it, so a top at 0.7 gives y 0 and height 0.7. Only the bottom visible: from it to the
		// top. Neither: the full height.
		if ((testParent & 3) == 3)
		{
			oRect.height = twoParent.y - oneParent.y;
			oRect.y = oneParent.y;
		}
		else if ((testParent & 1) == 1)
		{
			oRect.y = 0f;
			oRect.height = twoParent.y;
		}
		else if ((testParent & 2) == 2)
		{
			oRect.y = oneParent.y;
			oRect.height = 1f - oneParent.y;
		}
		else
		{
			oRect.y = 0f;
			oRect.height = 1f;
		}

		if ((testParent & 12) == 12)
		{
			oRect.width = twoParent.x - oneParent.x;
			oRect.x = oneParent.x;
		}
		else if ((testParent & 4) == 4)
		{
			oRect.x = 0f;
			oRect.width = twoParent.x;
		}
		else if ((testParent & 8) == 8)
		{
			oRect.x = oneParent.x;
			oRect.width = 1f - oneParent.x;
		}
		else
		{
			oRect.x = 0f;
			oRect.width = 1f;
		}

		if ((testParent & 24576/*16384 + 8192*/) == 24576/*16384 + 8192*/)
		{
			oRect.height = oRect.width = oRect.y = oRect.x = 0f;
		}
		else
		{
			// The crop camera is centered on the rect's middle, at the parent's z minus 1.
			worldPosition = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(oRect.x + oRect.width * 0.5f, oRect.y + oRect.height * 0.5f, 0f));
			worldPosition.z = _parent.gameObject.transform.position.z - 1f;
		}

		_viewportCamera.rect = oRect;
		_viewportCamera.transform.position = worldPosition;
		// Orthographic size follows the rect height, so a rect 0.4 high gives 0.4. The lerp
		// branches shrink it toward zero by the share of the rect lying below the bottom or above
		// the top of the screen.
		float size = 1.0f;
		if (oRect.y < 0f)
		{
			size = Mathf.Lerp(oRect.height, 0f, -oRect.y / oRect.height);
		}
		else if ((oRect.y + oRect.height) > 1.0f)
		{
			size = Mathf.Lerp(oRect.height, 0f, ((oRect.y - (1.0f - oRect.height)) / oRect.height));
		}
		else
		{
			size = oRect.height;
		}
		_viewportCamera.orthographicSize = size;
	}

	/// <summary>
	/// When shown, the cursor is parented to the selected item so it moves with it while scrolling.
	/// It is placed at half the item depth with the opposite sign and sized to the item; otherwise
	/// it is hidden.
	/// </summary>
	private void update_cursor()
	{
		if (_cursorEnabled == true)
		{
			if (_selectedIndex == -1)
			{
				_cursor.gameObject.SetActive(false);
			}
			else
			{
				_cursor.gameObject.SetActive(true);

				syvelinIGui3dBaseController obj = _list[_selectedIndex];
				_cursor.gameObject.transform.parent = obj.item.gameObject.transform;
				_cursor.gameObject.transform.localPosition = new Vector3(0f, 0f, _driverSize.z * -0.5f);
				_cursor.size = obj.item.size;
			}
		}
		else
		{
			_cursor.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Divides the driver position by the scrollable range, whose sign is flipped because scrolling
	/// moves the driver negative in x and positive in y. Content width 10 in a parent 4 wide gives
	/// d -6, so x -3 gives 0.5. Content height 10 in a parent 4 tall gives d 6, so y 3 gives 0.5. A
	/// zero range divides by 1. val 0, 1 and 2 select the start, update and stop callbacks.
	/// </summary>
	private void driver_position_updated(int val)
	{
		_driverNormalizedPosition = _driver.transform.localPosition;

		Vector3 size = _parent.size;

		//min and max for position are swapped.
		float d = -(_driverSize.x - size.x);
		_driverNormalizedPosition.x /= ((d != 0f) ? d : 1f);

		d = -(_driverSize.y + size.y);
		_driverNormalizedPosition.y /= ((d != 0f) ? d : 1f);

		_driverNormalizedPosition.z = 0f;

		switch (val)
		{
			case 0:
				{
					if (_onContentUpdateStartCallback != null)
					{
						_onContentUpdateStartCallback(this, _driverNormalizedPosition);
					}
				}
				break;
			case 1:
				{
					if (_onContentUpdateCallback != null)
					{
						_onContentUpdateCallback(this, _driverNormalizedPosition);
					}
				}
				break;
			case 2:
				{
					if (_onContentUpdateStopCallback != null)
					{
						_onContentUpdateStopCallback(this, _driverNormalizedPosition);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Centers content smaller than the parent on each axis and zeroes the offset otherwise:
	/// content width 3 in a parent 5 wide gives an x offset of 1.
	/// </summary>
	private void update_driver_offset()
	{
		if (_driverSize.x < _parent.size.x)
		{
			_driverOffset.x = (_parent.size.x - _driverSize.x) * 0.5f;
		}
		else
		{
			_driverOffset.x = 0.0f;
		}

		if (-_driverSize.y < _parent.size.y)
		{
			_driverOffset.y = (_parent.size.y - -_driverSize.y) * 0.5f;
		}
		else
		{
			_driverOffset.y = 0.0f;
		}
	}
}
