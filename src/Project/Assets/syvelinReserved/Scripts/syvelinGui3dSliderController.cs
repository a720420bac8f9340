/*
 * Implements a horizontal slider. The base item is the track and receives pointer input; a
 * non-interactive background child is the fill, whose width shows the value; a text mesh in front
 * shows the formatted value. Values arrive through two paths. The value setter,
 * SetFromNormalizedValue, Update, and min or max when they clamp all end in updateSliderFromValue.
 * Pointer down and move events and SetValueFromRayCast end in updateSliderFromEvent. Both paths
 * clamp to [min, max], snap to step, size the fill, rebuild the text from onFormatInfoCallback
 * plus suffix, and may notify onChangedCallback. _sliderLocalExtension carries the fill size
 * between these calls.
 */
using UnityEngine;

public class syvelinGui3dSliderController : syvelinIGui3dBaseController, syvelinIGui3dSliderController
{
	#region SLIDER_IMPLEMENTATION
	//--------------------------------------------------------------------------------
	public syvelinIGui3dItem item
	{
		get { 
			return this._baseItem;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dMeshText text
	{
		get { 
			return this._textItem;
		}
	}
	//--------------------------------------------------------------------------------
	public float zHeight
	{
		get { 
			return 0.0f; 
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinIGui3dItem slider
	{
		get {
			// Exposes the fill's item, not the track's.
			return this._slider.item;
		}
	}
	//--------------------------------------------------------------------------------
	public float range { 
		get {
			return this._range;
		}
	}
	//--------------------------------------------------------------------------------
	public float min {
		get {
			return this._min;
		}
		set {
			this._min = value;
			this._range = Mathf.Abs(this._max - this._min);
			// A value below the new minimum is raised to it and redrawn; a value still in range is
			// left alone and is not redrawn until the next update.
			if (this._value < this._min) {
				this._value = this._min;
				this.updateSliderFromValue(this._value);
			}
		}
	}
	//--------------------------------------------------------------------------------
	public float max {
		get {
			return this._max;
		}
		set {
			this._max = value;
			this._range = Mathf.Abs(this._max - this._min);
			// Mirror of the min setter: only a value above the new maximum is lowered and redrawn.
			if (this._value > this._max) {
				this._value = this._max;
				this.updateSliderFromValue(this._value);
			}
		}
	}
	//--------------------------------------------------------------------------------
	public float value
	{
		get {
			return this._value;
		}
		set {
			// Clamped here and again inside updateSliderFromValue; the change callback fires only
			// if the clamped value differs from the current one.
			float newValue = value;
			if (newValue > this._max) {
				newValue = this._max;
			}
			
			if (newValue < this._min) {
				newValue = this._min;
			}
			
			this.updateSliderFromValue(newValue);
		}
	}
	//--------------------------------------------------------------------------------
	public float step
	{
		get {
			return this._step;
		}
		set {
			this._step = value;
		}
	}
	//--------------------------------------------------------------------------------
	public string suffix
	{
		get {
			return this._suffix;
		}
		set {
			this._suffix = value;
		}
	}
	//--------------------------------------------------------------------------------
	public bool moveInfoWithSlider
	{
		get {
			return this._moveInfoWithSlider;
		}
		set {
			this._moveInfoWithSlider = value;
		}
	}
	//--------------------------------------------------------------------------------
	public void SetFromNormalizedValue(float value) {
		// Mathf.Lerp clamps t to 0..1, so with min 10 and max 20 an input of 0.25 gives 12.5 and
		// an input of 1.5 gives 20.
		float newValue = Mathf.Lerp(this._min, this._max, value);
		if (newValue > this._max) {
			newValue = this._max;
		}
		if (newValue < this._min) {
			newValue = this._min;
		}
		
		this.updateSliderFromValue(newValue);
	}
	//--------------------------------------------------------------------------------
	public float GetNormalizedValue()
	{
		return syvelinMathUtility.NormalizedValueInRange(this._value, this._min, this.max);
	}
	//--------------------------------------------------------------------------------
	public void SetValueFromRayCast(RaycastHit hit)
	{
		// The value comes from the current pointer position seen through the main camera, as
		// updateSliderFromEvent does for null data.
		this.updateSliderFromRayCastValue(hit);
	}
	//--------------------------------------------------------------------------------
	public void Update()
	{
		// Re-applies the current value, which re-snaps it, resizes the fill and rebuilds the text.
		// The change callback does not fire, because the value passed in equals the stored one.
		this.updateSliderFromValue(this._value);
	}
	//--------------------------------------------------------------------------------
	public syvelinSliderFormatInfoCallback onFormatInfoCallback
	{
		get {
			return this._onFormatInfoCallback;
		}
		set {
			this._onFormatInfoCallback = value;
		}
	}
	//--------------------------------------------------------------------------------
	public syvelinSliderOnChangedCallback onChangedCallback
	{
		get {
			return this._onChangedCallback;
		}
		set {
			this._onChangedCallback = value;
		}
	}
	#endregion // SLIDER_IMPLEMENTATION

	// Private members.
	private syvelinGui3dItem 			 _baseItem;
	private syvelinGui3dMeshText 		 _textItem;
	private syvelinIGui3dBackgroundController _slider;
	/// <summary>
	/// Fill size carried between calls: x is the fill width in the track's local units and y is the
	/// fill height.
	/// </summary>
	private Vector3 			 	 _sliderLocalExtension = Vector3.zero;
	private float 					 _min				= 0.0f;
	private float 					 _max				= 1.0f;
	private	float					 _value 			= 0.0f;
	private	float 					 _step 				= 0.0f;
	/// <summary>
	/// Matches max - min for the defaults 0 and 1; only the min and max setters recompute it.
	/// </summary>
	private float 					 _range 			= 1.0f;
	private string					 _suffix			= string.Empty;
	private bool 					 _moveInfoWithSlider = false;
	private syvelinSliderFormatInfoCallback	_onFormatInfoCallback;
	private syvelinSliderOnChangedCallback 	_onChangedCallback;

	//--------------------------------------------------------------------------------
	public void onAwake(GameObject oObj)
	{
		this._baseItem = new syvelinGui3dItem();
		this._baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		this._baseItem.onScreenChangedCallback		+= this.onScreenChanged;
		this._baseItem.onLayerChangedCallback		+= this.onLayerChanged;
		this._baseItem.onSizeChangedCallback		+= this.onSizeChanged;
		this._baseItem.onTransparencyCallback		+= this.onTransparencyChanged;
		this._baseItem.onInteractiveCallback		+= this.onInteractiveChanged;
		// Press and move events both run updateSliderFromEvent, so the value follows the pointer
		// on each of them.
		this._baseItem.selectionCallbacks.onDownCallback += this.onSliderDown;
		this._baseItem.selectionCallbacks.onMoveCallback += this.onMove;
		this._baseItem.mesh.color					 = syvelinGui3dSystem.backgroundColor;
		// Starts the fill at the full track size; the Update at the end of onAwake then sizes it
		// for the current value.
		this._sliderLocalExtension					 = this._baseItem.size;

		this._textItem = new syvelinGui3dMeshText();
		this._textItem.Init();
		this._textItem.editable										 = false;
		this._textItem.anchor										 = TextAnchor.MiddleCenter;
		this._textItem.color										 = syvelinGui3dSystem.fontColor;
		this._textItem.gameObject.transform.parent					 = oObj.transform;
		// The text sits at z -0.02, a different depth from both the fill at -0.01 and the track.
		this._textItem.gameObject.transform.localPosition			 = new Vector3(0.0f, 0.0f, -0.02f);
		
		syvelinGui3dBackground newBackground   = syvelinGui3dSystem.Create3dBackground();
		newBackground.transform.parent	   = oObj.transform;
		newBackground.transform.localPosition = new Vector3(0, 0, -0.01f);
		this._slider					   = newBackground.syvelinController;
		this._slider.item.mesh.alphaColor  = syvelinGui3dSystem.skin.selectionColor;
		this._slider.item.mesh.color 	   = syvelinGui3dSystem.skin.selectionColor;
		// The fill starts non-interactive; onInteractiveChanged later copies the track's
		// interactivity to it.
		this._slider.item.isInteractive	   = false;
		// Lays out the fill and text for the default value before any input arrives.
		this.Update();
	}

	//--------------------------------------------------------------------------------
	public void onDestroy()
	{
		this._textItem.Term();
		this._baseItem.Term();
	}
	
	//--------------------------------------------------------------------------------
	private void onScreenChanged(float w, float h)
	{
		this._textItem.containerSize = this._baseItem.size;
		this._textItem.Update();
	}

	//--------------------------------------------------------------------------------
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		GameObject textItem = this._textItem.gameObject;
		int layer = oObj.layer;
		this._slider.item.layer = layer;
		textItem.layer = layer;
	}

	//--------------------------------------------------------------------------------
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		// Fill height and depth follow the track; its width is the stored extension's x times the
		// track width, and the text container is refit to the new track size.
		this._slider.item.size			 = new Vector3(this._sliderLocalExtension.x * this._baseItem.size.x, this._baseItem.size.y, this._baseItem.size.z);
		this._textItem.containerSize = this._baseItem.size;
		this._textItem.Update();
	}

	//--------------------------------------------------------------------------------
	private void onTransparencyChanged(float transparency)
	{
		this._textItem.transparency		= this._slider.item.transparency = transparency;
	}

	//--------------------------------------------------------------------------------
	private void onInteractiveChanged(bool isInteractive)
	{
		this._slider.item.isInteractive = isInteractive;
	}

	//--------------------------------------------------------------------------------
	private void onSliderDown(syvelinSelectionManager.SelectionData oData)
	{
		this.updateSliderFromEvent(oData);
	}

	//--------------------------------------------------------------------------------
	private void onDrag(syvelinSelectionManager.SelectionData oData)
	{
		this.updateSliderFromEvent(oData);
	}

	//--------------------------------------------------------------------------------
	private void onMove(syvelinSelectionManager.SelectionData oData)
	{
		this.updateSliderFromEvent(oData);
	}

	//--------------------------------------------------------------------------------
	private void updateSliderFromValue(float value)
	{
		// The comparison happens before any clamping or snapping, so the callback fires only when
		// the requested value differs from the stored one.
		bool callCallback = this._value != value;
		this._value = value;
		if (this._value < this._min) {
			this._value = this._min;
			this._sliderLocalExtension.x = 0.0f;
		}
		
		if (this._value > this._max) {
			this._value = this._max;
			this._sliderLocalExtension.x = this._baseItem.size.x;
		}
		
		// Snapping comes after clamping and rounds _value with the step through RoundWithStep; a
		// step of 0 leaves it unchanged.
		this.snapTransform();

		this._sliderLocalExtension.y = this._slider.item.size.y;
		// Fill width is the value's fraction of the range times the track width: min 0, max 10 and
		// value 4 on a track 2 wide give 0.8.
		this._sliderLocalExtension.x = Mathf.Lerp(0.0f, this._baseItem.size.x, (this._value - this._min) / (this._max - this._min));
		this._slider.item.size = this._sliderLocalExtension;

		if (this._onFormatInfoCallback != null) {
			this._textItem.text  = this._onFormatInfoCallback(this._value) + this._suffix;
		}

		float infoOffset;
		if (this.moveInfoWithSlider) {
			// The text is updated first so that textBounds reflects the new string before its
			// width is used.
			this._textItem.Update();
			infoOffset = this._textItem.textBounds.size.x;
			// Offsets are relative to the MiddleCenter anchor. Example: track 2, text 0.4, fill
			// 1.2 gives an offset of 1.2 - 1.2 = 0, which ends the text at the fill's edge (1.2).
			// When the fill is narrower than the text, the offset -(2 - 0.4) / 2 = -0.8 puts the
			// text against the track's start.
			if (this._sliderLocalExtension.x >= infoOffset) {
				infoOffset = this._sliderLocalExtension.x + (this._baseItem.size.x + infoOffset) * -0.5f;
			} else {
				infoOffset = (this._baseItem.size.x - infoOffset) * -0.5f; 
			}
			this._textItem.offset = new Vector3(infoOffset, 0.0f, 0.0f);
		}
		this._textItem.Update();

		if (callCallback && this._onChangedCallback != null) {
			this._onChangedCallback(this._value);
		}
	}

	//--------------------------------------------------------------------------------
	private void updateSliderFromRayCastValue(RaycastHit hit)
	{
		this.updateSliderFromEvent(null);
	}
	
	//--------------------------------------------------------------------------------
	private void updateSliderFromEvent(syvelinSelectionManager.SelectionData oData)
	{
		// Null data, as passed from SetValueFromRayCast, falls back to the main camera.
		Camera camera = (oData == null) ? syvelin.Unity.Gui.System.mainCamera.camera : oData.camera;
		// The fill's screen depth is reused so the pointer is unprojected at the slider's distance
		// from the camera.
		Vector3 screenPos = camera.WorldToScreenPoint(this._slider.item.gameObject.transform.position);
		Vector3 mousePos = new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, screenPos.z);
		Vector3 worldPos = camera.ScreenToWorldPoint(mousePos);
		// The point is converted into the track's local space, so x measures the distance along
		// the track from its origin.
		Vector3 localPos = this._baseItem.gameObject.transform.InverseTransformPoint(worldPos);
		// Clamp x to 0..track width, so a pointer past either end pins the value to min or max.
		if (localPos.x < 0.0f) {
			localPos.x = 0.0f;
		}
		if (localPos.x > this._baseItem.size.x) {
			localPos.x = this._baseItem.size.x;
		}
		this._sliderLocalExtension = new Vector3(localPos.x, this._slider.item.size.y, this._slider.item.size.z);
		// Example: track 2 wide, pointer at local x 0.5, min 0 and max 100 give a value of 25.
		this._value = Mathf.Lerp(this._min, this._max, this._sliderLocalExtension.x / this._baseItem.size.x);
		// When a step applies, the fill is recomputed from the snapped value, so it jumps to the
		// step position instead of following the pointer exactly.
		if (this.snapTransform()) {
			this._sliderLocalExtension.x = Mathf.Lerp(0.0f, this._baseItem.size.x, (this._value - this._min) / (this._max - this._min));
		}
		this._slider.item.size = this._sliderLocalExtension;
		
		if (this._onFormatInfoCallback != null) {
			this._textItem.text  = this._onFormatInfoCallback(this._value) + this._suffix;
		}
		float infoOffset;
		if (this.moveInfoWithSlider) {
			this._textItem.Update();
			infoOffset = this._textItem.textBounds.size.x;
			if (this._sliderLocalExtension.x >= infoOffset) {
				infoOffset = this._sliderLocalExtension.x + (this._baseItem.size.x + infoOffset) * -0.5f;
			} else {
				infoOffset = (this._baseItem.size.x - infoOffset) * -0.5f; 
			}
			this._textItem.offset = new Vector3(infoOffset, 0.0f, 0.0f);
		}
		this._textItem.Update();

		// Unlike updateSliderFromValue, this path notifies on every event, even when the value did
		// not change.
		if (this._onChangedCallback != null) {
			this._onChangedCallback(this._value);
		}
	}
	//--------------------------------------------------------------------------------
	private bool snapTransform()
	{
		// A zero step turns snapping off; the return value tells updateSliderFromEvent whether to
		// recompute the fill width.
		if (this._step != 0.0f) {
			double newValue = syvelinMathUtility.RoundWithStep(this._value, this._step, 6);
			this._value = (float)newValue;
			return true;
		}
		return false;
	}
}
