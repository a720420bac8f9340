/*
 * Groups the icons of a navigation pad: four directions, a confirm key, four function keys and a
 * pad icon. Every slot starts null and is filled only by Init. The properties are read-only, so
 * changing one slot means calling Init again with all ten icons.
 */
using UnityEngine;

public class NavigationPadModel
{
	private IconModel _up = null;
	private IconModel _down = null;
	private IconModel _left = null;
	private IconModel _right = null;
	
	private IconModel _Ok = null;
	
	private IconModel _F1 = null;
	private IconModel _F2 = null;
	private IconModel _F3 = null;
	private IconModel _F4 = null;
	
	private IconModel _icon = null;
	
	public NavigationPadModel()
	{
		
	}
	
	public IconModel Icon {
		get { return _icon; }
	}
	public IconModel Up {
		get { return _up; }
	}
	
	public IconModel Down {
		get { return _down; }
	}
	
	public IconModel Left {
		get { return _left; }
	}
	
	public IconModel Right {
		get { return _right; }
	}
	
	public IconModel Ok {
		get { return _Ok; }
	}
	
	public IconModel F1 {
		get { return _F1; }
	}
	
	public IconModel F2 {
		get { return _F2; }
	}
	
	public IconModel F3 {
		get { return _F3; }
	}
	
	public IconModel F4 {
		get { return _F4; }
	}
	
	/// <summary>
	/// Each argument is stored as given with no null check, so a slot passed as null stays null and
	/// its property returns null.
	/// </summary>
	public void Init( IconModel up,
					  IconModel down,
					  IconModel left,
					  IconModel right,
					  IconModel ok,
					  IconModel F1,
					  IconModel F2,
	                  IconModel F3,
	                  IconModel F4,
					  IconModel icon
	                )
	{
	   _up = up;
	   _down = down;
	   _left = left;
	   _right = right;
	   _Ok = ok;
	
	   _F1 = F1;
	   _F2 = F2;
	   _F3 = F3;
	   _F4 = F4;
	
	   _icon = icon;
	}
}
