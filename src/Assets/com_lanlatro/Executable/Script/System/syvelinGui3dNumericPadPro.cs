/*
 * Builds a numeric keypad on a host object: a MonoBehaviour shell creates the controller and
 * forwards Awake and OnDestroy to it. On awake the controller makes a skinned background item, a
 * text mesh, ten digit buttons and a line chart, all parented to the host. Each digit click stores
 * its digit in _lastNumber and then invokes onNumberCallback. Size and screen changes and the
 * public Update all call update_presentation, which lays the digits out as a 3-column by 4-row
 * phone-style grid and sets the row lines.
 */
using UnityEngine;

public class syvelinGui3dNumericPadPro : MonoBehaviour 
{
	syvelinGui3dNumericPadProController _controller = new syvelinGui3dNumericPadProController();
	public syvelinIGui3dNumericPadProController syvelinController
	{
		get {return _controller;}
	}
	void Awake() 
	{
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	void OnDestroy()
	{
		_controller.onDestroy();
	}
}

public class syvelinGui3dNumericPadProController : syvelinIGui3dBaseController, syvelinIGui3dNumericPadProController
{
	MonoBehaviour _behaviour = null;
	syvelinGui3dItem _baseItem = null;
	syvelinGui3dMeshText _textItem = null;
	/// <summary>
	/// Slot n holds the button labelled n.
	/// </summary>
	syvelinIGui3dButtonProController[] _numbers = new syvelinIGui3dButtonProController[10];
	syvelinGui3dMeshChart _lines = null;
	/// <summary>
	/// Four pairs of points, each pair sharing one y, one pair per row boundary.
	/// </summary>
	Vector3[] _linesPoints = new Vector3[8];
	Color[] _linesColors = new Color[8];
	/// <summary>
	/// Holds -1 until any digit has been clicked.
	/// </summary>
	int _lastNumber = -1;
	
	syvelinGui3dNumericPadProNumberEvent _onNumberCallback = null;
				
	public syvelinIGui3dItem item
	{
		get { return (_baseItem); }
	}
	public syvelinIGui3dMeshText text
	{
		get { return (_textItem); }
	}
	public float zHeight
	{
		get { return (0f); }
	}
		
	public syvelinIGui3dButtonProController[] numbers
	{
		get { return (_numbers); }
	}
	public int lastNumber
	{
		get { return (_lastNumber); }
	}
	
	public void Update()
	{	
		update_presentation();
	}
	public syvelinGui3dNumericPadProNumberEvent onNumberCallback
	{
		get { return (_onNumberCallback); }
		set { _onNumberCallback = value; }
	}
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		
		// The text, digits and lines all share this small z offset in front of the background.
		Vector3 zTextOffset = new Vector3(0f,0f,-0.001f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zTextOffset;
		
		for (int n=0; n<_numbers.Length; n++)
		{
			syvelinIGui3dButtonProController number = syvelin.Unity.Gui.System.CreateButton();
			
			number.item.gameObject.name = n.ToString();
			number.item.gameObject.transform.parent = oObj.transform;
			number.item.gameObject.transform.localPosition = zTextOffset;
			number.label = number.item.gameObject.name;
			number.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			// Selected makes the button mesh opaque with the skin's selected colours, and
			// NotSelected makes it transparent again. LongDown halves the colour, which also
			// halves its alpha.
			number.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { 
				switch (eState)
				{
				case syvelinGui3dButtonProController.EGfxState.Selected:
					sender.item.mesh.isTrasparent = false;
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
					sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
					sender.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.LongDown:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor*0.5f;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
					sender.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.NotSelected:
					sender.item.mesh.isTrasparent = true;
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
					sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
					sender.text.Update();
					break;
				case syvelinGui3dButtonProController.EGfxState.Disable:
					sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
					sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
					sender.text.Update();
					break;
				}	
			};
			number.Update();
			_numbers[n] = number;
		}
		// One handler per slot with a literal digit, so no delegate depends on the loop variable.
		_numbers[0].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 0;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[1].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 1;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[2].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 2;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[3].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 3;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[4].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 4;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[5].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 5;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[6].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 6;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[7].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 7;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[8].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 8;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		_numbers[9].onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
			_lastNumber = 9;
			if (_onNumberCallback!=null)
			{
				_onNumberCallback(this);
			}
		};
		
		_lines = new syvelinGui3dMeshChart();
		_lines.Init();
		_lines.gameObject.name = "_lines";
		_lines.gameObject.transform.parent = oObj.transform;
		_lines.gameObject.transform.localPosition = zTextOffset;
		// The chart's local axes are rotated 90° about z, so _linesPoints are in that rotated
		// space.
		_lines.gameObject.transform.Rotate(0f, 0f, 90f);
		_lines.eType = EChartType.MixedLine;
		_lines.color = syvelin.Unity.Gui.System.skin.lineColor;
		// update_presentation writes only the x of the odd points and the y of every point, so the
		// even points keep x = 0 from here.
		for (int n=0; n<_linesColors.Length; n++)
		{
			_linesColors[n] = Color.white;
			_linesPoints[n] = Vector3.zero;
		}
	}

	public void onDestroy() 
	{
		_lines.Term();
		_textItem.Term();
		_baseItem.Term();
	}
	
	void onScreenChanged(float w, float h) 
	{
		update_presentation();
	}
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		for (int n=0; n<_numbers.Length; n++)
		{
			_numbers[n].item.layer = oObj.layer;
		}
		_lines.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
	}
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	void onTransparencyChanged(float transparency)
	{
		for (int n=0; n<_numbers.Length; n++)
		{
			_numbers[n].item.transparency = transparency;
		}
		_lines.transparency = _textItem.transparency = transparency;
	}
	/// <summary>
	/// Cells are a third of the box width and a quarter of its height.
	/// </summary>
	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
				
		Vector3 scale = Vector3.one;
		Vector3 itemSize = _baseItem.size;
		Vector3 offset = _textItem.transform.localPosition;
		itemSize.x = itemSize.x/3f;
		itemSize.y = itemSize.y/4f;

		// Scales the mesh on the cell's longer axis by the aspect ratio. Cells of 1x0.5 give ratio
		// 2 and scale (0.5, 1), and cells of 0.5x1 give ratio 0.5 and scale (1, 0.5).
		float ratio = itemSize.x/itemSize.y;
		if (ratio>=1f)
		{
			scale.x = scale.x/ratio;
		}
		else 
		{
			scale.y = scale.y*ratio;
		}
		// Starts one row up so the first pass of the loop lands at y 0. Digits 1–3 then fill row 0
		// at x 0, w and 2w, 4–6 fill y -h, and 7–9 fill y -2h, where w and h are the cell sizes.
		offset.y = itemSize.y;

		for (int n=0; n<3*3; n++)
		{
			if (n%3==0)
			{
				offset.y -= itemSize.y;
				offset.x = 0f;
			}
			else 
			{
				offset.x += itemSize.x;
			}
			
			_numbers[n+1].item.mesh.scale = scale;
			_numbers[n+1].item.size = itemSize;
			_numbers[n+1].item.transform.localPosition = offset;
		}
		// Digit 0 takes the middle column of the fourth row, at (w, -3h).
		offset.x = itemSize.x;
		offset.y -= itemSize.y;
		_numbers[0].item.mesh.scale = scale;
		_numbers[0].item.size = itemSize;
		_numbers[0].item.transform.localPosition = offset;
		
		// Each pair spans the full box width, at y 0, -h, -2h and -3h.
		_linesPoints[1].x = _linesPoints[3].x = _linesPoints[5].x = _linesPoints[7].x = _baseItem.size.x;
		_linesPoints[0].y = _linesPoints[1].y = 0f;
		_linesPoints[2].y = _linesPoints[3].y = -itemSize.y;
		_linesPoints[4].y = _linesPoints[5].y = itemSize.y*-2f;
		_linesPoints[6].y = _linesPoints[7].y = itemSize.y*-3f;
		
		_lines.SetMixedLine(_linesPoints, _linesColors);
		_lines.Update();
	}
}
