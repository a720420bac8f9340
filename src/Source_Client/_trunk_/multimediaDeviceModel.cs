/*
 * Bundles one device's navigation pad, keypad, title, icon and an extra model of any BaseModel
 * subtype, such as a list view. All five are set once in the constructor and exposed read-only.
 */
using UnityEngine;

public class MultimediaDeviceModel
{
	private NavigationPadModel _navigator = null;
	private KeyPadModel _keyPad = null;
	private IconModel _icon = null;
	
	private BaseModel _more = null;
	
	private string _title = string.Empty;
	
	public MultimediaDeviceModel(NavigationPadModel navigator, KeyPadModel keyPad, string title, IconModel icon,BaseModel more)
	{
		_navigator = navigator;
		
		_keyPad = keyPad;
	
		_title = title;
		
		_icon = icon;
		
		_more = more;
  }
	
	public NavigationPadModel Navigator {
		get { return _navigator; } 
	}
	
	public KeyPadModel KeyPad {
		get { return _keyPad; }
	}
	
	public string Title {
		get { return _title; }
	}
	
	public IconModel Icon {
		get { return _icon; }
	}
	
	public BaseModel More {
		get { return _more; }
	}
	
}
