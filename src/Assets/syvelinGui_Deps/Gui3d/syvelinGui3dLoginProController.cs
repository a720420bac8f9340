/*
 * Builds and drives a 3D login screen made of a title bar, a list of saved connections and an edit
 * form for one connection, all children of the behaviour's GameObject. onAwake creates every part
 * once. show_form then switches between list mode (null login) and form mode, and
 * update_presentation lays the parts out in rows of the skin's title-bar height. Clicking a row
 * raises the connect callback and a long press opens the form for that row. Save and Delete change
 * the list, then raise the change, favorite or removed callbacks. Rows are matched to logins by
 * connection name through the list's user data.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelinGui = syvelin.Unity.Gui.System;

public class syvelinGui3dLoginProController : syvelinIGui3dBaseController, syvelinIGui3dLoginProController
{
	// A connection, found in the list by its name
	public class Login
	{
		public string	connectionName;
		public string	hostAddress;
		public string	userName;
		public string	userPassword;
		public bool		isFavorite;
		public string	color;
		public string	colorName;
		public byte[]	image;

		public Login(string connectionName, string hostAddress, string userName, string userPassword, bool isFavorite, string color, string colorName, byte[] image)
		{
			this.connectionName	= connectionName;
			this.hostAddress	= hostAddress;
			this.userName		= userName;
			this.userPassword	= userPassword;
			this.isFavorite		= isFavorite;
			this.color			= color;
			this.colorName		= colorName;
			this.image			= image;
		}

		public override string ToString()
		{
			return connectionName;
		}
	}

	#region members

	private MonoBehaviour						_behaviour;
	private syvelinGui3dItem						_baseItem;
	private syvelinGui3dMeshText					_textItem;
	private syvelinIGui3dTitleBarProController	_titleBar;
	private syvelinIGui3dListProController		_list;

	// the edit form of one login
	private syvelinIGui3dTextProController		_txtName;
	private syvelinIGui3dTextProController		_txtHost;
	private syvelinIGui3dTextProController		_txtUser;
	private syvelinIGui3dTextProController		_txtPassword;
	private syvelinIGui3dButtonProController		_btnFavorite;
	private syvelinIGui3dButtonProController		_btnDelete;
	private syvelinIGui3dButtonProController		_btnSave;
	/// <summary>
	/// The login shown in the form, or null while the list is shown; only show_form sets it.
	/// </summary>
	private Login								_editLogin;

	private syvelinGui3dLoginProEvent			_onConnectLoginCallback;
	private syvelinGui3dLoginProEvent			_onRemovedLoginCallback;
	private syvelinGui3dLoginProEvent			_onFavoriteCallback;
	private syvelinGui3dLoginProChangeEvent		_onChangeLoginCallback;

	#endregion

	#region properties

	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return 0.0f; } }

	public syvelinGui3dLoginProEvent onConnectLoginCallback { set { _onConnectLoginCallback = value; } get { return _onConnectLoginCallback; } }
	public syvelinGui3dLoginProEvent onRemovedLoginCallback { set { _onRemovedLoginCallback = value; } get { return _onRemovedLoginCallback; } }
	public syvelinGui3dLoginProEvent onFavoriteCallback { set { _onFavoriteCallback = value; } get { return _onFavoriteCallback; } }
	public syvelinGui3dLoginProChangeEvent onChangeLoginCallback { set { _onChangeLoginCallback = value; } get { return _onChangeLoginCallback; } }

	#endregion

	#region methods

	public void Update()
	{
		update_presentation();
	}

	/// <summary>
	/// Creates a row button named and labelled by the connection name, stores the Login as its user
	/// data and returns that name. No check for an existing row is made, so a second login with the
	/// same name adds a second row, and find_row returns the first.
	/// </summary>
	public string AddLogin(Login login)
	{
		syvelinIGui3dButtonProController oRow = syvelinGui.CreateButton();
		oRow.item.name = login.connectionName;
		oRow.label = login.connectionName;
		oRow.longDown = true;
		oRow.item.selectionCallbacks.lostClickIfDragged = true;
		oRow.onClickedCallback += onRowClicked;
		oRow.onLongDownCallback += onRowLongDown;
		// Row width is taken from the list when the row is added; update_presentation does not
		// resize existing rows.
		oRow.item.size = new Vector3(_list.item.size.x, syvelinGui.skin.titelBarHeight, 0.0f);
		oRow.Update();
		_list.AddItem(oRow, login);
		return login.connectionName;
	}

	public bool RemoveLogin(string connectionName)
	{
		// Returns false when no row carries that name, as for a login just created from the add
		// button.
		syvelinIGui3dBaseController oRow = find_row(connectionName);
		if (oRow == null)
			return false;

		_list.RemoveItem(oRow, true);
		return true;
	}

	#endregion

	#region unity-overload

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		// Every child is placed at z -0.01 relative to the background item.
		Vector3 zOffset = new Vector3(0.0f, 0.0f, -0.01f);

		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.mesh.color				= syvelinGui.skin.backgroundColor;
		_baseItem.mesh.texture				= syvelinGui.skin.backgroundTexture;

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name					= "_textItem";
		_textItem.text								= string.Empty;
		_textItem.color								= syvelinGui.skin.textColor;
		_textItem.gameObject.transform.parent		= oObj.transform;
		_textItem.gameObject.transform.localPosition	= zOffset;

		// title bar: back from the form, add a login
		_titleBar = syvelinGui.CreateTitleBar();
		_titleBar.label						= "LOGIN";
		_titleBar.item.name					= "_titleBar";
		_titleBar.item.transform.parent		= oObj.transform;
		_titleBar.item.transform.localPosition	= zOffset;
		// The left arrow returns to the list. The add button opens the form on a blank login,
		// whose null colour, colour name and image carry into the saved login.
		init_icon(_titleBar.buttonLeft, "arrow_left").onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			show_form(null);
		};
		init_icon(_titleBar.buttonRight, "add").onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			show_form(new Login(string.Empty, string.Empty, string.Empty, string.Empty, false, null, null, null));
		};

		// the logins
		_list = syvelinGui.CreateList();
		_list.item.name						= "_list";
		_list.horizontal					= false;
		_list.item.transform.parent			= oObj.transform;
		_list.item.transform.localPosition	= zOffset;

		// the form
		_txtName		= create_text("_txtName", "Connection name", oObj, zOffset);
		_txtHost		= create_text("_txtHost", "Host name or IP address", oObj, zOffset);
		_txtUser		= create_text("_txtUser", "User's account", oObj, zOffset);
		_txtPassword	= create_text("_txtPassword", "User's password", oObj, zOffset);
		_txtPassword.text.password	= true;

		_btnFavorite	= create_button("_btnFavorite", "Favorite", oObj, zOffset);
		// Favorite is a toggle, and its selected state is the value that gets saved.
		_btnFavorite.toggle			= true;
		_btnDelete		= create_button("_btnDelete", "Delete", oObj, zOffset);
		_btnDelete.onClickedCallback	+= onDeleteClicked;
		_btnSave		= create_button("_btnSave", "Save", oObj, zOffset);
		_btnSave.onClickedCallback		+= onSaveClicked;

		// Starts in list mode, which also hides the form's fields and the back arrow.
		show_form(null);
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
		// Every child copies the new layer so the whole screen stays on one layer; a new child
		// must be added here too.
		int layer = oObj.layer;
		_textItem.gameObject.layer = layer;
		_titleBar.item.layer = _list.item.layer = layer;
		_txtName.item.layer = _txtHost.item.layer = _txtUser.item.layer = _txtPassword.item.layer = layer;
		_btnFavorite.item.layer = _btnDelete.item.layer = _btnSave.item.layer = layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	void onRowClicked(syvelinIGui3dButtonProController sender)
	{
		// The row's user data is its Login; rows without one are ignored.
		Login login = _list.GetItemUserData(sender) as Login;
		if (login != null && _onConnectLoginCallback != null)
			_onConnectLoginCallback(this, login);
	}

	void onRowLongDown(syvelinIGui3dButtonProController sender)
	{
		// A long press opens the form on that row's login.
		show_form(_list.GetItemUserData(sender) as Login);
	}

	// a login needs a host and a user
	void onSaveClicked(syvelinIGui3dButtonProController sender)
	{
		if (string.IsNullOrEmpty(_txtHost.textValue) == true ||
			string.IsNullOrEmpty(_txtUser.textValue) == true)
		{
			// A missing host or user turns both placeholders to the alert colour and keeps the
			// form open; show_form resets them later.
			_txtHost.placeholderColor = _txtUser.placeholderColor = syvelinGui.skin.alertColor;
			_txtHost.Update();
			_txtUser.Update();
			return;
		}

		Login oldLogin = _editLogin;
		// Colour, colour name and image cannot be edited here, so they are copied from the login
		// being edited.
		Login newLogin = new Login(_txtName.textValue, _txtHost.textValue, _txtUser.textValue, _txtPassword.textValue,
			_btnFavorite.selected, oldLogin.color, oldLogin.colorName, oldLogin.image);
		// An empty name falls back to the host, so a login saved with host "myhost" and no name is
		// listed as "myhost".
		if (string.IsNullOrEmpty(newLogin.connectionName))
			newLogin.connectionName = newLogin.hostAddress;

		// The old row is removed by its old name before the new one is added, so a rename replaces
		// the row; for a new login nothing matches and only the add happens.
		RemoveLogin(oldLogin.connectionName);
		AddLogin(newLogin);
		show_form(null);

		if (_onChangeLoginCallback != null) _onChangeLoginCallback(this, newLogin, oldLogin);
		// The favorite callback fires only when the flag changed, and always after the change
		// callback.
		if (newLogin.isFavorite != oldLogin.isFavorite && _onFavoriteCallback != null) _onFavoriteCallback(this, newLogin);
	}

	void onDeleteClicked(syvelinIGui3dButtonProController sender)
	{
		// The login is read before show_form(null) clears _editLogin.
		Login login = _editLogin;
		show_form(null);

		// The removed callback fires only if a row with that name existed.
		if (RemoveLogin(login.connectionName) && _onRemovedLoginCallback != null)
			_onRemovedLoginCallback(this, login);
	}

	#endregion

	#region private

	syvelinIGui3dButtonProController init_icon(syvelinIGui3dButtonProController btn, string icon)
	{
		btn.item.isActive = true;
		btn.toggle = false;
		// The icon rectangle comes as (width, height, offset x, offset y) inside the icon atlas
		// texture.
		Vector4 uv = syvelinGui.skin.icons.Get(icon);
		btn.item.mesh.texture = syvelinGui.skin.icons.texture;
		btn.item.mesh.textureSize = new Vector3(uv.x, uv.y);
		btn.item.mesh.textureOffset = new Vector3(uv.z, uv.w);
		btn.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		return btn;
	}

	syvelinIGui3dTextProController create_text(string name, string placeholder, GameObject oParent, Vector3 position)
	{
		syvelinIGui3dTextProController oText = syvelinGui.CreateText();
		oText.item.name = name;
		oText.item.transform.parent = oParent.transform;
		oText.item.transform.localPosition = position;
		oText.placeholderValue = placeholder;
		oText.editable = true;
		return oText;
	}

	syvelinIGui3dButtonProController create_button(string name, string label, GameObject oParent, Vector3 position)
	{
		syvelinIGui3dButtonProController oBtn = syvelinGui.CreateButton();
		oBtn.item.name = name;
		oBtn.label = label;
		oBtn.item.transform.parent = oParent.transform;
		oBtn.item.transform.localPosition = position;
		return oBtn;
	}

	syvelinIGui3dBaseController find_row(string connectionName)
	{
		// Linear search over the list's children; the first row whose Login has the name wins.
		foreach (syvelinIGui3dBaseController oRow in _list.children)
		{
			Login login = _list.GetItemUserData(oRow) as Login;
			if (login != null && login.connectionName == connectionName)
				return oRow;
		}
		return null;
	}

	// shows the form of a login, or the list when login is null
	void show_form(Login login)
	{
		_editLogin = login;
		bool bForm = (login != null);

		_list.item.isActive = !bForm;
		_titleBar.buttonLeft.item.isActive = bForm;
		// In form mode only the back arrow shows; in list mode only the add button shows.
		_titleBar.buttonRight.item.isActive = !bForm;
		_txtName.item.isActive = _txtHost.item.isActive = _txtUser.item.isActive = _txtPassword.item.isActive = bForm;
		_btnFavorite.item.isActive = _btnDelete.item.isActive = _btnSave.item.isActive = bForm;

		if (bForm)
		{
			_txtName.textValue = login.connectionName;
			_txtHost.textValue = login.hostAddress;
			_txtUser.textValue = login.userName;
			_txtPassword.textValue = login.userPassword;
			// Host and user placeholders return to half the text colour, clearing any alert left
			// by a failed save.
			_txtHost.placeholderColor = _txtUser.placeholderColor = syvelinGui.skin.textColor * 0.5f;
			_btnFavorite.selected = login.isFavorite;
			// Delete is shown only when a row with this name exists, which overrides the true set
			// above; a new, unsaved login therefore cannot be deleted.
			_btnDelete.item.isActive = (find_row(login.connectionName) != null);
			// Layout is refreshed when the form opens; list mode does no layout here.
			update_presentation();
		}
	}

	void update_presentation()
	{
		_baseItem.mesh.Update();
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// Parts stack downward one row at a time. With a row of 40 and a width of 300, the title
		// bar sits at y 0 and the fields at -40, -80, -120 and -160. The three buttons sit at y
		// -200, at x 0, 100 and 200.
		float fRow = syvelinGui.skin.titelBarHeight;
		Vector3 vSize = new Vector3(_baseItem.size.x, fRow, 0.0f);
		Vector3 vPos = new Vector3(0.0f, 0.0f, -0.01f);

		_titleBar.item.size = vSize;
		_titleBar.item.transform.localPosition = vPos;
		vPos.y -= fRow;

		// The list and the form share the space under the title bar; show_form keeps only one of
		// them active.
		_list.item.size = new Vector3(vSize.x, _baseItem.size.y - fRow, 0.0f);
		_list.item.transform.localPosition = vPos;

		foreach (syvelinIGui3dTextProController oText in new syvelinIGui3dTextProController[] { _txtName, _txtHost, _txtUser, _txtPassword })
		{
			oText.item.size = vSize;
			oText.item.transform.localPosition = vPos;
			oText.Update();
			vPos.y -= fRow;
		}

		// The three buttons split one row into equal thirds, side by side.
		vSize.x /= 3.0f;
		foreach (syvelinIGui3dButtonProController oBtn in new syvelinIGui3dButtonProController[] { _btnFavorite, _btnDelete, _btnSave })
		{
			oBtn.item.size = vSize;
			oBtn.item.transform.localPosition = vPos;
			oBtn.Update();
			vPos.x += vSize.x;
		}
	}

	#endregion
}
