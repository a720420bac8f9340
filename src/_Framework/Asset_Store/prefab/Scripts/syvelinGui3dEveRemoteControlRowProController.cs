/*
 * Adds a remote control button to a base Eve row. The row is a base Eve row controller, also
 * exposed as baseItemRow, and a click on the added button raises onRemoteControlPopUpClick with
 * this controller as sender. onAwake must run first: it wakes the base row, hooks its screen,
 * layer, size and transparency events, and creates the button with the skin's remote texture and
 * empty text. The button is resized and placed on size or screen changes and on each Update call.
 */
using UnityEngine;

public class syvelinGui3dEveRemoteControlRowProController : syvelinIGui3dBaseController,
		syvelinIGui3dEveRemoteControlRowProController {

	MonoBehaviour _behaviour;
	syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	syvelinIGui3dButtonProController _remoteButton;

	syvelinGui3dEveRemoteControlRowProEvent _onRemoteControlPopUpClick;
	/// <summary>
	/// The button's local z, -0.001, is set in onAwake. Layout keeps the button's current z rather
	/// than reading this field.
	/// </summary>
	float _zHeight;

	public syvelinGui3dEveRemoteControlRowProEvent onRemoteControlPopUpClick {
		get {
			return _onRemoteControlPopUpClick;
		}
		set {
			_onRemoteControlPopUpClick = value;
		}
	}

	public syvelinGui3dEveRowProController baseItemRow {
		get {
			return _baseItem;
		}
	}

	public syvelinIGui3dItem item {
		get {
			return _baseItem.item;
		}
	}

	public syvelinIGui3dMeshText text {
		get {
			return _baseItem.text;
		}
	}

	public float zHeight {
		get {
			return _zHeight;
		}
	}

	public bool isArrowSubMenuVisible {
		get {
			return _baseItem.isArrowSubMenuVisible;
		}
		set {
			_baseItem.isArrowSubMenuVisible = value;
		}
	}

	public void
	Update() {
		update_presentation ();
	}

	public void
	onAwake(MonoBehaviour behaviour) {
		_behaviour = behaviour;

		GameObject oGameObject = _behaviour.gameObject;

		_baseItem.onAwake(behaviour);

		var item = _baseItem.item;
		item.onScreenChangedCallback += this.onScreenChanged;
		item.onLayerChangedCallback += this.onLayerChanged;
		item.onSizeChangedCallback += this.onSizeChanged;
		item.onTransparencyCallback += this.onTransparencyChanged;

		Vector3 v3NodeOffset = new Vector3 (0.0f, 0.0f, -0.001f);

		_remoteButton = syvelin.Unity.Gui.System.CreateButton ();
		_remoteButton.item.gameObject.transform.parent = oGameObject.transform;
		_remoteButton.item.gameObject.transform.localPosition = v3NodeOffset;
		_remoteButton.text.text = string.Empty;
		_remoteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
		_remoteButton.item.mesh.color = Color.white;

		_remoteButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender,
				syvelinGui3dButtonProController.EGfxState eState) => {
		};
		_remoteButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			// With no handler set, a click on the button does nothing.
			if (_onRemoteControlPopUpClick != null) {
				_onRemoteControlPopUpClick(this);
			}
		};

		_zHeight = v3NodeOffset.z;
	}

	public void onDestroy() {
		_baseItem.onDestroy();
	}

	void onScreenChanged(float w, float h) {
		update_presentation ();
	}

	void onLayerChanged(GameObject oObj, int previousLayer) {
		// Keeps the button on the row's layer.
		_remoteButton.item.layer = oObj.layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation ();
	}

	void onTransparencyChanged(float transparency) {
		// The button fades with the row.
		_remoteButton.item.transparency = transparency;
	}

	void
	update_presentation() {
		Vector3 oSizeItemRow = _baseItem.item.size;

		// The button is a square whose side is half the row height unit. With a unit of 40 and a
		// row of 300 by 60, it is 20 by 20 at x = 300 - 20 - 10 = 270, y = -30 + 10 = -20.
		_remoteButton.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f)/2, msUtility.CalculateHeightRow(0.0f)/2, 0.0f);
		_remoteButton.item.gameObject.transform.localPosition = new Vector3(
				oSizeItemRow.x - _remoteButton.item.size.x - _remoteButton.item.size.x *.5f,
				-oSizeItemRow.y/2.0f + _remoteButton.item.size.y/2.0f,
				_remoteButton.item.transform.localPosition.z);
	}
}
