/*
 * Defines an empty common base type and a list model. The list model pairs a header icon with an
 * ordered list of icon entries, and AddComponent creates each entry from raw display values.
 */
using UnityEngine;
using System.Collections.Generic;


public class BaseModel
{
	
	public BaseModel()
	{
		
	}
}

public class ListViewModel : BaseModel
{
	
	private IconModel _icon = null;
	
	private List<IconModel> _components = new List <IconModel>(0);
	
	public ListViewModel(IconModel icon)
	{
		_icon = icon;
	}
	
	public IconModel Icon {
		get { return _icon; }
	}
	public List<IconModel>Components {
		get { return _components; }
		set { _components = value; }
	}
	
	/// <summary>
	/// Builds a fresh IconModel through Init and appends it, so entries keep the order in which
	/// they were added. repeattime is not forwarded, so it stays at -1.
	/// </summary>
	public void AddComponent(
			  Texture2D icon,
			  Vector3 iconSize,
			  Vector3 iconOffset,
			  Color32 iconColor,
			  Texture2D iconSelected,
			  Vector3 iconSelectedSize,
	          Vector3 iconSelectedOffset,
			  Color32 iconSelectedColor,
			  string text,
	          bool isSwitch = false,
			  bool switchValue = false)
	{
		IconModel component = new IconModel();
		component.Init(icon,
				 iconSize,
				 iconOffset,
				 iconColor,
				 iconSelected,
				 iconSelectedSize,
				 iconSelectedOffset,
				 iconSelectedColor,
				 text,
		         isSwitch,
				 switchValue);
		
		_components.Add(component);
	}
	
}
