/*
 * Holds the display data for one icon: a normal and a selected texture, each with its own size,
 * offset and tint, plus a caption, a switch flag with its current on/off value, and a repeat time.
 * Init sets every field in one call. The properties let callers read or change any field
 * afterwards. The list, keypad and navigation pad models are built from these icons.
 */
using UnityEngine;

public class IconModel
{
	private Texture2D _icon = null;
	private Texture2D _iconSelected = null;
	
	private bool	_isSwitch = false;
	private bool	_switchValue = false;
	
	private Vector3 _iconTextureSize = Vector3.zero;
	private Vector3 _iconTextureOffset = Vector3.zero;
	/// <summary>
	/// Both tints start fully transparent, with all four channels at zero, until Init or a setter
	/// supplies a color.
	/// </summary>
	private Color32 _iconTextureColor = new Color32(0,0,0,0);
	
	private Vector3 _iconSelectedTextureSize = Vector3.zero;
	private Vector3 _iconSelectedTextureOffset = Vector3.zero;
	private Color32 _iconSelectedTextureColor = new Color32(0,0,0,0);
	
	/// <summary>
	/// Defaults to -1, and icons created through AddComponent or AddKey keep that value because
	/// those methods never pass a repeat time on to Init.
	/// </summary>
	private float _repeattime = -1f;
	
	private string _text = string.Empty;
	
	
	public IconModel()
	{
  }
	
	public Texture2D Icon {
		get { return _icon;}
		set { _icon = value;}
	}
	public Vector3 IconTextureSize {
		get { return _iconTextureSize;}
		set { _iconTextureSize= value;} 
	}
	public Vector3 IconTextureOffset {
		get { return _iconTextureOffset;}
		set { _iconTextureOffset= value;} 
	}
	public Color32 IconTextureColor {
		get { return _iconTextureColor;}
		set { _iconTextureColor= value;} 
	}
	
	public Texture2D IconSelected {
		get { return _iconSelected;}
		set { _iconSelected = value;}
	}
	public Vector3 IconSelectedTextureSize {
		get { return _iconSelectedTextureSize;}
		set { _iconSelectedTextureSize= value;} 
	}
	public Vector3 IconSelectedTextureOffset {
		get { return _iconSelectedTextureOffset;}
		set { _iconSelectedTextureOffset= value;} 
	}
	public Color32 IconSelectedTextureColor {
		get { return _iconSelectedTextureColor;}
		set { _iconSelectedTextureColor= value;} 
	}
	public float repeattime {
		get { return _repeattime; }
		set { _repeattime = value; }
	}
	public string text {
		get { return _text; }
		set { _text = value; }
	}
	public bool isSwitch {
		get { return _isSwitch; }
		set { _isSwitch = value; }
	}
	public bool switchValue {
		get { return _switchValue; }
		set { _switchValue = value; }
	}
	
	/// <summary>
	/// Every field is overwritten, including ones set earlier through the properties. Leaving out
	/// the last three arguments gives an icon that is not a switch, is switched off, and has a
	/// repeat time of -1.
	/// </summary>
	public void Init(Texture2D icon,
			  Vector3 iconSize,
			  Vector3 iconOffset,
			  Color32 iconColor,
			  Texture2D iconSelected,
			  Vector3 iconSelectedSize,
	          Vector3 iconSelectedOffset,
			  Color32 iconSelectedColor,
			  string text,
			  bool isSwitch = false,
			  bool switchValue = false,
			  float repeattime = -1f)
	{
		_icon = icon;
		_iconTextureSize = iconSize;
		_iconTextureOffset = iconOffset;
		_iconTextureColor = iconColor;
		
		_text = text;
		
		_iconSelected = iconSelected;
		_iconSelectedTextureSize = iconSelectedSize;
		_iconSelectedTextureOffset = iconSelectedOffset;
		_iconSelectedTextureColor = iconSelectedColor;
		
		_isSwitch = isSwitch; 
		_switchValue = switchValue;
		
		_repeattime = repeattime; 
	}
}
