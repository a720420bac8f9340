using UnityEngine;
using syvelin.Unity.Gui;

/// <summary>
/// Gui 3d controller for the eve rgb pro
/// </summary>
public class syvelinGui3dEveRGBProController : syvelinIGui3dBaseController, syvelinIGui3dEveRGBProController
{
#region fields
	/// <summary>
	/// the behaviour the controller is attached to
	/// </summary>
	private MonoBehaviour				_behaviour;
	/// <summary>
	/// Everything below is built in onAwake; no method null-checks these fields, so nothing may run
	/// before onAwake.
	/// </summary>
	private syvelinGui3dItem				_baseItem;
	private	syvelinGui3dMeshText			_textItem;
	private	syvelinGui3dMeshColorCircle		_colorMesh;
	private syvelinIGui3dButtonProController	_colorHandler;
	private float							_colorHandlerZPosition;
	private	Vector3							_colorHandlerOffset					= Vector3.zero;
	private syvelinIGui3dEveButtonMatrixProController	_presetsHandler			= null;
	/// <summary>
	/// One slot per preset button. The 6x2 matrix built in onAwake gives 12 buttons, and preset IDs
	/// index this array directly.
	/// </summary>
	private Color32[]						_presets							= new Color32[12];
	private float							_saturation							= 0f;
	private float							_hue								= 0f;
	private Color							_color								= Color.black;
	private	float							_brightness							= 1f;
	private	float							_zHeight;
	private	syvelinGui3dMeshChart				_lines;
	private Vector3[]						_linesPoints						= new Vector3[2];
	private Color[]							_linesColors						= new Color[2];
	private syvelinGui3dEveColorProEvent		_onColorChangeCallback		= null;
	private syvelinGui3dEveColorProPresetEvent	_onColorPresetChangeCallback= null;
	private syvelinGui3dEveColorUpEvent			_onMouseUpCallback			= null;
	private syvelinGui3dEveColorProPresetEvent	_onColorPresetClickCallback	= null;
#endregion
	
#region properties
	/// <summary>
	/// returns the item of the controller
	/// </summary>
	public syvelinIGui3dItem item
	{
		get	{ return _baseItem; }
	}
	/// <summary>
	/// returns the text controller
	/// </summary>
	public syvelinIGui3dMeshText text
	{
		get	{ return _textItem; }
	}
	/// <summary>
	/// returns the height of the controller (z transform position)
	/// </summary>
	public float zHeight
	{
		get { return _zHeight; }
	}
#endregion

#region public unity updates
	public void Update()
	{
		update_presentation();
	}
#endregion

#region public syvelinIGui3dColorBasedControllerProController methods
	/// <summary>
	/// get the color of the control
	/// </summary>
	public Color color
	{
		get { return _color; }
	}
	/// <summary>
	/// returns the hue of the selected color
	/// </summary>
	public float hue
	{
		get { return _hue; }
	}
	/// <summary>
	/// returns the saturation of the selected color
	/// </summary>
	public float saturation
	{
		get { return _saturation; }
	}
	/// <summary>
	/// returns the brightness of the selected color
	/// </summary>
	public float brightness
	{
		get { return _brightness; }
	}
	/// <summary>
	/// get/set the event that will be called when the control value has changed
	/// </summary>
	public syvelinGui3dEveColorProEvent onColorChangeCallback
	{
		get { return _onColorChangeCallback; }
		set { _onColorChangeCallback = value; }
	}
	/// <summary>
	/// get/set the event that will be called when a color preset is changed
	/// </summary>
	public syvelinGui3dEveColorProPresetEvent onColorPresetChangeCallback
	{
		get { return _onColorPresetChangeCallback; }
		set { _onColorPresetChangeCallback = value; }
	}
	/// <summary>
	/// get/set the event that will be called when the mouse has released after being dragged
	/// </summary>
	public syvelinGui3dEveColorUpEvent onMouseUpCallback
	{
		get { return _onMouseUpCallback; }
		set { _onMouseUpCallback = value; }
	}
	/// <summary>
	/// get/set the event that will be called when a preset has been clicked
	/// </summary>
	public syvelinGui3dEveColorProPresetEvent onColorPresetClickCallback
	{
		get { return _onColorPresetClickCallback; }
		set { _onColorPresetClickCallback = value; }
	}
#endregion

#region syvelinIGui3dBaseController methods
	/// <summary>
	/// called when the control is being initialized
	/// </summary>
	/// <param name="behaviour">a standard MouBehaviour interface used by the control</param>
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour					= behaviour;

		
		// Each child is placed 0.001 further along -z than the one before it, so the layers never
		// share a depth. Text goes at -0.001, the colour circle at -0.002, and the handler,
		// presets and divider line at -0.003.
		GameObject oGo				= _behaviour.gameObject;

		_baseItem					= new syvelinGui3dItem();
		_baseItem.Init(oGo, oGo.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback				+= onScreenChanged;
		_baseItem.onLayerChangedCallback				+= onLayerChanged;
		_baseItem.onSizeChangedCallback					+= onSizeChanged;
		_baseItem.onTransparencyCallback				+= onTransparencyChanged;

		_baseItem.mesh.color							= syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture							= null;

		Vector3		vCurr				= new Vector3(0, 0, -0.001f);

		_textItem						= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= string.Empty;
		_textItem.anchor				= TextAnchor.MiddleCenter;
		_textItem.color					= syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent
										= oGo.transform;
		_textItem.gameObject.transform.localPosition
										= vCurr;
		vCurr.z							+= -0.001f;

		GameObject oBrightFg			= new GameObject("_BrightnessMesh");
		oBrightFg.transform.parent		= this.item.transform;
		oBrightFg.transform.localPosition
										= new Vector3(0, 0, -0.01f);

		_colorMesh						= new syvelinGui3dMeshColorCircle();
		_colorMesh.Init();
		_colorMesh.gameObject.name		= "_colorMesh";
		_colorMesh.gameObject.transform.parent
										= oGo.transform;
		_colorMesh.gameObject.transform.localPosition
										= vCurr;
		_colorMesh.steps				= 512;
		_colorMesh.thickness			= 0.2f;
		_colorMesh.Rebuild();
		_colorMesh.color				= Color.white;
		vCurr.z							+= -0.001f;

		_colorHandler					= syvelin.Unity.Gui.System.CreateButton();
		_colorHandler.item.name			= "_colorHandler";
		_colorHandler.item.transform.parent
										= oGo.transform;
		_colorHandler.item.transform.localPosition
										= vCurr;
		_colorHandler.item.selectable.parentNotify		
										= false;
		// Kept so drag and HSB updates can restore the handler's depth after recomputing x/y.
		_colorHandlerZPosition			= vCurr.z;
		_colorHandler.label				= string.Empty;
		_colorHandler.onGfxStateCallback= onGfxColorHandler;
		_colorHandler.item.mesh.texture	= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_colorHandler.item.mesh.color	= Color.white;
		_colorHandler.onClickedCallback	+= onHandlerColorClicked;
		// Dragging moves the handler. onHandlerColorDrag then clamps it to the circle and reads
		// hue/saturation back from where it ended up.
		_colorHandler.item.isDraggable	= true;
		_colorHandler.item.selectionCallbacks.onDragCallback
										+= onHandlerColorDrag;
		_colorHandler.item.selectionCallbacks.onUpCallback
										+= onHandlerColorMouseUp;

		_presetsHandler					= msTest.CreateButtonMatrix(_baseItem.transform, _baseItem.layer);
		_presetsHandler.item.name		= "_presetsHandler";
		_presetsHandler.item.transform.parent
										= oGo.transform;
		_presetsHandler.item.transform.localPosition
										= vCurr;
		// 6x2 = 12 buttons, matching _presets. The loop below indexes _presets by button index, so
		// the count must not exceed the array length.
		_presetsHandler.CreateMatrix(6, 2);			
		_presetsHandler.item.mesh.isEmpty
										= true;
		for (int i=0; i<_presetsHandler.count; i++)
		{
			syvelinIGui3dEveButtonPresetProController	oButton	= _presetsHandler.GetButton(i);
			oButton.text.text				= string.Empty;
			oButton.item.mesh.texture		= syvelin.Unity.Gui.System.skin.evePresetTexture;
			oButton.item.mesh.color			= Color.black;
			// A long press saves the current colour into the preset (onPresetSave). A short click
			// applies the preset (onPresetClicked).
			oButton.longDown				= true;
			oButton.onLongDownCallback		+= onPresetSave;
			oButton.onClickedCallback		+= onPresetClicked;
			oButton.onGfxStateCallback		= onGfxPreset;
			// Presets start all-zero, alpha included, and buttons start black until a colour is
			// saved or set.
			_presets[i].r					= 0;
			_presets[i].g					= 0;
			_presets[i].b					= 0;
			_presets[i].a					= 0;
		}

		_lines							= new syvelinGui3dMeshChart();
		_lines.Init();
		_lines.gameObject.name			= "_lines";
		_lines.gameObject.transform.parent
										= this.item.transform;
		_lines.gameObject.transform.localPosition
										= vCurr;
		_lines.gameObject.transform.Rotate(0, 0, 90);
		_lines.eType					= EChartType.MixedLine;
		_lines.color					= Color.grey;
		for (int i=0; i<_linesColors.Length; i++)
		{
			_linesColors[i]				= Color.white;
			_linesPoints[i]				= Vector3.zero;
		}

		// The frontmost child depth (-0.003), exposed as the control's height.
		_zHeight						= vCurr.z;

	}
	/// <summary>
	/// called when the control is being destroyed
	/// </summary>
	public void onDestroy()
	{
		_colorMesh.Term();
		_textItem.Term();
		_baseItem.Term();
		_lines.Term();
	}
	/// <summary>
	/// called when the screen size has changed
	/// </summary>
	/// <param name="w">screen width</param>
	/// <param name="h">screen height</param>
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	/// <summary>
	/// called when the control layer has changed
	/// </summary>
	/// <param name="oObj">the object on which the layer has changed</param>
	/// <param name="previousLayer">the value of the previous layer</param>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// Children keep their own layer, so it is copied to each of them to follow the base item.
		GameObject oGo				= _lines.gameObject;
		int	iLayer					= oObj.layer;

		_textItem.gameObject.layer	= iLayer;
		_colorMesh.gameObject.layer	= iLayer;
		_colorHandler.item.layer	= iLayer;
		_presetsHandler.item.layer	= iLayer;
		oGo.layer					= iLayer;
	}
	/// <summary>
	/// called when the size of an object has changed
	/// </summary>
	/// <param name="oObj">the item on which the size has changed</param>
	/// <param name="newSize">the size of the object</param>
	/// <param name="previousSize">the previous size of the object</param>
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	/// <summary>
	/// called when the transparency of the item has changed
	/// </summary>
	/// <param name="transparency">the new transparency</param>
	private void onTransparencyChanged(float transparency)
	{
		syvelinIGui3dItem		oItem	= _presetsHandler.item;

		oItem.transparency			= _textItem.transparency
									= _colorMesh.transparency
									= _colorHandler.item.transparency
									= transparency;
	}
#endregion

#region mesh management
	private	void update_presentation()
	{
		// The circle takes 95% of the shorter side plus a 5% margin. If that is taller than 62.5%
		// of the height, it shrinks by 0.55 and the margin is dropped. For size 4x2: 1.9 > 1.25,
		// so 1.045 with margin 0. For size 1x2: 0.95 < 1.25, so 0.95 with margin 0.05.
		Vector3					vColorMeshSize;

		float					fMargin				= 0;
		if (_baseItem.size.x>=_baseItem.size.y)
		{
			vColorMeshSize	= new Vector3(_baseItem.size.y - _baseItem.size.y*0.05f, _baseItem.size.y - _baseItem.size.y*0.05f);
			fMargin			= _baseItem.size.y*0.05f;
		}
		else
		{
			vColorMeshSize	= new Vector3(_baseItem.size.x - _baseItem.size.x*0.05f, _baseItem.size.x - _baseItem.size.x*0.05f);
			fMargin			= _baseItem.size.x*0.05f;
		}
		if (vColorMeshSize.y>_baseItem.size.y*0.625f)
		{
			vColorMeshSize	*= 0.55f;
			fMargin			=  0;
		}
		Vector3	vCMeshTransForm			= _colorMesh.transform.localPosition;
		vCMeshTransForm.x				= (_baseItem.size.x - vColorMeshSize.x)/2.0f;
		vCMeshTransForm.y				= -fMargin;
		Vector3	vTransform		= vCMeshTransForm;
		_colorMesh.transform.localPosition
										= vCMeshTransForm;
		_colorMesh.size					= vColorMeshSize;
		_colorMesh.Update();

		Vector3	vCHandlerTransForm		= _colorHandler.item.transform.localPosition;
		vCHandlerTransForm.x			= vTransform.x + vColorMeshSize.x*0.5f;
		vCHandlerTransForm.y			= vTransform.y + vColorMeshSize.y*-0.5f;

		// The handler is a quarter of the circle. The offset is the handler position that centres
		// it on the circle, which is saturation 0. Drag and HSB placement are measured from it.
		Vector3	vHandlerSize			= _colorMesh.size*0.25f;
		vCHandlerTransForm.x			-= vHandlerSize.x*0.5f;
		vCHandlerTransForm.y			+= vHandlerSize.y*0.5f;
		_colorHandlerOffset				= vCHandlerTransForm;
		_colorHandler.item.transform.localPosition
										= vCHandlerTransForm;
		_colorHandler.item.size			= vHandlerSize;

		// Must follow the offset and size update above, since handler placement depends on both.
		update_handlers_from_hsb();

		// The preset grid fills the height left below the circle, with a 0.1 gap. The divider line
		// runs the full width along the grid's top edge.
		_presetsHandler.item.size		= new Vector3(_baseItem.size.x, _baseItem.size.y - (_colorMesh.size.y+0.1f));
		_presetsHandler.item.transform.localPosition
										= new Vector3((_baseItem.size.x - _presetsHandler.item.size.x)/2.0f, -(_colorMesh.size.y+0.1f), _presetsHandler.item.transform.localPosition.z);


		_linesPoints[0].x				= 0;
		_linesPoints[0].y				= _presetsHandler.item.transform.localPosition.y;
		_linesPoints[1].x				= _baseItem.size.x;
		_linesPoints[1].y				= _presetsHandler.item.transform.localPosition.y;
		_lines.SetMixedLine(_linesPoints, _linesColors);
		_lines.Update();
	}
#endregion

#region color handler button
	/// <summary>
	/// called when the gfx state of the color handler button has changed
	/// </summary>
	/// <param name="sender">the button interface related to the color handler button</param>
	/// <param name="eState">the state</param>
	private void onGfxColorHandler(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}
	/// <summary>
	/// called when the color handler button has been clicked
	/// </summary>
	/// <param name="sender">the button interface related to the color handler button</param>
	private void onHandlerColorClicked(syvelinIGui3dButtonProController sender)
	{
		// A click resets to white (h 0, s 0, b 1). Listeners hear it through onMouseUpCallback,
		// and only when the colour actually changed.
		_hue							= 0;
		_saturation						= 0;
		_brightness						= 1f;

		Color		oColor				= HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1f));
		if (_color!=oColor)
		{
			_color						= oColor;
			update_handlers_from_hsb();
			if (_onMouseUpCallback!=null)
			{
				_onMouseUpCallback(this, _color);
			}
		}
	}
	/// <summary>
	/// called when the mouse has released from the color handler 
	/// </summary>
	/// <param name="oData">the selection data</param>
	private void onHandlerColorMouseUp(syvelinSelectionManager.SelectionData oData)
	{
		if (_onMouseUpCallback != null)
		{
			_onMouseUpCallback(this, _color);
		}
	}
	/// <summary>
	/// called when the color handler button is being dragged
	/// </summary>
	/// <param name="oData">the selection data</param>
	private void onHandlerColorDrag(syvelinSelectionManager.SelectionData oData)
	{
		Vector3			vPos			= _colorHandler.item.transform.localPosition;

		Vector3			nPos			= vPos - _colorHandlerOffset;
		Vector3			nnPos			= nPos.normalized;
		Vector3			vColorMeshSize	= _colorMesh.size;
		// Despite the name, this is the radius the handler may travel: half of the circle width
		// minus the handler width.
		float			fDiameter		= (vColorMeshSize.x - _colorHandler.item.size.x)*0.5f;
		float			fMag			= nPos.magnitude;

		// fMag is measured before clamping, so saturation can exceed 1 here. The clamp below
		// catches it.
		if (fMag>fDiameter)
		{
			Vector3			oCurr		= nnPos*fDiameter;
			oCurr.z						= vPos.z;
			vPos						= oCurr + _colorHandlerOffset;
		}

		vPos.z							= _colorHandlerZPosition; // force Z because it does not assure that pos z will be always the right value
		_colorHandler.item.transform.localPosition
										= vPos;

		Vector3			vUp				= Vector3.up;
		float			ang				= Vector3.Dot(vUp, nnPos);
		
		Vector3			vLeft			= Vector3.left;
		float			angLeft			= Vector3.Dot(vLeft, nnPos);

		// The angle is atan2(y, -x) shifted into [0, 2π], then scaled to [0, 1]. Left gives 0.5,
		// up gives 0.75, and right gives 1. update_handlers_from_hsb inverts this mapping.
		_hue							= Mathf.PI + Mathf.Atan2(ang, angLeft);
		_hue							= _hue/(2.0f*Mathf.PI);
		_saturation						= fMag/fDiameter;

		_hue							= Mathf.Clamp(_hue, 0, 1f);
		_saturation						= Mathf.Clamp(_saturation, 0, 1f);

		Color		oColor				= HSBColor.ToColor(new HSBColor(_hue, _saturation, _brightness, 1f));
		// The handler shows hue and saturation at full brightness, so it stays visible when
		// brightness is low.
		_colorHandler.item.mesh.color	= HSBColor.ToColor(new HSBColor(_hue, _saturation, 1f, 1f));
		// Dragging reports only through onColorChangeCallback. The release fires onMouseUpCallback
		// separately.
		if (_color!=oColor)
		{
			_color						= oColor;
			if (_onColorChangeCallback!=null)
			{
				_onColorChangeCallback(this, _color);
			}
		}

	}
	private void update_handlers_from_hsb()
	{
		Vector3			vPos			= _colorHandler.item.transform.localPosition;

		// This is the inverse of the drag mapping: hue 0.75 points up and hue 0.5 points left.
		// Saturation scales the distance from the centre offset.
		float		fAngle				= _hue*2.0f*Mathf.PI + Mathf.PI/2.0f;
		Vector3		vDest				= new Vector3(Mathf.Sin(fAngle), Mathf.Cos(fAngle), vPos.z);

		Vector3			vColorMeshSize	= _colorMesh.size;
		float			fDiameter		= (vColorMeshSize.x - _colorHandler.item.size.x)*0.5f;
		Vector3			vNewHandlerPos	= vDest*fDiameter*_saturation;

		vPos							= vNewHandlerPos + _colorHandlerOffset;
		// vDest carries z scaled by radius and saturation, so z must be reset here.
		vPos.z							= _colorHandlerZPosition; // force Z because it does not assure that pos z will be always the right value
		_colorHandler.item.transform.localPosition
										= vPos;


		// Uses _color, so callers must update _color before calling this.
		HSBColor			oHSB		= new HSBColor(_color);
		oHSB.b							= 1f;
		_colorHandler.item.mesh.color	= HSBColor.ToColor(oHSB);

	}
#endregion

#region preset buttons
	/// <summary>
	/// called when a preset button has been clicked
	/// </summary>
	/// <param name="sender">the button interface</param>
	private void onPresetClicked(syvelinIGui3dEveButtonPresetProController sender)
	{
		int				iID				= _presetsHandler.GetButtonID(sender);
		if (iID==-1)
		{
			Debug.Log("error");
			return;			
		}

		// The selection is applied at full brightness. The click callback gets the preset at the
		// button's stored shade (shadeAlpha) instead.
		HSBColor		oHSV		= new HSBColor(_presets[iID]);
		oHSV.b							= 1f;
		SetColor(oHSV.ToColor());

		if (_onColorPresetClickCallback!=null)
		{
			oHSV.b						= sender.shadeAlpha;
			_onColorPresetClickCallback(this, iID, oHSV.ToColor());
		}
	}	
	/// <summary>
	/// called when a preset need to be saved
	/// </summary>
	/// <param name="sender">the button interface</param>
	private void onPresetSave(syvelinIGui3dEveButtonPresetProController sender)
	{
		int				iID				= _presetsHandler.GetButtonID(sender);
		if (iID==-1)
		{
			return;
		}

		// The preset is stored as Color32, so a saved colour is quantised to 8 bits per channel.
		// The comparison runs against that quantised value.
		if (_presets[iID]!=_color)
		{
			_presets[iID]				= _color;
			HSBColor	oHSV			= new HSBColor(_presets[iID]);
			// The button shows the preset at brightness 1 and keeps the real brightness in
			// shadeAlpha.
			sender.shadeAlpha			= oHSV.b;
			oHSV.b						= 1f;
			_presets[iID]				= _color;
			sender.item.mesh.color		= oHSV.ToColor();
			if (_onColorPresetChangeCallback!=null)
			{
				_onColorPresetChangeCallback(this, iID, _presets[iID]);
			}
		}
	}
	/// <summary>
	/// called when the gfx state of the presets needs to be updated
	/// </summary>
	/// <param name="sender">the button interface</param>
	/// <param name="eState">the new state</param>
	private void onGfxPreset(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
	{
		int				iID				= _presetsHandler.GetButtonID(sender);
		if (iID==-1)
		{
			return;
		}
		// States other than these two leave the button colour as it is.
		switch (eState)
		{
			case syvelinGui3dEveButtonPresetProController.EGfxState.Selected:
			{
				sender.item.mesh.color	= syvelin.Unity.Gui.System.skin.selectionColor;
				break;
			}
			case syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected:
			{
				HSBColor		oHSV	= new HSBColor(_presets[iID]);
				oHSV.b					= 1f;
				sender.item.mesh.color	= oHSV.ToColor();
				break;
			}
		}

	}
#endregion

#region public interfaces methods
	/// <summary>
	/// sets a preset with a color (must be in R[0,1] G[0,1] B[0,1])
	/// </summary>
	/// <param name="id">the preset index</param>
	/// <param name="color">the color color</param>
	public void SetPresetColor(int id, Color color)
	{
		// Out-of-range IDs are ignored silently.
		if (id>-1 && id<_presets.Length)
		{
			_presets[id]				= color;
			HSBColor		oHSV		= new HSBColor(_presets[id]);
			syvelinIGui3dEveButtonPresetProController oButton	
										= _presetsHandler.GetButton(id);
			oButton.shadeAlpha			= oHSV.b;
			oHSV.b						= 1f;
			oButton.item.mesh.color		= oHSV.ToColor();
		}
	}
	/// <summary>
	/// returns the preset controller (matrix know)
	/// </summary>
	/// <param name="id">the preset id</param>
	/// <returns>a controller</returns>
	public syvelinIGui3dEveButtonPresetProController GetPresetButton(int id)
	{
		return _presetsHandler.GetButton(id);
	}
	/// <summary>
	/// Sets the color of the control (alpha is unused) must be in R[0,1] G[0,1] B[0,1]
	/// </summary>
	/// <param name="color">the color</param>
	public void SetColor(Color color)
	{
		// Equality is tested before alpha is forced, so the same RGB with alpha 0 still counts as
		// a change. Any colour that passes this test has alpha 0 replaced by 1.
		if (_color!=color)
		{
			if (color.a==0)
			{
				color					= new Color(color.r, color.g, color.b, 1f);
			}
			_color						= color;
			HSBColor	oHSB			= HSBColor.FromColor(_color);
			_hue						= Mathf.Clamp(oHSB.h, 0, 1f);
			_saturation					= Mathf.Clamp(oHSB.s, 0, 1f);
			_brightness					= Mathf.Clamp(oHSB.b, 0, 1f);

			// Brightness is not shown by the handler position. Only hue and saturation move it.
			update_handlers_from_hsb();
			if (_onColorChangeCallback!=null)
			{
				_onColorChangeCallback(this, _color);
			}
		}
	}
	/// <summary>
	/// Sets the color values of the control by its components (hue, saturation and brightness)
	/// </summary>
	/// <param name="h">hue [0, 1]</param>
	/// <param name="s">saturation [0, 1]</param>
	/// <param name="b">brightness [0, 1]</param>
	public void SetHSB(float h, float s, float b)
	{
		// The incoming values are compared before clamping, so out-of-range input counts as a
		// change every time.
		if (h!=_hue || s!=_saturation || b!=_brightness)
		{
			_hue						= Mathf.Clamp(h, 0, 1);
			_saturation					= Mathf.Clamp(s, 0, 1);
			_brightness					= Mathf.Clamp(b, 0, 1);
			_color						= (new HSBColor(h, s, b)).ToColor();
			update_handlers_from_hsb();
			if (_onColorChangeCallback!=null)
			{
				_onColorChangeCallback(this, _color);
			}
		}
	}
#endregion
}
