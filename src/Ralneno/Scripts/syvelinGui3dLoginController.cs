/*
 * Drives a 3D login panel where the user browses, edits, adds and drops saved connection entries
 * (name, host, user, password), then connects or cancels. onAwake builds the panel, its title,
 * Prev/Next buttons, four label rows, four editable value fields and Connect/Cancel buttons, and
 * wires their events. The owner fills entries through AddLogin and picks one through loginIndex.
 * Each button handler first writes pending edits back into the shown entry; Prev and Next then add
 * or remove entries and move the index, and every change goes out through the public callbacks.
 * update_presentation lays everything out from the panel size when the size or screen changes or
 * Update is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System.Security.Cryptography;

public class syvelinGui3dLoginController : syvelinIGui3dBaseController, syvelinIGui3dLoginController
{
	/// <summary>
	/// One saved connection entry; every field starts as an empty string, so an untouched entry
	/// counts as blank in the empty checks below.
	/// </summary>
	private class Login
	{
		public string name = string.Empty;
		public string host = string.Empty;
		public string user = string.Empty;
		public string password = string.Empty;
	};
	/// <summary>
	/// Stored entries in display order; the list is created at the end of onAwake, so AddLogin and
	/// loginIndex need onAwake to have run first.
	/// </summary>
	private List<Login> _logins;
	/// <summary>
	/// Index of the shown entry, kept between 0 and _logins.Count; the value Count itself is the
	/// blank slot past the last entry, where typed values become a new entry.
	/// </summary>
	private int _loginIndex;
	/// <summary>
	/// Set by any edit of the four value fields, and cleared by the button handlers once they have
	/// tried to copy the fields back into the shown entry.
	/// </summary>
	private bool _currentLoginChanged;

	private syvelinGui3dItem _baseItem;
	private syvelinGui3dMeshText _textItem;
	private syvelinGui3dList _listConnections;

	/// <summary>
	/// Fixed, non-interactive labels of the left column; the value fields below form the editable
	/// right column.
	/// </summary>
	private syvelinIGui3dTextController _txtName;
	private syvelinIGui3dTextController _txtHost;
	private syvelinIGui3dTextController _txtUser;
	private syvelinIGui3dTextController _txtPassword;
	
	/// <summary>
	/// Editable fields showing the current entry; GetCurrentLogin and every commit read from here,
	/// so unsaved edits exist only in these fields.
	/// </summary>
	private syvelinIGui3dTextController _txtNameValue;
	private syvelinIGui3dTextController _txtHostValue;
	private syvelinIGui3dTextController _txtUserValue;
	private syvelinIGui3dTextController _txtPasswordValue;

	private syvelinIGui3dButtonController _btnOk;
	private syvelinIGui3dButtonController _btnCancel;
	private syvelinIGui3dButtonController _btnNext;
	private syvelinIGui3dButtonController _btnPrev;

	
	/// <summary>
	/// Optional listeners; each is null-checked before it is called.
	/// </summary>
	private syvelinLoginOnCancelCallback _onCancelCallback;
	private syvelinLoginOnOkCallback _onOkCallback;
	private syvelinLoginOnPrevCallback _onPrevCallback;
	private syvelinLoginOnNextCallback _onNextCallback;
	private syvelinLoginOnCreateLoginCallback _onCreateLoginCallback;
	private syvelinLoginOnDeleteLoginCallback _onDeleteLoginCallback;
	private syvelinLoginOnChangeLoginCallback _onChangeLoginCallback;

	public syvelinIGui3dItem item			{ get { return _baseItem; } }
	public syvelinIGui3dMeshText text		{ get { return _textItem; } }
	public float zHeight				{ get { return 0; } }

	public syvelinIGui3dTextController textName			{ get { return _txtNameValue; } }
	public syvelinIGui3dTextController textHost			{ get { return _txtHostValue; } }
	public syvelinIGui3dTextController textUser			{ get { return _txtUserValue; } }
	public syvelinIGui3dTextController textPassword		{ get { return _txtPasswordValue; } }

	public syvelinIGui3dButtonController btnOk			{ get { return _btnOk; } }
	public syvelinIGui3dButtonController btnCancel		{ get { return _btnCancel; } }
	public syvelinIGui3dButtonController btnPrev			{ get { return _btnPrev; } }
	public syvelinIGui3dButtonController btnNext			{ get { return _btnNext; } }

	public syvelinLoginOnCancelCallback onCancelCallback			{ get { return _onCancelCallback; } set { _onCancelCallback = value; } }
	public syvelinLoginOnOkCallback onOkCallback					{ get { return _onOkCallback; } set { _onOkCallback = value; } }
	public syvelinLoginOnPrevCallback onPrevCallback				{ get { return _onPrevCallback; } set { _onPrevCallback = value; } }
	public syvelinLoginOnNextCallback onNextCallback				{ get { return _onNextCallback; } set { _onNextCallback = value; } }
	public syvelinLoginOnCreateLoginCallback onCreateLoginCallback	{ get { return _onCreateLoginCallback; } set { _onCreateLoginCallback = value; } }
	public syvelinLoginOnDeleteLoginCallback onDeleteLoginCallback	{ get { return _onDeleteLoginCallback; } set { _onDeleteLoginCallback = value; } }
	public syvelinLoginOnChangeLoginCallback onChangeLoginCallback	{ get { return _onChangeLoginCallback; } set { _onChangeLoginCallback = value; } }
	
	public int loginIndex
	{
		get
		{
			return _loginIndex;
		}
		// Clamps and refreshes: below 0 becomes 0 and shows that entry, above Count - 1 becomes
		// Count, the blank slot, and clears the fields. With 3 entries, 7 gives 3 and cleared
		// fields; with no entries any value gives 0, which equals Count, so the fields clear.
		// Pending edits are not copied into the entry that was shown.
		set
		{
			_loginIndex = value;

			bool loginBounded = true;
			if (_loginIndex < 0)
			{
				_loginIndex = 0;
				loginBounded = true;
			}
			if (_loginIndex > _logins.Count - 1)
			{
				_loginIndex = _logins.Count;
				if (_loginIndex < 0) _loginIndex = 0;
				loginBounded = false;
			}

			if (loginBounded) login_update();
			else login_clear();
		}
	}

	/// <summary>
	/// Re-runs the whole layout on every call.
	/// </summary>
	public void Update()
	{
		update_presentation();
	}

	/// <summary>
	/// Appends without checking for duplicate names and without moving the index or refreshing the
	/// fields.
	/// </summary>
	public void AddLogin(string strName, string strHost, string strUser, string strPassword)
	{
		Login login = new Login();
		login.name = strName;
		login.host = strHost;
		login.user = strUser;
		login.password = strPassword;

		_logins.Add(login);
	}

	/// <summary>
	/// Returns what the fields show now, including edits not yet written into the stored entry.
	/// </summary>
	public void GetCurrentLogin(out string strName, out string strHost, out string strUser, out string strPassword)
	{
		strName = _txtNameValue.text.text;
		strHost = _txtHostValue.text.text;
		strUser = _txtUserValue.text.text;
		strPassword = _txtPasswordValue.text.text;
	}

	#region Events
	/// <summary>
	/// Builds every child widget under oObj and wires its events; children sit 0.01 toward negative
	/// local z from the panel surface. Sizes and positions are left to update_presentation.
	/// </summary>
	public void onAwake(GameObject oObj)
	{
		Vector3 zOffset = new Vector3(0, 0, -0.01f);

		_baseItem = new syvelinGui3dItem();
		// The base item uses the BoxCollider on oObj, and its screen, layer and size events are
		// routed to the handlers below.
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
		_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_baseItem.mesh.Update();

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_txtItem";
		_textItem.text = "Welcome";
		// The title is drawn at three times the system font size.
		_textItem.fontSize = syvelinGui3dSystem.fontSize * 3.0f;
		_textItem.anchor = TextAnchor.UpperCenter;
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zOffset;

		// Label rows use the system background color at 20% alpha.
		Color backgroundLineColor = syvelinGui3dSystem.backgroundColor;
		backgroundLineColor.a = 0.2f;

		_btnNext = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnNext.item.gameObject.name = "_btnNext";
		_btnNext.text.text = "Next";
		_btnNext.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_btnNext.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		// Each of the four corner buttons rounds only the corner it sits in, so they follow the
		// panel's rounded outline.
		_btnNext.item.mesh.cornerMask = syvelinGui3dMesh.Corners.TopRight;
		_btnNext.item.mesh.Update();
		_btnNext.onClickedCallback += onBtnNext;
		_btnNext.item.transform.parent = oObj.transform;
		
		_btnPrev = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnPrev.item.gameObject.name = "_btnPrev";
		_btnPrev.text.text = "Prev";
		_btnPrev.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_btnPrev.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_btnPrev.item.mesh.cornerMask = syvelinGui3dMesh.Corners.TopLeft;
		_btnPrev.item.mesh.Update();
		_btnPrev.onClickedCallback += onBtnPrev;
		_btnPrev.item.transform.parent = oObj.transform;

		Vector3 textMargin = new Vector3(0.01f, 0, 0);

		_txtName = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtName.item.gameObject.name = "_txtName";
		_txtName.text.text = "Name";
		// The text offset moves the label 0.01 in from its row's left edge.
		_txtName.text.offset = textMargin;
		_txtName.item.isInteractive = false;
		_txtName.item.mesh.color = backgroundLineColor;
		_txtName.item.transform.parent = oObj.transform;
		_txtName.item.transform.localPosition = zOffset;

		_txtHost = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtHost.item.gameObject.name = "_txtHost";
		_txtHost.text.text = "Host";
		_txtHost.text.offset = textMargin;
		_txtHost.item.mesh.color = backgroundLineColor;
		_txtHost.item.isInteractive = false;
		_txtHost.item.transform.parent = oObj.transform;
		_txtHost.item.transform.localPosition = zOffset;

		_txtUser = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtUser.item.gameObject.name = "_txtUser";
		_txtUser.text.text = "User";
		_txtUser.text.offset = textMargin;
		_txtUser.item.mesh.color = backgroundLineColor;
		_txtUser.item.isInteractive = false;
		_txtUser.item.transform.parent = oObj.transform;
		_txtUser.item.transform.localPosition = zOffset;

		_txtPassword = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtPassword.item.gameObject.name = "_txtPassword";
		_txtPassword.text.text = "Password";
		_txtPassword.text.offset = textMargin;
		_txtPassword.item.mesh.color = backgroundLineColor;
		_txtPassword.item.isInteractive = false;
		_txtPassword.item.transform.parent = oObj.transform;
		_txtPassword.item.transform.localPosition = zOffset;

		_txtNameValue = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtNameValue.item.gameObject.name = "_txtNameValue";
		_txtNameValue.text.text = string.Empty;
		_txtNameValue.text.offset = textMargin;
		_txtNameValue.text.textPlaceholder = "Name e.g. Northwind Office";
		_txtNameValue.text.editable = true;
		_txtNameValue.keyboadAlert = false;
		_txtNameValue.keyboadSecure = false;
		_txtNameValue.keyboadAutoCorrection = true;
		_txtNameValue.keyboadType = TouchScreenKeyboardType.Default;
		_txtNameValue.item.transform.parent = oObj.transform;
		_txtNameValue.item.transform.localPosition = zOffset;
        // Any edit in a value field marks the shown entry as changed, so the next button press
        // writes it back.
        _txtNameValue.onEditChangeCallback += delegate (syvelinIGui3dTextController oText)
        {
            _currentLoginChanged = true;
        };

		_txtHostValue = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtHostValue.item.gameObject.name = "_txtHostValue";
		_txtHostValue.text.text = string.Empty;
		_txtHostValue.text.offset = textMargin;
		_txtHostValue.text.textPlaceholder = "Host e.g. demo.northwind.example:18000";
		_txtHostValue.text.editable = true;
		_txtHostValue.keyboadAlert = false;
		_txtHostValue.keyboadSecure = false;
		_txtHostValue.keyboadAutoCorrection = false;
		_txtHostValue.keyboadType = TouchScreenKeyboardType.URL;
		_txtHostValue.item.transform.parent = oObj.transform;
		_txtHostValue.item.transform.localPosition = zOffset;
		_txtHostValue.onEditChangeCallback += delegate (syvelinIGui3dTextController oText)
		{
			_currentLoginChanged = true;
		};

		_txtUserValue = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtUserValue.item.gameObject.name = "_txtUserValue";
		_txtUserValue.text.text = string.Empty;
		_txtUserValue.text.offset = textMargin;
		_txtUserValue.text.textPlaceholder = "User e.g. demo";
		_txtUserValue.text.editable = true;
		_txtUserValue.keyboadAlert = false;
		_txtUserValue.keyboadSecure = false;
		_txtUserValue.keyboadAutoCorrection = false;
		_txtUserValue.keyboadType = TouchScreenKeyboardType.Default;
		_txtUserValue.item.transform.parent = oObj.transform;
		_txtUserValue.item.transform.localPosition = zOffset;
		_txtUserValue.onEditChangeCallback += delegate (syvelinIGui3dTextController oText)
		{
			_currentLoginChanged = true;
		};

		_txtPasswordValue = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtPasswordValue.item.gameObject.name = "_txtPasswordValue";
		_txtPasswordValue.text.text = string.Empty;
		_txtPasswordValue.text.offset = textMargin;
		_txtPasswordValue.text.textPlaceholder = "User password ?";
		_txtPasswordValue.text.editable = true;
		// Masked display and a secure keyboard for the password; the value still reaches the
		// stored entry and the callbacks as a plain string.
		_txtPasswordValue.text.password = true;
		_txtPasswordValue.keyboadAlert = true;
		_txtPasswordValue.keyboadSecure = true;
		_txtPasswordValue.keyboadAutoCorrection = false;
		_txtPasswordValue.keyboadType = TouchScreenKeyboardType.Default;
		_txtPasswordValue.item.transform.parent = oObj.transform;
		_txtPasswordValue.item.transform.localPosition = zOffset;
		_txtPasswordValue.onEditChangeCallback += delegate (syvelinIGui3dTextController oText)
		{
			_currentLoginChanged = true;
		};

		_btnOk = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnOk.item.gameObject.name = "_btnOk";
		_btnOk.item.mesh.cornerMask = syvelinGui3dMesh.Corners.BottomLeft;
		_btnOk.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_btnOk.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_btnOk.text.fontSize = syvelinGui3dSystem.fontSize * 2.0f;
		_btnOk.text.text = "Connect";
		_btnOk.onClickedCallback += onBtnOk;
		_btnOk.item.transform.parent = oObj.transform;
		_btnOk.item.transform.localPosition = zOffset;

		_btnCancel = syvelinGui3dSystem.Create3dButton().syvelinController;
		_btnCancel.item.gameObject.name = "_btnCancel";
		_btnCancel.item.mesh.cornerMask = syvelinGui3dMesh.Corners.BottomRight;
		_btnCancel.item.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_btnCancel.item.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_btnCancel.text.fontSize = syvelinGui3dSystem.fontSize * 2.0f;
		_btnCancel.text.text = "Cancel";
		_btnCancel.onClickedCallback += onBtnCancel;
		_btnCancel.item.transform.parent = oObj.transform;
		_btnCancel.item.transform.localPosition = zOffset;

		// The list is created only after all widgets exist.
		_logins = new List<Login>();
	}

	public void onDestroy()
	{
		// Calls Term on the base item only; the child widgets get no teardown call here.
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Copies the panel's new layer to every child so all parts share one layer; previousLayer
		// is not used.
		int layer = oObj.layer;
		_btnNext.item.layer = layer;
		_btnPrev.item.layer = layer;
		_btnCancel.item.layer = layer;
		_btnOk.item.layer = layer;
		_txtPasswordValue.item.layer = layer;
		_txtUserValue.item.layer = layer;
		_txtHostValue.item.layer = layer;
		_txtNameValue.item.layer = layer;
		_txtPassword.item.layer = layer;
		_txtUser.item.layer = layer;
		_txtHost.item.layer = layer;
		_txtName.item.layer = layer;
		_textItem.gameObject.layer = layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onBtnCancel(syvelinIGui3dButtonController oBtn)
	{
		// Update current login
		Login current = get_current_login();
		if (_currentLoginChanged == true)
		{
			string strPreviousName = string.Empty;
			if (current != null)
			{
				strPreviousName = current.name;
				current.name = _txtNameValue.text.text;
				current.host = _txtHostValue.text.text;
				current.user = _txtUserValue.text.text;
				current.password = _txtPasswordValue.text.text;
				if (_onChangeLoginCallback != null) _onChangeLoginCallback(this, strPreviousName, current.name, current.host, current.user, current.password);
			}
			_currentLoginChanged = false;
		}

		if (_onCancelCallback != null) _onCancelCallback(this);
	}

	private void onBtnOk(syvelinIGui3dButtonController oBtn)
	{
		// Update current login
		Login current = get_current_login();
		if (_currentLoginChanged == true)
		{
			string strPreviousName = string.Empty;
			if (current != null)
			{
				strPreviousName = current.name;
				current.name = _txtNameValue.text.text;
				current.host = _txtHostValue.text.text;
				current.user = _txtUserValue.text.text;
				current.password = _txtPasswordValue.text.text;
				if (_onChangeLoginCallback != null) _onChangeLoginCallback(this, strPreviousName, current.name, current.host, current.user, current.password);
			}
			_currentLoginChanged = false;
		}

		if (_onOkCallback != null) _onOkCallback(this);
	}
	
	private void onBtnPrev(syvelinIGui3dButtonController oBtn)
	{
		// Update current login
		Login current = get_current_login();
		if (_currentLoginChanged == true)
		{
			string strPreviousName = string.Empty;
			if (current != null)
			{
				strPreviousName = current.name;
				current.name = _txtNameValue.text.text;
				current.host = _txtHostValue.text.text;
				current.user = _txtUserValue.text.text;
				current.password = _txtPasswordValue.text.text;
				if (_onChangeLoginCallback != null) _onChangeLoginCallback(this, strPreviousName, current.name, current.host, current.user, current.password);
			}
			_currentLoginChanged = false;
		}

		// On the blank slot, any non-empty field creates a new entry; AddLogin grows Count by one,
		// so the unchanged index now points at that new entry.
		if (_loginIndex == _logins.Count)
		{
			if (string.IsNullOrEmpty(_txtNameValue.text.text) == false ||
				string.IsNullOrEmpty(_txtHostValue.text.text) == false ||
				string.IsNullOrEmpty(_txtUserValue.text.text) == false ||
				string.IsNullOrEmpty(_txtPasswordValue.text.text) == false)
			{
				// Add the new login
				AddLogin(_txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);
				if (_onCreateLoginCallback != null) _onCreateLoginCallback(this, _txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);
			}
		}

		// Remove if empty
		Login current2 = login_remove_empty();
		if (current2 != null)
		{
			if (_onDeleteLoginCallback != null) _onDeleteLoginCallback(this, current2.name, current2.host, current2.user, current2.password);
		}

		// Update text values
		_loginIndex = _loginIndex - 1;
		if (_loginIndex < 0) _loginIndex = 0;
		login_update();

		if (_onPrevCallback != null) _onPrevCallback(this);
	}

	private void onBtnNext(syvelinIGui3dButtonController oBtn)
	{
		// Update current login
		Login current = get_current_login();
		if (_currentLoginChanged == true)
		{
			string strPreviousName = string.Empty;
			if (current != null)
			{
				strPreviousName = current.name;
				current.name = _txtNameValue.text.text;
				current.host = _txtHostValue.text.text;
				current.user = _txtUserValue.text.text;
				current.password = _txtPasswordValue.text.text;
				if (_onChangeLoginCallback != null) _onChangeLoginCallback(this, strPreviousName, current.name, current.host, current.user, current.password);
			}
			_currentLoginChanged = false;
		}

		if (_loginIndex == _logins.Count)
		{
			if (string.IsNullOrEmpty(_txtNameValue.text.text) == false ||
				string.IsNullOrEmpty(_txtHostValue.text.text) == false ||
				string.IsNullOrEmpty(_txtUserValue.text.text) == false ||
				string.IsNullOrEmpty(_txtPasswordValue.text.text) == false)
			{
				// Add the new login
				AddLogin(_txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);
				if (_onCreateLoginCallback != null) _onCreateLoginCallback(this, _txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);
			}
		}

		// Remove if empty
		Login current2 = login_remove_empty();
		if (current2 != null)
		{
			if (_onDeleteLoginCallback != null) _onDeleteLoginCallback(this, current2.name, current2.host, current2.user, current2.password);
		}

		// Update text values
		_loginIndex = _loginIndex + 1;
		if (_loginIndex >= _logins.Count)
		{
			_loginIndex = _logins.Count;
			login_clear();
		}
		else
		{
			login_update();

			if (_onNextCallback != null) _onNextCallback(this);
		}
	}

	#endregion

	#region Functions
	/// <summary>
	/// Empties the four value fields and calls Update on each to refresh them; _currentLoginChanged
	/// is left as it is.
	/// </summary>
	private void login_clear()
	{
		_txtNameValue.text.text = string.Empty;
		_txtHostValue.text.text = string.Empty;
		_txtUserValue.text.text = string.Empty;
		_txtPasswordValue.text.text = string.Empty;

		_txtNameValue.Update();
		_txtHostValue.Update();
		_txtUserValue.Update();
		_txtPasswordValue.Update();
	}

	/// <summary>
	/// Copies the entry at the index into the fields; on the blank slot or with no entries the
	/// fields keep their content.
	/// </summary>
	private void login_update()
	{
		if (_logins.Count > 0 && _loginIndex <= _logins.Count - 1)
		{
			Login login = _logins[_loginIndex];

			_txtNameValue.text.text = login.name;
			_txtHostValue.text.text = login.host;
			_txtUserValue.text.text = login.user;
			_txtPasswordValue.text.text = login.password;

			_txtNameValue.Update();
			_txtHostValue.Update();
			_txtUserValue.Update();
			_txtPasswordValue.Update();
		}
	}

	/// <summary>
	/// Tests the fields, not the stored entry, and removes the entry by reference. Returns the
	/// removed entry, or null when nothing was removed, including on the blank slot.
	/// </summary>
	private Login login_remove_empty()
	{
		Login oRet = null;
		if (_logins.Count > 0 && _loginIndex <= _logins.Count - 1)
		{
			oRet = _logins[_loginIndex];

			if (string.IsNullOrEmpty(_txtNameValue.text.text) == true &&
				string.IsNullOrEmpty(_txtHostValue.text.text) == true &&
				string.IsNullOrEmpty(_txtUserValue.text.text) == true &&
				string.IsNullOrEmpty(_txtPasswordValue.text.text) == true)
			{
				_logins.Remove(oRet);
			}
			else
			{
				oRet = null;
			}
		}

		return oRet;
	}


	/// <summary>
	/// Null on the blank slot or with no entries; the button handlers then skip the commit.
	/// </summary>
	private Login get_current_login()
	{
		Login oRet = null;
        if (_logins.Count > 0 && _loginIndex <= _logins.Count - 1)
        {
            oRet = _logins[_loginIndex];
        }

		return oRet;
	}

	/// <summary>
	/// Lays out children from the panel size with the local origin at the top-left and y growing
	/// negative downward; the corner radius serves as the outer margin.
	/// </summary>
	private void update_presentation()
	{
		_baseItem.mesh.Update();

		_textItem.containerSize = _baseItem.size;
		_textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0);
		// The title is updated before the rows below read its textBounds height.
		_textItem.Update();
		
		float fLineMargin = 0.01f;
		float fMargin = _baseItem.mesh.cornerRadius;

		Vector3 localPos;
		// Label width is a third of the inner width less 0.01, and row height is 10% of panel
		// height. For a 1x1 panel with radius 0.05: inner width 0.9, label width about 0.29, row
		// height 0.1.
		Vector3 childDim = new Vector3((_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f) * 0.3333f - fLineMargin, _baseItem.size.y * 0.1f, 0);

		// Prev and Next are half a label wide and inset by the radius at top-left and top-right;
		// Next's x subtracts its own width so its right edge meets the margin.
		_btnPrev.item.size = new Vector3(childDim.x * 0.5f, childDim.y, 0);
		_btnPrev.item.transform.localPosition = new Vector3(fMargin, -fMargin, -0.01f);

		_btnNext.item.size = new Vector3(childDim.x * 0.5f, childDim.y, 0);
		_btnNext.item.transform.localPosition = new Vector3(_baseItem.size.x - fMargin - _btnNext.item.size.x, -fMargin, -0.01f);

		// Rows start below the title, and each row steps down one row height plus 0.01 before it
		// is placed. With title height 0.1 in the example, rows land at y -0.21, -0.32, -0.43 and
		// -0.54.
		localPos = new Vector3(fMargin, -_textItem.textBounds.size.y, -0.01f);
		_txtName.item.size = _txtHost.item.size = _txtUser.item.size = _txtPassword.item.size = childDim;
		localPos.y += -(childDim.y + fLineMargin);
		_txtName.item.transform.localPosition = localPos;
		localPos.y += -(childDim.y + fLineMargin);
		_txtHost.item.transform.localPosition = localPos;
		localPos.y += -(childDim.y + fLineMargin);
		_txtUser.item.transform.localPosition = localPos;
		localPos.y += -(childDim.y + fLineMargin);
		_txtPassword.item.transform.localPosition = localPos;

		// The value column starts one label width plus 0.01 to the right and repeats the same row
		// steps.
		localPos.x += childDim.x + fLineMargin;
		localPos.y = -_textItem.textBounds.size.y;
		localPos.y += -(childDim.y + fLineMargin);
		_txtNameValue.item.transform.localPosition = localPos;
		localPos.y += -(childDim.y + fLineMargin);
		_txtHostValue.item.transform.localPosition = localPos;
		localPos.y += -(childDim.y + fLineMargin);
		_txtUserValue.item.transform.localPosition = localPos;
		localPos.y += -(childDim.y + fLineMargin);
		_txtPasswordValue.item.transform.localPosition = localPos;

		// Value fields take two thirds of the inner width, about 0.6 in the example.
		childDim.x = (_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f) * 0.6666f;
		_txtNameValue.item.size = _txtHostValue.item.size = _txtUserValue.item.size = _txtPasswordValue.item.size = childDim;

		localPos.x = fMargin;
		// The gap below the last row is one row height plus 10% of the panel width, not its
		// height: -0.54 - 0.2 = -0.74 in the example.
		localPos.y = localPos.y - (childDim.y + _baseItem.size.x * 0.1f);

		childDim.x = (_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f - fLineMargin) * 0.5f;
		// Cancel and Ok fill the rest down to the bottom margin. In the example the height is 1 -
		// 0.74 - 0.05 = 0.21 and each is (0.9 - 0.01) / 2 = 0.445 wide, with Ok starting at x
		// 0.505.
		childDim.y = _baseItem.size.y - -localPos.y - _baseItem.mesh.cornerRadius;
		_btnCancel.item.size = childDim;
		_btnCancel.item.transform.localPosition = localPos;
		localPos.x += childDim.x + fLineMargin;

		_btnOk.item.size = childDim;
		_btnOk.item.transform.localPosition = localPos;
	}
	#endregion
};
