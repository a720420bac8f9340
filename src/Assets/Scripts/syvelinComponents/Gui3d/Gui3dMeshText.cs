/*
 * Wraps a Unity TextMesh on its own GameObject as a GUI text field, and Init must run first to
 * create the renderer and TextMesh. Property setters only store values; Update pushes them to the
 * TextMesh. It derives a font size from fontSize, screen height and resolution, and shows either
 * the placeholder or the text, masked for passwords or reshaped by ArabicFixer when the shared
 * isArabic flag is set. It then clips or wraps to the container when overflow is false, and places
 * the transform by anchor. Graphic states snapshot color and text under an integer id. The
 * measuring methods briefly swap the TextMesh text and read renderer bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
/// <summary>
/// Snapshot of just the color and text of a text mesh.
/// </summary>
public class syvelinGui3dMeshTextGraphicState
{
    public Color color = Color.clear;
    public string text = string.Empty;
}

public class syvelinGui3dMeshText : syvelinIGui3dMeshText
{
	/// <summary>
	/// Only used when overflow is false: Continue cuts the text with an ellipsis, AddNewLine wraps
	/// it.
	/// </summary>
	public enum EOverFlow
	{
		Continue,
		AddNewLine,
	}
	
	private GameObject _obj;
	private Transform _transform;
	private TextMesh _meshText;
	private MeshRenderer _meshRender;

    /// <summary>
    /// Created on the first SaveCurrentGraphicStateAs call; it stays null until then.
    /// </summary>
    private Dictionary<int, syvelinGui3dMeshTextGraphicState> _mapStates;

	private Vector3 _containerSize = Vector3.zero;
	private Vector3 _textOffset = Vector3.zero;
	
	private Color _textColor = Color.white;
	private Color _placeholderColor = Color.white;
	/// <summary>
	/// True leaves the text as is; false runs update_owerflow to fit it into the container.
	/// </summary>
	private bool _overflow = true;
	private Vector3 _overflowScale = Vector3.one;
	/// <summary>
	/// Static, so one flag governs every instance.
	/// </summary>
	private static bool _isArabic = false;
	private string _placeholderText = string.Empty;
	private string _text = string.Empty;
	private float _fontSize = 0.05f;
	private float _resolution = 0.5f;
	private EOverFlow _eOverflow;
	private bool _bEditable;
	private bool _bPassword;
	private static string _locale = "en-US";
	private FontStyle _fontStyle;
	private FontStyle _placeholderFontStyle = FontStyle.Italic;
	private syvelinGui3dMeshTextOnGraphicStateSavedCallback _onGraphicStateSaved;



	public static bool			 isArabic				{ get { return _isArabic; }						 set { _isArabic = value; } }
	public static string		 locale					{ get { return _locale; }						 set { syvelinGui3dMeshText._locale = value; } }
	public GameObject			 gameObject				{ get { return _obj; } }
	public Transform			 transform				{ get { return _transform; } }
	public Vector3				 containerSize			{ get { return _containerSize; }				 set { _containerSize = value; } }
	public Bounds				 textBounds				{ get { return _meshRender.bounds; } }

	public Vector3				 offset					{ get { return _textOffset; }					 set { _textOffset = value; } }
	public Color				 color					{ get { return _textColor; }					 set { _textColor = value; } }
	public Color				 colorPlaceholder		{ get { return _placeholderColor; }				 set { _placeholderColor = value; } }
	public bool					 overflow				{ get { return _overflow; }						 set { _overflow = value; } }
	public EOverFlow			 eOverflow				{ get { return _eOverflow; }					 set { this._eOverflow = value; } }
	public Vector3				 overflowScale			{ get { return _overflowScale; }				 set { _overflowScale = value; } }
	public bool					 editable				{ get { return _bEditable; }					 set { _bEditable = value; } }
	public bool					 password				{ get { return _bPassword; }					 set { _bPassword = value; } }
	
	public string				 textPlaceholder		{ get { return _placeholderText; }				 set { _placeholderText = value; } }
	public string				 text					{ get { return _text; }							 set { _text = value; } }
	public float				 fontSize				{ get { return _fontSize; }						 set { _fontSize = value; } }
	public float				 lineSpacing			{ get { return _meshText.lineSpacing; }			 set { _meshText.lineSpacing = value; } }
	public float				 fontResolution			{ get { return _resolution; }					 set { _resolution = value; } }
	public FontStyle			 fontStyle				{ get { return _fontStyle; }					 set { _fontStyle = value; } }
	public FontStyle			 fontStylePlaceholder	{ get { return _placeholderFontStyle; }			 set { _placeholderFontStyle = value; } }
	public TextAnchor			 anchor					{ get { return _meshText.anchor; }				 set { _meshText.anchor = value; } }

	/// <summary>
	/// Measures with the current font settings, so the result reflects the last Update. Renderer
	/// bounds are in world space, which includes the transform's scale.
	/// </summary>
	public Vector3				 MeasureText(string text)
	{
		string old = _meshText.text;
		_meshText.text = text;
		Vector3 size = _meshRender.bounds.size;
		_meshText.text = old;
		return size;
	}

	public float				 transparency			{ get { return _meshRender.material.GetFloat("_transparency"); }	 set { _meshRender.material.SetFloat("_transparency", value); } }

	/// <summary>
	/// A space's width is width("a a") minus twice width("a"). Example: "a" 0.2 and "a a" 0.5 give
	/// 0.1.
	/// </summary>
	public float MeasureSpace()
	{
		string old = _meshText.text;
		
		_meshText.text = "a";
		float a_w = _meshRender.bounds.size.x;
		
		_meshText.text = "a a";
		float space_w = _meshRender.bounds.size.x - a_w - a_w;
		
		_meshText.text = old;
		
		return space_w;
	}
	
	public void Update()
	{
		_update_text_mesh();
	}

    /// <summary>
    /// Overwrites any state already saved under the same id, then notifies the callback after the
    /// state is stored.
    /// </summary>
    public void SaveCurrentGraphicStateAs(int id)
    {
        if (_mapStates == null)
            _mapStates = new Dictionary<int, syvelinGui3dMeshTextGraphicState>();
        syvelinGui3dMeshTextGraphicState gs = new syvelinGui3dMeshTextGraphicState();
        gs.color = this.color;
        gs.text = this.text;
        _mapStates[id] = gs;

        if (_onGraphicStateSaved != null)
            _onGraphicStateSaved(this, id);
    }

    /// <summary>
    /// Unknown ids, or no saved states at all, leave the text untouched. Otherwise the text is
    /// redrawn at once.
    /// </summary>
    public void SetGraphicState(int id)
    {
        if (_mapStates != null && _mapStates.ContainsKey(id))
        {
            syvelinGui3dMeshTextGraphicState gs = _mapStates[id];
            this.color = gs.color;
            this.text = gs.text;
            Update();
        }
    }

    /// <summary>
    /// Returns null when nothing was saved under id.
    /// </summary>
    public syvelinGui3dMeshTextGraphicState GetGraphicState(int id)
    {
        syvelinGui3dMeshTextGraphicState result = null;
        if (_mapStates == null)
            return result;

        if( _mapStates.ContainsKey(id))
            result = _mapStates[id];
        return result;
    }

    public syvelinGui3dMeshTextOnGraphicStateSavedCallback onGraphicStateSaved
    {
        get { return _onGraphicStateSaved; }
        set { _onGraphicStateSaved = value; }
    }

	/// <summary>
	/// MiddleLeft is the default anchor, which Update turns into a vertical offset of half the
	/// container height.
	/// </summary>
	public void Init()
	{
		//----- create game object
		_obj = new GameObject("syvelinGui3dMeshText");
		_transform = _obj.transform;
	
		_meshRender = _obj.AddComponent<MeshRenderer>();
		_meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_meshRender.receiveShadows = false;
		_meshRender.enabled = true;
		_meshRender.material = syvelin.Unity.Gui.System.skin.fontMaterial;

		_meshText = _obj.AddComponent<TextMesh>();
		_meshText.font = syvelin.Unity.Gui.System.skin.font;
		_meshText.richText = true;
		_meshText.alignment = TextAlignment.Left;
		_meshText.anchor = TextAnchor.MiddleLeft;
	}

	/// <summary>
	/// Destroys only the material; the GameObject and TextMesh stay.
	/// </summary>
	public void Term()
	{
		UnityEngine.Object.Destroy(_meshRender.material);
		
		_meshRender.material = null;
	}

	private void _update_text_mesh()
	{
		// The product iSize * iSize2 equals fontSize * 10, so resolution changes glyph detail
		// rather than the visible size. Example: fontSize 0.05, height 1080 and resolution 0.5
		// give iSize 27 and characterSize 0.5 / 27 ≈ 0.0185. iSize2 is computed before the 300
		// cap, so the product holds only while iSize stays at or below 300.
		int iSize = (int)(_fontSize * syvelinSystem.height * _resolution);
		float iSize2 = (_fontSize * 10.0f) / iSize;
		
		if(iSize > 300)
			iSize = 300;
		
		if(iSize < 0)
			iSize = 0;
		
		if(iSize2 < 0.01f)
			iSize2 = 0.01f;
		
		// Assigns the font values only when they differ from what the TextMesh already has.
		if(iSize != _meshText.fontSize || iSize2 != _meshText.characterSize)
		{
			_meshText.fontSize = iSize;
			_meshText.characterSize = iSize2;
		}

		// Empty or null text shows the placeholder with its own color and font style.
		if(string.IsNullOrEmpty(_text))
		{
			_meshText.color = _placeholderColor;
			_meshText.fontStyle = _placeholderFontStyle;
			_meshText.text = _placeholderText;

			if(isArabic == true)
			{
				_meshText.text = ArabicSupport.ArabicFixer.Fix(_placeholderText);
			}
			
			if(_overflow == false)
				update_owerflow(_meshText.text);
		}
		else
		{
			_meshText.color = _textColor;
			_meshText.fontStyle = _fontStyle;
			
			if(_bPassword)
			{
				// Masks every character with the skin's password char, keeping the length; Arabic
				// reshaping is not applied here.
				_meshText.text = new string(syvelin.Unity.Gui.System.skin.fontPasswordChar, _text.Length);
				
				if(_overflow == false)
					update_owerflow(_meshText.text);
			}
			else
			{
				_meshText.text = _text;
				
				if(isArabic == true)
				{
					_meshText.text = ArabicSupport.ArabicFixer.Fix(_text);
				}
				
				if(_overflow == false)
					update_owerflow(_meshText.text);
			}
		}
		
		// The container's top-left is the local origin and y grows downward as negative values.
		// Example: MiddleCenter in a (4, 2) container gives (2, -1), before offset x and y are
		// added. The existing z is kept, and offset.z goes to offsetZ instead.
		Vector3 pos = _transform.localPosition;
		switch(_meshText.anchor)
		{
		case TextAnchor.UpperLeft:
			{
				pos.x = 0;
				pos.y = 0;
			}
			break;
			
		case TextAnchor.UpperCenter:
			{
				pos.x = _containerSize.x * 0.5f;
				pos.y = 0.0f;
			}
			break;
			
		case TextAnchor.UpperRight:
			{
				pos.x = _containerSize.x;
				pos.y = 0;
			}
			break;
			
		case TextAnchor.MiddleLeft:
			{
				pos.x = 0;
				pos.y = _containerSize.y * -0.5f;
			}
			break;
			
		case TextAnchor.MiddleCenter:
			{
				pos.x = _containerSize.x * 0.5f;
				pos.y = _containerSize.y * -0.5f;
			}
			break;
			
		case TextAnchor.MiddleRight:
			{
				pos.x = _containerSize.x;
				pos.y = _containerSize.y * -0.5f;
			}
			break;
			
		case TextAnchor.LowerLeft:
			{
				pos.x = 0;
				pos.y = -_containerSize.y;
			}
			break;
			
		case TextAnchor.LowerCenter:
			{
				pos.x = _containerSize.x * 0.5f;
				pos.y = -_containerSize.y;
			}
			break;
			
		case TextAnchor.LowerRight:
			{
				pos.x = _containerSize.x;
				pos.y = -_containerSize.y;
			}
			break;
		}
		pos += new Vector3(_textOffset.x, _textOffset.y, 0.0f);
		_transform.localPosition = pos;
		_meshText.offsetZ = _textOffset.z;
	}
	
	private void update_owerflow(string strText)
	{
		// The space available is the container size minus the offset, scaled by overflowScale.
		// Example: width 4, offset 1 and scale 0.9 give 2.7. Zero or negative space clears the
		// text.
		float x = (_containerSize.x - _textOffset.x) * _overflowScale.x;
		float y = (_containerSize.y - _textOffset.y) * _overflowScale.y;
		
		if(x <= 0)
		{
			_meshText.text = string.Empty;
			return;
		}
		
		if(y <= 0)
		{
			_meshText.text = string.Empty;
			return;
		}
		
		switch(_eOverflow)
		{
		// Runs only if the full text is wider than x. It rebuilds the text one character at a time
		// while the bounds stay narrower than x, relying on the bounds updating as soon as text is
		// set. It then swaps the last three appended characters for "...". Example: if 10
		// characters were appended, 7 remain plus "...". Fewer than 3 gives ".".
		case EOverFlow.Continue:
			{
				if(_meshRender.bounds.size.x > x)
				{
					_meshText.text = string.Empty;
					
					int i = 0;
					for(i=0; i<strText.Length; i++)
					{
						if(_meshRender.bounds.size.x < x)
						{
							_meshText.text += strText[i];
						}
						else
						{
							break;
						}
					}
					
					if(i >= 3)
						_meshText.text = _meshText.text.Substring(0, i - 3) + "...";
					else
						_meshText.text = ".";
				}
			}
			break;
			
		// Runs only if the full text is wider than x. When a line reaches the width, it is closed
		// without its last character plus a newline, and the next line starts with that character
		// and the current one. The remainder is appended at the end.
		case EOverFlow.AddNewLine:
			{
				if(_meshRender.bounds.size.x > x)
				{
					_meshText.text = string.Empty;
					
					string strNewText = string.Empty;
					
					for(int i=0; i<strText.Length; i++)
					{
						if(_meshRender.bounds.size.x < x)
						{
							_meshText.text += strText[i];
						}
						else
						{
							strNewText += _meshText.text.Substring(0, _meshText.text.Length - 1) + '\n';
							_meshText.text = strText[i-1] + string.Empty + strText[i];
						}
					}
					
					strNewText += _meshText.text;
					
					_meshText.text = strNewText;
				}
			}
			break;
		}
	}
}
