/*
 * Runs an accounts panel: a title bar on top, a vertical list of login items below it, and one
 * shared item view for editing. onAwake must run before anything else; it builds these parts and
 * starts in Normal mode. The title bar mode decides what the side buttons do. In Normal, right
 * adds an item and opens it. In Back, left stops the current login. In Edit, left deletes the item
 * and right finishes the edit. Edit mode is set only by outside callers of SetTitleBarMode, and
 * the outcome is reported through the add, change or remove callbacks.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dLogin2Controller : syvelinIGui3dBaseController, syvelinIGui3dLogin2Controller
{
	#region members

	private syvelinGui3dItem							_baseItem		= null;
	private syvelinGui3dMeshText						_textItem		= null;
	private syvelinIGui3dBarController				_titleBar		= null;
	private syvelinIGui3dListProController			_list			= null;
	private syvelinIGui3dLogin2ItemViewController		_itemView		= null;
	private syvelinIGui3dLogin2ItemController			_currentLogin	= null;
	private syvelinIGui3dLogin2ItemController			_previousLogin	= null;
	private ELogin2TitelBarMode						_eMode			= ELogin2TitelBarMode.Normal;

	// the item shown in the item view, its properties before the edit, and whether it was just added
	private syvelinIGui3dLogin2ItemController			_editItem		= null;
	private syvelinLogin2ItemProperties				_editProperties	= null;
	private bool									_editIsNew		= false;

	private syvelinLogin2OnCallback					_onAddCallback			= null;
	private syvelinLogin2OnCallback					_onRemoveCallback		= null;
	private syvelinLogin2OnChangedCallback			_onChangedCallback		= null;
	private syvelinLogin2OnCallback					_onFavoriteCallback		= null;
	private syvelinLogin2OnCallback					_onStartLoginCallback	= null;
	private syvelinLogin2OnCallback					_onStopLoginCallback	= null;

	#endregion

	#region properties

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0; } }

	public syvelinIGui3dLogin2ItemViewController sharedItemView { get { return _itemView; } }
	public syvelinIGui3dLogin2ItemController currentLogin { get { return _currentLogin; } }
	public syvelinIGui3dLogin2ItemController previousLogin { get { return _previousLogin; } }
	public syvelinIGui3dBarController titleBar { get { return _titleBar; } }

	/// <summary>
	/// Each callback holds one delegate, so setting it replaces the previous one. A null callback
	/// is skipped when its event fires.
	/// </summary>
	public syvelinLogin2OnCallback onAddCallback { set { _onAddCallback = value; } get { return _onAddCallback; } }
	public syvelinLogin2OnCallback onRemoveCallback { set { _onRemoveCallback = value; } get { return _onRemoveCallback; } }
	public syvelinLogin2OnChangedCallback onChangedCallback { set { _onChangedCallback = value; } get { return _onChangedCallback; } }
	public syvelinLogin2OnCallback onFavoriteCallback { set { _onFavoriteCallback = value; } get { return _onFavoriteCallback; } }
	public syvelinLogin2OnCallback onStartLoginCallback { set { _onStartLoginCallback = value; } get { return _onStartLoginCallback; } }
	public syvelinLogin2OnCallback onStopLoginCallback { set { _onStopLoginCallback = value; } get { return _onStopLoginCallback; } }

	#endregion

	#region methods

	public void Update()
	{
		update_presentation();
	}

	public void SetTitleBarMode(ELogin2TitelBarMode eMode)
	{
		_eMode = eMode;

		switch (_eMode)
		{
			case ELogin2TitelBarMode.Normal:
				set_title_bar(string.Empty, "ACCOUNTS", "+");
				break;
			case ELogin2TitelBarMode.Back:
				// The empty right label hides the right button in Back mode. The centre shows the
				// current login's name, or nothing when none is active.
				set_title_bar("Back", (_currentLogin != null) ? _currentLogin.properties.name : string.Empty, string.Empty);
				break;
			case ELogin2TitelBarMode.Edit:
				// the item view has just been shown for an item
				if (_editItem != _itemView.currentItem)
				{
					// The snapshot is taken only on the first switch to Edit for this item, so
					// repeated Edit calls keep the earlier values. onRightClicked sets _editIsNew
					// after Show, so its true stands even if entering Edit during Show reset it
					// here.
					_editItem = _itemView.currentItem;
					// The properties built here from the item's current ones are what end_edit and
					// delete_edit_item restore, or pass on as the old values.
					_editProperties = new syvelinLogin2ItemProperties(_editItem.properties);
					_editIsNew = false;
				}
				set_title_bar("Delete", "EDIT", "Done");
				break;
		}
	}

	public void SetLoginFavorite(syvelinIGui3dLogin2ItemController oItem)
	{
		if (_onFavoriteCallback != null) _onFavoriteCallback(this, oItem);
	}

	public syvelinIGui3dLogin2ItemController AddLogin(syvelinLogin2ItemProperties itemProperties)
	{
		// The item is as wide as the list and half as tall as the panel is wide; a panel 4 wide
		// gives items 4 × 2. The list is not laid out again here, so callers follow with
		// _list.Update, as onRightClicked does.
		GameObject go = Factory.CreateObject("_login_" + itemProperties.name, _baseItem.transform);
		syvelinIGui3dLogin2ItemController oItem = go.AddComponent<syvelinGui3dLogin2Item>().syvelinController;
		// New items take the panel's layer here, because onLayerChanged only reaches the items
		// that already exist.
		oItem.item.layer = _baseItem.layer;
		oItem.loginItem = this;
		oItem.properties = itemProperties;
		oItem.onLoginCallback += onItemLogin;
		oItem.item.size = new Vector3(_list.item.size.x, item_height(), 0);
		_list.AddItem(oItem);
		return oItem;
	}

	public bool RemoveLogin(string name)
	{
		// Only the first item with a matching name is removed, and the loop returns straight after
		// RemoveItem. An empty list, or no match, gives false.
		foreach (syvelinIGui3dBaseController oChild in _list.children)
		{
			syvelinIGui3dLogin2ItemController oItem = oChild as syvelinIGui3dLogin2ItemController;
			if (oItem != null && oItem.properties.name == name)
			{
				_list.RemoveItem(oItem, true);
				return true;
			}
		}
		return false;
	}

	#endregion

	#region unity-overload

	public void onAwake(GameObject oObj)
	{
		Vector3 zOffset = new Vector3(0.0f, 0.0f, -0.01f);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.isInteractive				= false;
		_baseItem.mesh.isTrasparent			= true;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable									= false;
		_textItem.gameObject.transform.parent				= oObj.transform;
		_textItem.gameObject.transform.localPosition		= zOffset;

		// the title bar, and the item view placed under it, stand in front of the list
		_titleBar = Factory.CreateObject("_titleBar", oObj.transform).AddComponent<syvelinGui3dBar>().syvelinController;
		// The text and the list sit at z -0.01, and the title bar at 50 times that, -0.5.
		_titleBar.item.transform.localPosition	= zOffset * 50.0f;
		_titleBar.left.onClickedCallback		+= onLeftClicked;
		_titleBar.right.onClickedCallback		+= onRightClicked;

		_list = syvelinGui3dSystem.Create3dList(false).syvelinController;
		_list.item.name							= "_list";
		_list.horizontal						= false;
		_list.item.transform.parent				= oObj.transform;
		_list.item.transform.localPosition		= zOffset;

		_itemView = Factory.CreateObject("_itemView", oObj.transform).AddComponent<syvelinGui3dLogin2ItemView>().syvelinController;
		// The shared view starts hidden, and in this class only Show and Hide change that.
		_itemView.Hide();

		// This comes last because set_title_bar needs the title bar created above.
		SetTitleBarMode(ELogin2TitelBarMode.Normal);
	}

	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	#endregion

	#region events

	void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		int layer = oObj.layer;
		_textItem.gameObject.layer = layer;
		_titleBar.item.layer = _list.item.layer = _itemView.item.layer = layer;
		foreach (syvelinIGui3dBaseController oChild in _list.children)
			oChild.item.layer = layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	void onItemLogin(syvelinIGui3dLogin2ItemController oItem)
	{
		// The login that was current moves to previousLogin. The mode switches to Back before the
		// start callback runs, so the callback already sees Back.
		_previousLogin = _currentLogin;
		_currentLogin = oItem;
		SetTitleBarMode(ELogin2TitelBarMode.Back);

		if (_onStartLoginCallback != null) _onStartLoginCallback(this, oItem);
	}

	void onLeftClicked(syvelinIGui3dButtonController oBtn)
	{
		switch (_eMode)
		{
			case ELogin2TitelBarMode.Back:
				// The item is kept in a local so the stop callback still receives it after
				// _currentLogin is cleared. In Normal mode the left button is hidden and nothing
				// happens.
				syvelinIGui3dLogin2ItemController oItem = _currentLogin;
				_previousLogin = _currentLogin;
				_currentLogin = null;
				SetTitleBarMode(ELogin2TitelBarMode.Normal);
				if (_onStopLoginCallback != null) _onStopLoginCallback(this, oItem);
				break;

			case ELogin2TitelBarMode.Edit:
				delete_edit_item();
				break;
		}
	}

	void onRightClicked(syvelinIGui3dButtonController oBtn)
	{
		switch (_eMode)
		{
			case ELogin2TitelBarMode.Normal:
				// A new item gets the skin's background scene texture and joins the list at once.
				// It leaves again only through end_edit, when host or user stays empty, or through
				// Delete.
				syvelinLogin2ItemProperties oProperties = new syvelinLogin2ItemProperties();
				oProperties.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				syvelinIGui3dLogin2ItemController oItem = AddLogin(oProperties);
				_list.Update();
				_itemView.Show(oItem);
				_editIsNew = true;
				break;

			case ELogin2TitelBarMode.Edit:
				end_edit();
				break;
		}
	}

	#endregion

	#region private

	float item_height()
	{
		// Item height depends only on the panel width: a panel 3 wide gives items 1.5 high,
		// whatever the panel's height.
		return _baseItem.size.x * 0.5f;
	}

	void set_title_bar(string strLeft, string strCenter, string strRight)
	{
		_titleBar.left.text.text = strLeft;
		_titleBar.left.text.Update();
		// An empty label turns that button inactive.
		_titleBar.left.item.isActive = (strLeft.Length > 0);
		_titleBar.center.text.text = strCenter;
		_titleBar.center.text.Update();
		_titleBar.right.text.text = strRight;
		_titleBar.right.text.Update();
		_titleBar.right.item.isActive = (strRight.Length > 0);
	}

	// the item view writes the edited properties in its item; a login needs a host and a user
	void end_edit()
	{
		// The edit state is read into locals first, because stop_edit clears it and returns the
		// title bar to Normal before the result is judged.
		syvelinIGui3dLogin2ItemController oItem = _editItem;
		syvelinLogin2ItemProperties oOld = _editProperties;
		bool bNew = _editIsNew;
		stop_edit();

		if (string.IsNullOrEmpty(oItem.properties.host) == true ||
			string.IsNullOrEmpty(oItem.properties.user) == true)
		{
			// An incomplete new item is removed with no add callback. An incomplete existing item
			// gets its old properties back with no change callback.
			if (bNew)
				_list.RemoveItem(oItem, true);
			else
				oItem.properties = oOld;
			return;
		}

		if (bNew)
		{
			// A complete new item goes to onAddCallback. An edited one goes to onChangedCallback
			// together with the properties from before the edit.
			if (_onAddCallback != null) _onAddCallback(this, oItem);
		}
		else if (_onChangedCallback != null)
		{
			_onChangedCallback(this, oItem, oOld);
		}
	}

	void delete_edit_item()
	{
		syvelinIGui3dLogin2ItemController oItem = _editItem;
		syvelinLogin2ItemProperties oOld = _editProperties;
		bool bNew = _editIsNew;
		stop_edit();

		// The old properties go back before removal, so the remove callback sees the item as it
		// was before editing. A new item is dropped with no callback at all.
		oItem.properties = oOld;
		_list.RemoveItem(oItem, true);

		if (!bNew && _onRemoveCallback != null) _onRemoveCallback(this, oItem);
	}

	void stop_edit()
	{
		_itemView.Hide();
		_editItem = null;
		_editProperties = null;
		_editIsNew = false;
		SetTitleBarMode(ELogin2TitelBarMode.Normal);
	}

	void update_presentation()
	{
		_baseItem.mesh.Update();
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// The bar takes the skin's bar height at y 0, and the list fills the rest below it. For
		// example, a 4 × 6 panel with bar height 1 gives a 4 × 1 bar and a 4 × 5 list at y -1.
		// Only x and y are set, so each part keeps its z offset from onAwake.
		float fTitle = syvelinGui3dSystem.skin.titelBarHeight;
		Vector3 vPos = _titleBar.item.transform.localPosition;
		vPos.x = 0.0f;
		vPos.y = 0.0f;
		_titleBar.item.size = new Vector3(_baseItem.size.x, fTitle, 0.0f);
		_titleBar.item.transform.localPosition = vPos;

		vPos = _list.item.transform.localPosition;
		vPos.x = 0.0f;
		vPos.y = -fTitle;
		_list.item.size = new Vector3(_baseItem.size.x, _baseItem.size.y - fTitle, 0.0f);
		_list.item.transform.localPosition = vPos;

		// Every item is resized to the panel width before the list lays them out.
		foreach (syvelinIGui3dBaseController oChild in _list.children)
			oChild.item.size = new Vector3(_baseItem.size.x, item_height(), 0.0f);
		_list.Update();
	}

	#endregion
}
