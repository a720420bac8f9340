/*
 * Builds and lays out a message box: a skinned background item, a centred text mesh, a full-view
 * selection-area button and four optional buttons, all parented to the host object. onAwake must
 * run first, because every other member dereferences the objects it creates. SetButtons packs the
 * enabled buttons into the low slots, and ExpandFromText or FitToText size the box around the
 * text. Size and screen changes both route into update_presentation, which places the active
 * buttons in a row and stretches the selection area over the camera view. Clicks store a slot
 * number, or -1 for the selection area, in _lastButtonID before the matching callback runs, so
 * handlers can read lastButtonID.
 */
using UnityEngine;

public class syvelinGui3dMessageBoxProController : syvelinIGui3dBaseController, syvelinIGui3dMessageBoxProController
{
	MonoBehaviour _behaviour = null;
	syvelinGui3dItem _baseItem = null;
	syvelinGui3dMeshText _textItem = null;
	syvelinIGui3dButtonProController _itemSelectionArea = null;
	syvelinIGui3dButtonProController[] _buttons = null;
	/// <summary>
	/// Number of slots SetButtons left active; they are always slots 0 to _bntCount-1.
	/// </summary>
	int _bntCount = 0;
	
	/// <summary>
	/// Replaced by the skin's selected background colour in onAwake; both the Selected and
	/// NotSelected states paint the selection area with it.
	/// </summary>
	Color _selectionAreaColor = Color.black;
	/// <summary>
	/// Holds -1 until a button is clicked, and returns to -1 after a click on the selection area.
	/// </summary>
	int _lastButtonID = -1;
		
	syvelinGui3dMessageBoxProControllerEvent _onSelectionAreaCallback = null;
	syvelinGui3dMessageBoxProControllerEvent _onButtonCallback = null;
				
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
	
	public string message
	{
		get { return (_textItem.text); }
		set 
		{ 
			// The mesh is rebuilt only when the text actually changes.
			if (_textItem.text!=value)
			{
				_textItem.text = value;
				_textItem.Update();
			}
		}
	}
		
	public Color selectionAreaColor
	{
		get { return (_selectionAreaColor); }
		set { _selectionAreaColor = value; }
	}
	public int lastButtonID
	{
		get { return (_lastButtonID); }
	}
	/// <summary>
	/// Clamps out-of-range ids to the nearest slot, so GetButton(-2) returns slot 0 and
	/// GetButton(7) returns slot 3.
	/// </summary>
	public syvelinIGui3dButtonProController GetButton(int id)
	{
		if (id<0)
		{
			id = 0;
		}
		if (id>=_buttons.Length)
		{
			id = _buttons.Length-1;
		}
		return (_buttons[id]);
	}
		
	/// <summary>
	/// Enabled buttons are packed from slot 0 in parameter order. With only enable1 and enable3
	/// set, name1 goes to slot 0 and name3 to slot 1, so lastButtonID then reports 0 or 1. The else
	/// branches may deactivate a slot that a later enabled button reuses, but the final loop leaves
	/// exactly the first _bntCount slots active.
	/// </summary>
	public void SetButtons(
		bool enable0 = false, string name0 = "0",
		bool enable1 = false, string name1 = "1",
		bool enable2 = false, string name2 = "2",
		bool enable3 = false, string name3 = "3")
	{
		_bntCount = 0;
		if (enable0)
		{
			_buttons[_bntCount].item.isActive = true;
			_buttons[_bntCount].text.text = name0;
			_buttons[_bntCount].text.Update();
			_bntCount ++;
		}
		else
		{
			_buttons[0].item.isActive = false;
		}
		if (enable1)
		{
			_buttons[_bntCount].item.isActive = true;
			_buttons[_bntCount].text.text = name1;
			_buttons[_bntCount].text.Update();
			_bntCount ++;
		}
		else 
		{
			_buttons[1].item.isActive = false;
		}
		if (enable2)
		{
			_buttons[_bntCount].item.isActive = true;
			_buttons[_bntCount].text.text = name2;
			_buttons[_bntCount].text.Update();
			_bntCount ++;
		}
		else 
		{
			_buttons[2].item.isActive = false;
		}
		if (enable3)
		{
			_buttons[_bntCount].item.isActive = true;
			_buttons[_bntCount].text.text = name3;
			_buttons[_bntCount].text.Update();
			_bntCount ++;
		}
		else 
		{
			_buttons[3].item.isActive = false;
		}
		for (int n=_bntCount; n<_buttons.Length; n++)
		{
			_buttons[n].item.isActive = false;
		}
	}
	/// <summary>
	/// Only grows the box: each axis shorter than the text bounds becomes the text size plus 0.1.
	/// Height also gains 0.2 for the button row, and the text is lifted 0.1. For example, text
	/// 1.5x0.4 in a 2x0.3 box with two buttons gives 2x0.7. The text offset is only touched when
	/// the height grows. Call it after SetButtons, since it reads _bntCount.
	/// </summary>
	public void ExpandFromText()
	{
		_textItem.Update();
		Vector3 minSize = _textItem.textBounds.size;
		Vector3 itemSize = _baseItem.size;
		if (minSize.x>itemSize.x)
		{
			itemSize.x = minSize.x+0.1f;
		}
		if (minSize.y>itemSize.y)
		{
			itemSize.y = minSize.y+0.1f;
			if (_bntCount>0)
			{
				itemSize.y += 0.2f;
				_textItem.offset = new Vector3(0f, 0.1f, 0f);
			}
			else
			{
				_textItem.offset = Vector3.zero;
			}
		}
		_baseItem.size = itemSize;
	}
	/// <summary>
	/// Unlike ExpandFromText, this sets the size to the text bounds plus margins even when that
	/// shrinks the box.
	/// </summary>
	public void FitToText()
	{
		_textItem.Update();
		Vector3 size = _textItem.textBounds.size;
		size.x += 0.1f;
		size.y += 0.1f;
		if (_bntCount>0)
		{
			size.y += 0.2f;
			_textItem.offset = new Vector3(0f, 0.1f, 0f);
		}
		else 
		{
			_textItem.offset = Vector3.zero;
		}
		_baseItem.size = size;
	}
	public void Update()
	{	
		// Forces the selection area to its Selected colour, so a selectionAreaColor change shows
		// up here.
		onSelectionAreaGfx(_itemSelectionArea, syvelinGui3dButtonProController.EGfxState.Selected);
		update_presentation();
	}
	public syvelinGui3dMessageBoxProControllerEvent onSelectionAreaCallback
	{
		get { return (_onSelectionAreaCallback); }
		set { _onSelectionAreaCallback = value; }
	}
	public syvelinGui3dMessageBoxProControllerEvent onButtonCallback
	{
		get { return (_onButtonCallback); }
		set { _onButtonCallback = value; }
	}
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject oObj = _behaviour.gameObject;
		
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this);
		// Screen and size changes re-run the layout, and layer and transparency changes are copied
		// to every child.
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;
		
		// Text and buttons sit 0.01 in front of the base item on z, while the selection area sits
		// 0.001 on the other side.
		Vector3 zTextOffset = new Vector3(0f,0f,-0.01f);

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = string.Empty;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = zTextOffset;
		
		_itemSelectionArea = syvelin.Unity.Gui.System.CreateButton();
		_itemSelectionArea.item.gameObject.name = "_itemSelectionArea";
		_itemSelectionArea.item.gameObject.transform.parent = oObj.transform;
		_itemSelectionArea.item.gameObject.transform.localPosition = new Vector3(0f, 0f, 0.001f);
		_itemSelectionArea.item.mesh.color = Color.red;
		_itemSelectionArea.label = string.Empty;
		_itemSelectionArea.onClickedCallback += onSelectionAreaClicked;
		_itemSelectionArea.onGfxStateCallback += onSelectionAreaGfx;
		_selectionAreaColor = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
		
		// SetButtons addresses slots 0 to 3 directly, so it needs exactly four slots.
		_buttons = new syvelinIGui3dButtonProController[4];
		for (int n=0; n<_buttons.Length; n++)
		{
			syvelinIGui3dButtonProController button = syvelin.Unity.Gui.System.CreateButton();
			
			button.item.gameObject.name = n.ToString();
			button.item.gameObject.transform.parent = oObj.transform;
			button.item.gameObject.transform.localPosition = zTextOffset;
			button.label = button.item.gameObject.name;
			button.item.isActive = false;
			switch (n)
			{
			case 0:
				// Each case stores a literal, because a delegate that captured the loop variable n
				// would read its value after the loop ended, not the value for this slot.
				button.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
					_lastButtonID = 0;
					if (_onButtonCallback!=null)
					{
						_onButtonCallback(this);
					}
				};
				break;
			case 1:
				button.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
					_lastButtonID = 1;
					if (_onButtonCallback!=null)
					{
						_onButtonCallback(this);
					}
				};
				break;
			case 2:
				button.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
					_lastButtonID = 2;
					if (_onButtonCallback!=null)
					{
						_onButtonCallback(this);
					}
				};
				break;
			case 3:
				button.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
					_lastButtonID = 3;
					if (_onButtonCallback!=null)
					{
						_onButtonCallback(this);
					}
				};
				break;
			}
			
			_buttons[n] = button;
		}
	}

	public void onDestroy() 
	{
		_textItem.Term();
		_baseItem.Term();
	}
	
	void onScreenChanged(float w, float h) 
	{
		update_presentation();
	}
	void onLayerChanged(GameObject oObj, int previousLayer)
	{
		for (int n=0; n<_buttons.Length; n++)
		{
			_buttons[n].item.layer = oObj.layer;
		}
		_itemSelectionArea.item.layer = _textItem.gameObject.layer = oObj.layer;
	}
	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	void onTransparencyChanged(float transparency)
	{
		for (int n=0; n<_buttons.Length; n++)
		{
			_buttons[n].item.transparency = transparency;
		}
		_itemSelectionArea.item.transparency = _textItem.transparency = transparency;
	}
	void onSelectionAreaClicked(syvelinIGui3dButtonProController sender)
	{
		// -1 tells callers that the selection area, not one of the buttons, was hit.
		_lastButtonID = -1;
		if (_onSelectionAreaCallback!=null)
		{
			_onSelectionAreaCallback(this);
		}
	}
	void onSelectionAreaGfx(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		switch (eState)
		{
		case syvelinGui3dButtonProController.EGfxState.Selected:
			sender.item.mesh.color = _selectionAreaColor;
			break;
		case syvelinGui3dButtonProController.EGfxState.LongDown:
			// Multiplying a Color by 0.5 also halves its alpha, so a long press dims and fades the
			// area.
			sender.item.mesh.color = _selectionAreaColor*0.5f;
			sender.text.color = syvelin.Unity.Gui.System.skin.textColor*0.5f;
			sender.text.Update();
			break;
		case syvelinGui3dButtonProController.EGfxState.NotSelected:
			sender.item.mesh.color = _selectionAreaColor;
			break;
		case syvelinGui3dButtonProController.EGfxState.Disable:
			sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
			break;
		}		
	}
	/// <summary>
	/// The text container always follows the box size. The button row is 0.2 high and is shifted
	/// down by the box height minus 0.2.
	/// </summary>
	void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
				
		Vector3 scale = Vector3.one;
		Vector3 itemSize = _baseItem.size;
		Vector3 offset = _textItem.transform.localPosition;
		offset.y = -(itemSize.y-0.2f);
		itemSize.y = 0.2f;
		
		// With no active buttons the row is skipped and the inactive slots keep their old
		// geometry.
		if (_buttons!=null && _bntCount>0)
		{
			// For example, a box 3 wide with 3 buttons gives cells 1 wide, placed at x 0, 1 and 2.
			itemSize.x = itemSize.x/_bntCount;
			float ratio = itemSize.x/itemSize.y;
			if (ratio>=1f)
			{
				scale.x = scale.x/ratio;
			}
			else 
			{
				scale.y = scale.y*ratio;
			}
			// Shrinks each button by 0.02 world units per axis to leave gaps: a cell 1 wide gets
			// scale.x 0.98, and the 0.2 row height gets scale.y 0.9.
			scale.x = 1f-(0.02f/itemSize.x);	
			scale.y = 1f-(0.02f/itemSize.y);	
			for (int n=0; n<_bntCount; n++)
			{
				offset.x = n*itemSize.x;
				
				_buttons[n].item.mesh.scale = scale;
				_buttons[n].item.size = itemSize;
				_buttons[n].item.transform.localPosition = offset;
			}
		}
		// Covers the main camera's whole visible area and centres it on screen, so clicks outside
		// the box land on the selection area.
		_itemSelectionArea.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0f);
		_itemSelectionArea.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
	}
}
