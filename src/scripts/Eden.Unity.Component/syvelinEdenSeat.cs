/*
 * Shows a seat button that opens a modal, scrollable menu built from a JSON list held by the
 * dynamic parameter, then sends the chosen entry's id and name to two other parameters. The
 * dynamic parameter's data callback only stores the raw text, which is parsed on click. The parser
 * expects a root object whose "type" is "stringlist" and whose "data" is a flat array of
 * alternating ids and names. Each menu button maps to its entry in _stringlist until a selection
 * or lost focus destroys the menu and clears the map. refresh_gui always applies graphic state 0
 * plus the component's hide and interactive settings.
 */
using System;
using System.Collections.Generic;
using fastJSON;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;
using UnityEngine.UI;

public class syvelinEdenSeat : MonoBehaviour
{
	/// <summary>
	/// One menu entry, pairing an id with its display name.
	/// </summary>
	private class StringListData
	{
		public string id = string.Empty;
		public string name = string.Empty;
	}

	private syvelinIGui3dButtonController _background = null;
	private syvelinIGui3dButtonController _btn = null;
	private syvelinIGui3dMenuProController _menu = null;
	
	private syvelinEdenParameterController _edenDynamic = new syvelinEdenParameterController();
	public syvelinEdenParameterController edenDynamic
	{
		get{ return _edenDynamic; }
	}	
	
	private syvelinEdenParameterController _edenSeatID = new syvelinEdenParameterController();
	public syvelinEdenParameterController edenSeatID
	{
		get{ return _edenSeatID; }
	}
	
	private syvelinEdenParameterController _edenSeatName = new syvelinEdenParameterController();
	public syvelinEdenParameterController edenSeatName
	{
		get{ return _edenSeatName; }
	}
	
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{ return _componentGui; }
	}
	
	/// <summary>
	/// Last JSON text received. It is parsed only on click, so bad data surfaces there and is
	/// logged by the catch.
	/// </summary>
	private string _stringlist_data = string.Empty;
	private string _stringlist_id = string.Empty;
	private string _stringlist_name = string.Empty;
	
	/// <summary>
	/// Maps each menu button to its entry, so a selection can be resolved. It is refilled per menu
	/// and cleared when the menu closes.
	/// </summary>
	private Dictionary<syvelinIGui3dBaseController, StringListData> _stringlist = new Dictionary<syvelinIGui3dBaseController, StringListData>();
	
	private void Awake()
	{		
		useGUILayout = false;
		
		_edenDynamic.onDataCallback += syvelin_eden_OnDataDynamic;
		_edenSeatID.onDataCallback += syvelin_eden_OnDataSeatID;
		_edenSeatName.onDataCallback += syvelin_eden_OnDataSeatName;

		_btn = gameObject.GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) => 
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		
		_componentGui.onViewCallback += (prmID, value) =>
		{
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			
			refresh_gui();
		};
	}
	
	private void Start()
	{
		refresh_gui();
	}
	
	private void OnEnable()
	{
		refresh_gui();
	}
	
	private void syvelin_eden_OnDataDynamic(IFrame iFrame)
	{
		string newValue = iFrame.GetAsString();
		// Repaints only when the text changes.
		if (newValue != _stringlist_data)
		{
			_stringlist_data = newValue;
			refresh_gui();
		}
	}
	private void syvelin_eden_OnDataSeatID(IFrame iFrame)
	{
		string newValue = iFrame.GetAsString();
		
		newValue = string.Empty;
	}
	private void syvelin_eden_OnDataSeatName(IFrame iFrame)
	{
		string newValue = iFrame.GetAsString();
		
		newValue = string.Empty;
	}
	
	private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if ( _componentGui.readOnly ) return;
		
		try
		{
			List<object> stringlist_list = null;
			Dictionary<string, object> stringlist = fastJSON.JSON.Parse(_stringlist_data) as Dictionary<string, object>;
			// A root that is not an object, such as an array, gives null here, and the exception
			// is logged below, so the click opens nothing.
			if (stringlist == null) throw new syvelinException(EError.InvalidArgument, "Root node not found");
			if (stringlist.ContainsKey("type") == false) throw new syvelinException(EError.InvalidArgument, "Type node not found");
			if (stringlist.ContainsKey("data") == false) throw new syvelinException(EError.InvalidArgument, "Data node not found");
			string tt = stringlist["type"].ToString();
			switch (tt)
			{
			case "stringlist":
			{
				// If "data" is not a list, this stays null, so no menu opens and nothing is
				// thrown.
				stringlist_list = stringlist["data"] as List<object>;
				break;
			}
			default:
			{
				throw new syvelinException(EError.InvalidArgument, "Unknown type " + tt);
			}
			}
			
			if (stringlist_list != null)
			{
				_stringlist.Clear();
				
				_menu = Factory.CreateMenu(_btn.item.transform, true);
				_menu.titleBar.label = name;
				_menu.horizontal = false;
				_menu.scrollBar.item.isActive = true;
				_menu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
				
				// Reads pairs: ["3","Front","7","Back"] gives entries 3/Front and 7/Back.
				for (int i=0; i<stringlist_list.Count; i+=2)
				{
					StringListData obj = new StringListData();
					obj.id = stringlist_list[i].ToString();
					obj.name = stringlist_list[i+1].ToString();
					
					syvelinIGui3dButtonProController btn = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
					btn.item.name = obj.id + "|" + obj.name;
					btn.label = obj.name;
					btn.item.size = new Vector3(1,0.25f);
					_menu.AddItem(btn);
					
					_stringlist.Add(btn, obj);
				}
				
				_menu.CreateViewPort();
				
				Vector3 oV = _btn.item.transform.position;
				// Opens at the button's x and y with z 0. MoveInsideScreen below then keeps it on
				// screen.
				_menu.item.transform.position = new Vector3(oV.x,oV.y,0);
				_menu.item.size = new Vector3(1f,1);
				_menu.Update();
				
				_menu.onSelectionChangedCallback += (syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) =>
				{
					if (selected != null)
					{
						// The entry is read before syvelin_OnLostFocus clears the map, so the id
						// and name sent afterwards stay valid.
						StringListData obj = _stringlist[selected];
						_stringlist_id = obj.id;
						_stringlist_name = obj.name;
						
						syvelinGui3dSystem.HideModalRegion();
						syvelin_OnLostFocus();
						_edenSeatID.SendValue(_stringlist_id);
						_edenSeatName.SendValue(_stringlist_name);
					}
				};
				
				_menu.item.MoveInsideScreen();
				// Clicking outside calls syvelin_OnLostFocus, which destroys the menu.
				syvelinGui3dSystem.ShowModalRegionUnder(_menu.item, true, true, syvelin_OnLostFocus);
			}
		}
		catch (Exception exc)
		{
			syvelin.Console.WriteLine(exc);
		}
	}
	
	private void syvelin_OnLostFocus()
	{
		// Tears the menu down fully and nulls it, so the next click builds a fresh one.
		_stringlist.Clear();
		
		_menu.item.isActive = false;
		_menu.DestroyViewPort();
		Destroy(_menu.item.gameObject);
		_menu = null;
		
		refresh_gui();
	}
	
	private void refresh_gui()
	{
		// Always state 0, whatever data has been received.
		int croppingState = 0;
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(croppingState);
		syvelinGui3dMeshTextGraphicState gsText = _btn.text.GetGraphicState(croppingState);
		if (gs != null)
		{
			_btn.item.mesh.SetGraphicState(croppingState);
			
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				if (gs.isColored == true)
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}
		if (gsText != null)
		{
			_btn.text.SetGraphicState(croppingState);
		}

		switch (_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
		{
			_btn.text.transparency = 1;
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			// Hidden mode returns here, so the text is fully transparent and interactivity keeps
			// its last setting.
			return;
		}
		default:
		{
			_btn.text.transparency = _componentGui.isHide ? 1 : 0;
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			break;
		}
		}
		_btn.item.isInteractive = _componentGui.isInteractive;
		if (!_componentGui.isInteractive)
		{
			// Text and mesh both take the disabled colour, and Update then applies the text
			// change.
			_btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			_btn.text.Update();
		}
	}
}
