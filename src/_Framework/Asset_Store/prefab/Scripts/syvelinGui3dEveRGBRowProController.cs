/*
 * Builds a row control on top of a base row and adds a colour swatch button, a toggle switch
 * button, a 0–100 brightness slider and a label that shows the slider value as a whole number.
 * onAwake must run before anything else. It wakes the base row, creates and parents the child
 * controls, routes their clicks to this row's three event fields, and subscribes to the base
 * item's screen, layer, size and transparency callbacks. update_presentation lays the children out
 * from the row size on every Update and on each screen or size change. setColor splits a colour
 * into switch state, slider brightness and a full-brightness swatch, and getBrightness joins the
 * swatch hue with the slider position again.
 */
using UnityEngine;

public class syvelinGui3dEveRGBRowProController : syvelinIGui3dBaseController,
		syvelinIGui3dEveRGBRowProController {

	MonoBehaviour _behaviour;
	/// <summary>
	/// Created with the controller, so item, text and the click properties work at once; their
	/// content only exists after onAwake.
	/// </summary>
	syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	syvelinIGui3dButtonProController _color;
	syvelinIGui3dButtonProController _switchButton;
	syvelinIGui3dSliderProController oSlider;
	/// <summary>
	/// onAwake replaces this instance, so onDestroy terminates the label created there.
	/// </summary>
	syvelinGui3dMeshText _intensityValue = new syvelinGui3dMeshText();
	/// <summary>
	/// Flipped by switch clicks and overwritten by setColor; callers can only read it, through
	/// SwitchValue.
	/// </summary>
	bool _switchState;

	syvelinGui3dEveRGBRowProEvent _onSwitchChangeValue;
	syvelinGui3dEveRGBRowProEvent _onColorPopUpClick;
	syvelinGui3dEveRGBRowProEvent _onBrightnessValueChange;
	float _zHeight;
	string _componentFlagPath;

	public syvelinGui3dEveRGBRowProEvent onSwitchChangeValue {
	    get {
	        return _onSwitchChangeValue;
	    }
		set {
	        _onSwitchChangeValue = value;
	    }
	}

	public syvelinGui3dEveRGBRowProEvent onBrightnessValueChange {
		get {
			return _onBrightnessValueChange;
		}
		set {
			_onBrightnessValueChange = value;
		}
	}


	/// <summary>
	/// Aliases the same field as onSwitchChangeValue, so setting either one replaces the handler of
	/// the other.
	/// </summary>
	public syvelinGui3dEveRGBRowProEvent onSwitchClickCallback {
		get {
			return _onSwitchChangeValue;
		}
		set {
			_onSwitchChangeValue = value;
		}
	}

	public syvelinGui3dEveRGBRowProEvent onBrightnessClickCallback {
		get {
			return _onBrightnessValueChange;
		}
		set {
			_onBrightnessValueChange = value;
		}
	}

	/// <summary>
	/// This, onPickClickCallback and onColorPopUpClick all share _onColorPopUpClick.
	/// </summary>
	public syvelinGui3dEveRGBRowProEvent onPopUpClickCallback {
		get {
			return _onColorPopUpClick;
		}
		set {
			_onColorPopUpClick = value;
		}
	}

	public syvelinGui3dEveRGBRowProEvent onPickClickCallback {
		get {
			return _onColorPopUpClick;
		}
		set {
			_onColorPopUpClick = value;
		}
	}

	public syvelinGui3dEveRowProEvent onClick {
		get {
			return _baseItem.onClickedCallback;
		}
		set {
			_baseItem.onClickedCallback = value;
		}
	}

	public syvelinGui3dEveRowProEvent onClickCallback {
		get {
			return _baseItem.onClickedCallback;
		}
		set {
			_baseItem.onClickedCallback = value;
		}
	}

	public string componentFlagPath {
		get {
			return _componentFlagPath;
		}
		set {
			_componentFlagPath = value;
		}
	}

	public bool SwitchValue {
        get {
            return _switchState;
        }
    }

    public syvelinGui3dEveRGBRowProEvent onColorPopUpClick {
        get {
            return _onColorPopUpClick;
        }
        set {
            _onColorPopUpClick = value;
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

	public bool isFeedbackBarVisible {
		get {
			return _baseItem.isFeedbackBarVisible;
		}
		set {
			_baseItem.isFeedbackBarVisible = value;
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

	/// <summary>
	/// The whole layout is recomputed on every call, not only when the size changes.
	/// </summary>
	public void
	Update() {
		update_presentation ();
	}

	public void
	onAwake(MonoBehaviour behaviour) {
		_behaviour = behaviour;

		GameObject oGameObject = _behaviour.gameObject;

		// The base row must wake first, because its item and text are used just below.
		_baseItem.onAwake(behaviour);

		var item = _baseItem.item;
		item.onScreenChangedCallback += this.onScreenChanged;
		item.onLayerChangedCallback += this.onLayerChanged;
		item.onSizeChangedCallback += this.onSizeChanged;
		item.onTransparencyCallback += this.onTransparencyChanged;

		_baseItem.text.anchor = TextAnchor.UpperLeft;


		_baseItem.item.mesh.textureSize = new Vector2 (1.0f, 2.0f);

		// Children get -0.001 on local z relative to the row; the same value becomes zHeight.
		Vector3 v3NodeOffset = new Vector3 (0.0f, 0.0f, -0.001f);


		_color = syvelin.Unity.Gui.System.CreateButton ();
		_color.item.gameObject.transform.parent = oGameObject.transform;
		// x and y are kept and only z is moved to the node offset.
		_color.item.gameObject.transform.localPosition = new Vector3 (_color.item.gameObject.transform.localPosition.x, _color.item.gameObject.transform.localPosition.y, v3NodeOffset.z);
		_color.text.text = string.Empty;


		_color.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
		// The atlas entry packs the texture size into x,y and the texture offset into z,w.
		Vector4 v4Coord = syvelin.Unity.Gui.System.skin.eveIcons.Get("square");
		_color.item.mesh.textureSize = new Vector2(v4Coord.x, v4Coord.y);
		_color.item.mesh.textureOffset = new Vector2(v4Coord.z, v4Coord.w);

		// Assigned with =, so any earlier state handler is replaced by one that does nothing.
		_color.onGfxStateCallback = (syvelinIGui3dButtonProController sender,
				syvelinGui3dButtonProController.EGfxState eState) => {
		};
		// The swatch click raises the colour pop-up event with this row as the sender, and only
		// when a handler is set.
		_color.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			if (_onColorPopUpClick != null) {
				_onColorPopUpClick(this);
			}
		};



		_switchButton = syvelin.Unity.Gui.System.CreateButton();
		_switchButton.item.gameObject.transform.parent = oGameObject.transform;
		_switchButton.item.gameObject.transform.localPosition = new Vector3 (_switchButton.item.gameObject.transform.localPosition.x, _switchButton.item.gameObject.transform.localPosition.y, v3NodeOffset.z);
        _switchButton.text.text = string.Empty;



		_switchButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;

		_switchButton.toggle = true;

		v4Coord = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
		_switchButton.item.mesh.textureSize = new Vector2(v4Coord.x, v4Coord.y);
		_switchButton.item.mesh.textureOffset = new Vector2(v4Coord.z, v4Coord.w);
		_switchButton.item.mesh.color = Color.white;

		_switchButton.onGfxStateCallback = (syvelinIGui3dButtonProController sender,
				syvelinGui3dButtonProController.EGfxState eState) => {
		};
		// Each click flips the state, swaps the icon between the selected and normal skin atlases
		// and tints it, and only then raises the switch event, so handlers read the new
		// SwitchValue.
		_switchButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {

			_switchState = !_switchState;
			if (_switchState) {
				_switchButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
				// Reassigns the v4Coord local captured from onAwake.
				v4Coord = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("circle");
				_switchButton.item.mesh.textureSize = new Vector2(v4Coord.x, v4Coord.y);
				_switchButton.item.mesh.textureOffset = new Vector2(v4Coord.z, v4Coord.w);
				_switchButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
			} else {
				_switchButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
				v4Coord = syvelin.Unity.Gui.System.skin.eveIcons.Get("circle");
				_switchButton.item.mesh.textureSize = new Vector2(v4Coord.x, v4Coord.y);
				_switchButton.item.mesh.textureOffset = new Vector2(v4Coord.z, v4Coord.w);
				_switchButton.item.mesh.color = Color.white;
			}

			if (_onSwitchChangeValue != null) {
				_onSwitchChangeValue(this);
			}

		};



		oSlider = syvelin.Unity.Gui.System.CreateSlider ();
		oSlider.item.transform.parent = _baseItem.item.transform;
		// The slider background is hidden: it has no texture and is fully transparent.
		oSlider.item.mesh.texture = null;
		oSlider.item.mesh.color = new Color (0.0f, 0.0f, 0.0f, 0.0f);
		oSlider.min = 0.0f;
		oSlider.max = 100.0f;
		// Convert.ToInt32 rounds to the nearest integer, with halves going to even, while the
		// initial text uses an (int) cast that truncates; a value of 42.6 shows 43 here but 42
		// there.
		oSlider.onChangeCallback += delegate(syvelinIGui3dSliderProController sender) {
			_intensityValue.text = System.Convert.ToInt32(oSlider.value).ToString();
			_intensityValue.Update ();
		};
		// The brightness event fires only when the slider handle is released, not while dragging.
		oSlider.handler.onUpCallback += delegate(syvelinIGui3dButtonProController sender) {

			if (_onBrightnessValueChange != null) {
				_onBrightnessValueChange (this);
			}

		};



		_intensityValue = new syvelinGui3dMeshText();
		_intensityValue.Init ();
		_intensityValue.gameObject.name = "_intensityValue";
		_intensityValue.color = syvelinGui3dSystem.skin.textColor;
		_intensityValue.transform.parent = oGameObject.transform;
		_intensityValue.transform.localPosition = v3NodeOffset;
		_intensityValue.anchor = TextAnchor.UpperRight;
		_intensityValue.overflow = false;
		// The font is 0.3 of the standard row height.
		_intensityValue.fontSize = msUtility.CalculateHeightRow (0.0f)*.3f;
		_intensityValue.text = ((int)oSlider.value).ToString();

		_intensityValue.Update ();


		_zHeight = v3NodeOffset.z;
	}

	public void onDestroy() {
		_intensityValue.Term ();
		_baseItem.onDestroy();
	}

	#region "syvelinIGui3dItem events"

	void onScreenChanged(float w, float h) {

		update_presentation ();

	}

	/// <summary>
	/// Copies the row's new layer to the swatch, switch, slider and label.
	/// </summary>
	void onLayerChanged(GameObject oObj, int previousLayer) {

		int layer = oObj.layer;

		_color.item.layer = layer;
		_switchButton.item.layer = layer;
		oSlider.item.layer = layer;
		_intensityValue.gameObject.layer = layer;
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {

		update_presentation ();
	}

	/// <summary>
	/// Transparency is passed to the swatch and the intensity label.
	/// </summary>
	void onTransparencyChanged(float transparency) {

		_color.item.transparency = transparency;
		_intensityValue.transparency = transparency;

	}



	void
	update_presentation() {

		Vector3 oSizeItemRow = _baseItem.item.size;

		// Example: with a row width of 10 and a row height h of 1, the switch is 0.5 square and
		// sits at x = 10 - 0.5 - 0.25 = 9.25, with y = -(itemHeight/2 - 0.5)/2.
		_switchButton.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f)/2, msUtility.CalculateHeightRow(0.0f)/2, 0.0f);
		_switchButton.item.gameObject.transform.localPosition = new Vector3(
				oSizeItemRow.x - _switchButton.item.size.x - _switchButton.item.size.x *.5f,
				-(_baseItem.item.size.y/2.0f - _switchButton.item.size.y)/2.0f,
				_switchButton.item.transform.localPosition.z);


		_color.item.size = _switchButton.item.size;
		// With the same numbers the swatch matches the switch size and sits at x = 10 - 1 - 0.5 =
		// 8.5, on the switch's y.
		_color.item.gameObject.transform.localPosition = new Vector3(
				oSizeItemRow.x - _switchButton.item.size.x*2.0f - _switchButton.item.size.x,
				_switchButton.item.transform.localPosition.y,
				_color.item.transform.localPosition.z
		);



		// The slider spans the full row width, is 0.9 row heights tall and starts at minus half
		// the item height.
		oSlider.item.size = new Vector3 (_baseItem.item.size.x, msUtility.CalculateHeightRow ( 0.0f)*.9f, _baseItem.item.size.z);
		oSlider.item.transform.localPosition = new Vector3 ( 
						0.0f,
						-(_baseItem.item.size.y/2.0f),
						oSlider.item.transform.localPosition.z);


		// The row title lines up vertically with the buttons and drops another quarter of the
		// button height.
		_baseItem.text.offset = new Vector3(_baseItem.text.offset.x,
				-(_baseItem.item.size.y/2.0f - _color.item.size.y)/2.0f - _color.item.size.y/4.0f);
		_baseItem.text.Update ();



		// The label is confined to the top half of the row, anchored to the right, and pulled left
		// by four swatch widths.
		_intensityValue.containerSize = new Vector3 (_baseItem.item.size.x, _baseItem.item.size.y/2.0f);
		_intensityValue.offset = new Vector3 (-_color.item.size.x*4.0f,
		                                      -(_baseItem.item.size.y/2.0f - _color.item.size.y)/2.0f - _color.item.size.y/4.0f);
		_intensityValue.Update ();
	}

	#endregion



	/// <summary>
	/// Black RGB turns the switch off and any other RGB turns it on. Alpha 0 is raised to 255
	/// before the HSB conversion. The slider gets brightness*100, so (128,0,0) gives a brightness
	/// of about 0.5 and a slider value of about 50. The switch event is not raised here.
	/// </summary>
	public void setColor(Color32 color) {

		if (color.r == 0 && color.g == 0 && color.b == 0) {
			_switchState = false;
			_switchButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
			Vector4 v4Coord = syvelin.Unity.Gui.System.skin.eveIcons.Get ("circle");
			_switchButton.item.mesh.textureSize = new Vector2 (v4Coord.x, v4Coord.y);
			_switchButton.item.mesh.textureOffset = new Vector2 (v4Coord.z, v4Coord.w);
			_switchButton.item.mesh.color = Color.white;
		} else {
			_switchState = true;
			_switchButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
			Vector4 v4Coord = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get ("circle");
			_switchButton.item.mesh.textureSize = new Vector2 (v4Coord.x, v4Coord.y);
			_switchButton.item.mesh.textureOffset = new Vector2 (v4Coord.z, v4Coord.w);
			_switchButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
		}

		if (color.a == 0) {
			color = new Color32 (color.r, color.g, color.b, 0xff);
		}

		HSBColor oHSB = new HSBColor (color);
		if (oHSB.b > 0) {
			_switchState = true;
		}

		oSlider.SetValue(oHSB.b*100.0f);

		// The swatch always shows the hue and saturation at full brightness, and the brightness
		// lives only in the slider.
		oHSB.b = 1;
		_color.item.mesh.color = oHSB.ToColor ();
		_color.item.mesh.Update ();

	}

	public void SetColor(Color32 color) {
		setColor(color);
	}

	/// <summary>
	/// Rebuilds a colour from the swatch hue and saturation, with brightness taken from
	/// oSlider.position; the Color is converted to Color32 on return.
	/// </summary>
	public Color32 getBrightness() {

		Color colorClean = _color.item.mesh.color;
		HSBColor oHSB = new HSBColor (colorClean);
		oHSB.b = oSlider.position;
		return oHSB.ToColor ();

	}


}
