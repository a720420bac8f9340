/*
 * Holds the look of a 3D GUI skin: colors, textures, icon atlases, a font and materials, all
 * exposed as read-only properties. Init takes a skin value. When that value differs from the
 * current one, the old resources are released and a new set is loaded from Unity Resources paths.
 * Loading first fills a common set used by every skin, then a switch on the chosen skin overwrites
 * the skin-specific colors and textures. Term releases everything and returns to Unknown, so the
 * next Init with a real skin loads again. Init, Term and each load or release step catch their own
 * exceptions and write them to the console instead of throwing.
 */
using System;

using UnityEngine;

public class syvelinGui3dSkinPro : syvelinIGui3dSkinPro
{
    /// <summary>
    /// Starts as Unknown, so the first Init with any other value passes the change check and loads
    /// resources; Term puts it back to this value.
    /// </summary>
    private syvelinEGui3dSkinPro _eSkin = syvelinEGui3dSkinPro.Unknown;
    
	private Material _rgbaUvMaterial = null;

    /// <summary>
    /// These starting colors equal the ones the Eve case of load_resources assigns, so properties
    /// read before Init already hold them.
    /// </summary>
    private Color _alertColor = Color.red;
    /// <summary>
    /// Color32 channels are bytes scaled by 1/255, so (255, 102, 0, 255) becomes the float color
    /// (1, 0.4, 0, 1).
    /// </summary>
    private Color _warningColor = new Color32(255, 102, 000, 255);
	/// <summary>
	/// Alpha 200 of 255 gives about 0.78, so this color is partly transparent; the Eve case resets
	/// this same value and the Quadera case replaces it.
	/// </summary>
	private Color _selectionColor = new Color32(43, 179, 255, 200);
	
	private Texture2D _borderTexture = null;
    private Texture2D _backgroundSceneTexture = null;
    private Color _backgroundSceneColor = Color.white;
    private Texture2D _backgroundTexture = null;
    private Color _backgroundColor = new Color32(20, 20, 20, 255);
    private Color _backgroundSelectedColor = Color.white;
    private Color _backgroundDisabledColor = Color.gray;
	
    private Color _textColor = Color.white;
    private Color _textSelectedColor = Color.black;
    private Color _textDisabledColor = new Color32(100, 100, 100, 255);

    private Font _font = null;
    /// <summary>
    /// Used both as the asset name under syvelin/fonts for the Font and as the name of the Material
    /// whose main texture is copied into the text material.
    /// </summary>
    private String _fontName = "Helvetica";
    private Material _fontMaterial = null;
    private char _fontPasswordChar = '●';
    private FontStyle _fontStyle = FontStyle.Normal;

    private Texture2D _itemBackgroundTexture = null;
    private Color _itemBackgroundColor = new Color(0, 0, 0, 0.8f);
    private Color _lineColor = new Color32(40, 40, 40, 255);
	
	/// <summary>
	/// Names passed to BuildAtlas with the general icon textures; unload_resources sets it to null,
	/// so it is null before Init and after Term.
	/// </summary>
	private string[] _iconsNames = null;
	private syvelinGui3dAtlas _icons = null;
	private syvelinGui3dAtlas _iconsSelected = null;
	
	private Texture2D _loaderTexture = null;
	private Texture2D _colorMapTexture = null;
	private Texture2D _listCursorTexture = null;
	private Texture2D _shadowCircleTexture = null;
	private float _showFadeTime = 0.25f;
	private float _titelBarHeight = 0.15f;
	
	//
	// eveskin
	//
	
	private Texture2D _eveBackgroundTexture = null;
    /// <summary>
    /// Exposed through the eveSelectionColor property; no step of load_resources changes it.
    /// </summary>
    private Color _eveSelectedColor = new Color32(78, 201, 255, 255);
    
	private string[] _eveIconsNames = null;
	private syvelinGui3dAtlas _eveIcons = null;
	private syvelinGui3dAtlas _eveIconsSelected = null;

	/// <summary>
	/// These textures are assigned only in the Eve case of load_resources; the Quadera case leaves
	/// them as they were.
	/// </summary>
	private Texture2D _eveBarBackground = null;
	private Texture2D _eveHomeBackground = null;
	private Texture2D _eveSettingBackground = null;
	
	private Texture2D _eveCopyTexture = null;
	private Texture2D _evePasteTexture = null;
	private Texture2D _eveLightTexture = null;
	private Texture2D _evePresetTexture = null;
	private Texture2D _evePresetShadeTexture = null;
	private Texture2D _eveChronothermostatTexture = null;
	private Texture2D _eveEditTexture = null;
	private Texture2D _eveAxisTexture = null;
	private Texture2D _eveRemoteTexture = null;
	private Texture2D _eveSeekerTexture = null;
	private Texture2D _eveSeekerOnTexture = null;
	private Texture2D _eveBackgroundgButtonLogin = null;
	private Texture2D _eveCircleEmptyBackground = null;
	private Texture2D _eveAxisXTexture = null;
	private Texture2D _eveAxisYTexture = null;
	private Texture2D _eveNavigatorTexture = null;
	private Texture2D _eveErrorTexture = null;
	
	private Color _eveLineColor = new Color(0.3f, 0.3f, 0.3f, 1);
	private Color _eveBackgroundColorA = new Color32(48, 48, 48, 255);
	private Color _eveBackgroundColorB = new Color32(32, 32, 32, 255);
	private Color _eveFeedbackColor = new Color32(232, 197, 97, 255);
	private Color _eveListBackgroundColor = new Color32(32, 32, 32, 200);
	
	public syvelinEGui3dSkinPro eSkin { get { return(_eSkin); } }
	
	public Material rgbaUvMaterial { get { return(_rgbaUvMaterial); } }
	
	public Material fontMaterial { get { return(_fontMaterial); } }
	
	public Color alertColor { get { return(_alertColor); } }
	public Color warningColor { get { return(_warningColor); } }
	public Color selectionColor { get { return(_selectionColor); } }
	
	public Texture2D borderTexture { get { return(_borderTexture); } }
	public Texture2D backgroundSceneTexture { get { return(_backgroundSceneTexture); } }
		public Color backgroundSceneColor { get { return(_backgroundSceneColor); } }
	public Texture2D backgroundTexture { get { return(_backgroundTexture); } }
    public Color backgroundColor { get { return(_backgroundColor); } }
    public Color backgroundSelectedColor { get { return(_backgroundSelectedColor); } }
    public Color backgroundDisabledColor { get { return(_backgroundDisabledColor); } }
    
    public Color textColor { get { return(_textColor); } }
    public Color textSelectedColor { get { return(_textSelectedColor); } }
    public Color textDisabledColor { get { return(_textDisabledColor); } }

    public Font font { get { return(_font); } }
    public FontStyle fontStyle { get { return(_fontStyle); } }
    public char fontPasswordChar { get { return(_fontPasswordChar); } }

    public Texture2D itemBackgroundTexture { get { return(_itemBackgroundTexture); } }
    public Color itemBackgroundColor { get { return(_itemBackgroundColor); } }
    public Color lineColor { get { return(_lineColor); } }

    public string[] iconsNames { get { return(_iconsNames); } }
    public syvelinGui3dAtlas icons { get { return(_icons); } }
    public syvelinGui3dAtlas iconsSelected { get { return(_iconsSelected); } }
    
    public Texture2D loaderTexture { get { return(_loaderTexture); } }
    public Texture2D colorMapTexture { get { return(_colorMapTexture); } }
    public Texture2D listCursorTexture { get { return(_listCursorTexture); } }
    public Texture2D shadowCircleTexture { get { return(_shadowCircleTexture); } }

    public float showFadeTime { get { return(_showFadeTime); } }
	public float titelBarHeight { get { return(_titelBarHeight); } }
    
    //
    // eveskin
    //
    
    public Texture2D eveBackgroundTexture { get { return(_eveBackgroundTexture); } }
    public Texture2D eveBarBackground { get { return(_eveBarBackground); } }
    public Texture2D eveHomeBackground { get { return(_eveHomeBackground); } }
    public Texture2D eveSettingBackground { get { return(_eveSettingBackground); } }
    public Texture2D eveEditTexture { get { return(_eveEditTexture); } }
    public Texture2D eveCopyTexture { get { return(_eveCopyTexture); } }
    public Texture2D evePasteTexture { get { return(_evePasteTexture); } }
    public Texture2D eveLightTexture { get { return(_eveLightTexture); } }
    public Texture2D evePresetTexture { get { return(_evePresetTexture); } }
	public Texture2D evePresetShadeTexture { get { return(_evePresetShadeTexture); } }
	public Texture2D eveChronothermostatTexture { get { return(_eveChronothermostatTexture); } }
	public Texture2D eveAxisTexture { get { return(_eveAxisTexture); } }
	public Texture2D eveRemoteTexture { get { return(_eveRemoteTexture); } }
	public Texture2D eveSeekerTexture { get { return(_eveSeekerTexture); } }
	public Texture2D eveSeekerOnTexture { get { return(_eveSeekerOnTexture); } }
	public Texture2D eveBackgroundgButtonLogin { get { return(_eveBackgroundgButtonLogin); } }
	public Texture2D eveCircleEmptyBackground { get { return(_eveCircleEmptyBackground); } }
	public Texture2D eveAxisXTexture { get { return(_eveAxisXTexture); } }
	public Texture2D eveAxisYTexture { get { return(_eveAxisYTexture); } }
	public Texture2D eveNavigatorTexture { get { return(_eveNavigatorTexture); } }
	public Texture2D eveErrorTexture { get { return(_eveErrorTexture); } }
	
	/// <summary>
	/// Reads _eveSelectedColor; the property and field names differ.
	/// </summary>
	public Color eveSelectionColor { get { return(_eveSelectedColor); } }
    public Color eveBackgroundColorA { get { return(_eveBackgroundColorA); } }
    public Color eveBackgroundColorB { get { return(_eveBackgroundColorB); } }
    public Color eveLineColor { get { return(_eveLineColor); } }
    public Color eveFeedbackColor { get { return(_eveFeedbackColor); } }
    public Color eveListBackgroundColor { get { return(_eveListBackgroundColor); } }

    public string[] eveIconsNames { get { return(_eveIconsNames); } }
    public syvelinGui3dAtlas eveIcons { get { return(_eveIcons); } }
    public syvelinGui3dAtlas eveIconsSelected { get { return(_eveIconsSelected); } }

    //
    // syvelinGui3dSkin
    //
    
	public void Init(syvelinEGui3dSkinPro eSkin)
	{
		// Asking for the skin that is already current does nothing, so repeated Init calls with
		// the same value keep the loaded resources instead of reloading them.
		try
		{
			if (_eSkin != eSkin)
			{
				// Unload runs before _eSkin changes and load after it, because the switch in
				// load_resources reads _eSkin; that assignment is what picks the new skin's
				// branch. Init(Unknown) while a skin is loaded unloads, then loads only the common
				// resources, since no case matches.
				unload_resources();
				_eSkin = eSkin;
			    // load_resources catches its own exceptions, so a partial load still returns
			    // normally here with _eSkin already set to the new value; a later Init with that
			    // same value will not retry.
			    load_resources();
			}
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
	}
	
	/// <summary>
	/// Releases everything unload_resources clears and resets to Unknown, so a following Init with
	/// Eve or Quadera reloads, while Init(Unknown) right after Term does nothing.
	/// </summary>
	public void Term()
	{
		try
		{
			unload_resources();
			_eSkin = syvelinEGui3dSkinPro.Unknown;
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Fills the fields for the current _eSkin in one pass: general icon atlases, materials, font,
	/// color map, cursor, shadow and eve icons first, then the switch block. An exception stops the
	/// pass where it occurs and is logged, leaving later fields as they were, which is null for
	/// those unload_resources clears.
	/// </summary>
	private void load_resources()
	{
		try
		{
                //
                // first enable these variable for every skin
                //
                // if skin change the load overwrite the variable
                //
			    
				// loader
				_iconsNames = new string[] {
				    "logo",
				    "add",
                    "remove",
                    "delete",
                    "starred",
                    "setting",
                    "duplicate",
                    "menu",
                    "back_to",
                    "arrow_left",
                    "arrow_right",
                    "arrow_up",
                    "arrow_down",
                    "edit",
                    "save",
                    "saved",
                    "rotate_left",
                    "rotate_right",
                    "more",
                    "search",
                    "about",
                    "help"
				};
				
                // Twenty-two names for the general icons; the normal and selected atlases get the
                // same names array and 128 by 128 size. Resources.Load returns null when no asset
                // exists at the path, and that null is what BuildAtlas receives.
                _icons = syvelinResourcesBuilder.BuildAtlas(
                    Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/general_icons"),
                    new Vector2(128, 128),
                    _iconsNames);

                _iconsSelected = syvelinResourcesBuilder.BuildAtlas(
                    Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/general_icons_selected"),
                    new Vector2(128, 128),
                    _iconsNames);
				
				// get common resources
                _rgbaUvMaterial = Resources.Load<Material>("syvelin/materials/syvelin_cg_rgba_uv");
				
				// font
				_font = Resources.Load<Font>("syvelin/fonts/" + _fontName);
				
                // The text material takes its glyph texture from the font's own material, found
                // under the same name as the font, and gets it in its _Texture0 slot. If either
                // load returns null the assignment below throws, and the catch skips everything
                // after it, including the color map, the eve icons and the whole skin switch.
                _fontMaterial = Resources.Load<Material>("syvelin/materials/syvelin_cg_text");
				Material fontMaterial = Resources.Load<Material>("syvelin/fonts/" + _fontName);
                _fontMaterial.SetTexture("_Texture0", fontMaterial.mainTexture);
				
                //
                // is the mandatory texture for 3d mouse rendering
                // 
				
                _colorMapTexture = Resources.Load<Texture2D>("syvelin/textures/rgb");

				// Loaded for every skin, so no skin case has to set the cursor or shadow textures.
				_listCursorTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/cursor_01");
				_shadowCircleTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/circle_shadow");
				
				_eveBackgroundTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/eve_item_background");
				// Ten names for the list icon atlases, built like the general icons with a 128 by
				// 128 size and one shared names array for both states.
				_eveIconsNames = new string[] {
				    "plus",
                    "less",
                    "hand",
                    "circle",
                    "arrow",
                    "sphere",
                    "perimeter",
                    "square",
                    "lock",
                    "star"
				};
				
                _eveIcons = syvelinResourcesBuilder.BuildAtlas(
                    Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/eve_list_icon"),
                    new Vector2(128, 128),
                    _eveIconsNames);

                _eveIconsSelected = syvelinResourcesBuilder.BuildAtlas(
                    Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/eve_list_icon_selected"),
                    new Vector2(128, 128),
                    _eveIconsNames);

                #region varibles of the skins

                // Only Eve and Quadera have cases; any other value, Unknown included, matches
                // nothing, so the skin-specific textures stay null after an unload and the colors
                // keep their previous values.
                switch(_eSkin)
				{
				    // Reassigns the same colors as the field initializers, which restores them
				    // after the Quadera case has replaced _selectionColor.
				    case syvelinEGui3dSkinPro.Eve:
				        _alertColor = Color.red;
				        _warningColor = new Color32(255, 102, 000, 255);
				        _selectionColor = new Color32(43, 179, 255, 200);
				
                        _borderTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/border");
                        _backgroundSceneTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/backgrounds/bg_01");
                        _backgroundSceneColor = Color.white;

                        _fontStyle = FontStyle.Normal;

                        _backgroundTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/circle_background");
                        _backgroundColor = new Color32(20, 20, 20, 255);

                        _itemBackgroundTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/item_background");
                        _itemBackgroundColor = new Color(0, 0, 0, 0.8f);
				        
                        _loaderTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/loader");

                        // 
                        // JALROVEX
                        //
                        
                        _eveBarBackground = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/bar_background");
                        _eveHomeBackground = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/home");
                        _eveSettingBackground = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/setting");
                        _eveCopyTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/copy");
                        _evePasteTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/paste");
                        _eveLightTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/light");
                        _evePresetTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/preset_background");
                        _evePresetShadeTexture = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/preset_shade");
                        _eveChronothermostatTexture = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/chronothermostat");
                        _eveEditTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/edit");
                        _eveAxisTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/axis");
                        _eveRemoteTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/remoteIcon");
                        _eveSeekerTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/seeker");
                        _eveSeekerOnTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/seekerOn");
                        _eveBackgroundgButtonLogin = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/backgrounds/bg_button_login");
                        _eveCircleEmptyBackground = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/circle_empty_background");
                        _eveAxisXTexture = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/axisX");
                        _eveAxisYTexture = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/axisY");
                        _eveNavigatorTexture = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/eveNavigator");
                        _eveErrorTexture = Resources.Load<Texture2D>(
                            "syvelin/textures/app/jalrovex/gui_items/eveError");
                        
				    break;
                    // Uses the same border, circle background, item background and loader textures
                    // as the Eve case and swaps only the scene background and the selection color,
                    // here (1, 0.6, 0) at 60 percent alpha.
                    case syvelinEGui3dSkinPro.Quadera:
                        _alertColor = Color.red;
                        _warningColor = new Color32(255, 102, 000, 255);
                        _selectionColor = new Color(1, 0.6f, 0, 0.6f);
                        
                        _borderTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/border");
                        _backgroundSceneTexture = Resources.Load<Texture2D>("syvelin/textures/app/quadera/backgrounds/bg_01");
                        _backgroundSceneColor = Color.white;

                        _fontStyle = FontStyle.Normal;

                        _backgroundTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/circle_background");
                        _backgroundColor = new Color32(20, 20, 20, 255);
                        
                        _itemBackgroundTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/item_background");
                        _itemBackgroundColor = new Color(0, 0, 0, 0.8f);
                        
                        _loaderTexture = Resources.Load<Texture2D>("syvelin/textures/app/jalrovex/gui_items/loader");
                    break;
				}

                #endregion
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
	}

	/// <summary>
	/// Releases loaded objects field by field; each block checks for null before destroying and
	/// then clears the field, so a second call, or a call before any load, skips those blocks.
	/// </summary>
	private void unload_resources()
	{
		try
		{
			if (_iconsSelected != null)
			{
			    // Only the atlas's texture is destroyed; the atlas object itself is just
			    // dereferenced.
			    destroy_resource(_iconsSelected.texture);
			    _iconsSelected = null;
			}
	
			if (_icons != null)
			{
			    destroy_resource(_icons.texture);
			    _icons = null;
			}
	
			if (_loaderTexture != null)
			{
			    destroy_resource(_loaderTexture);
			    _loaderTexture = null;
			}
	
			if (_itemBackgroundTexture != null)
			{
			    destroy_resource(_itemBackgroundTexture);
			    _itemBackgroundTexture = null;
			}
	
			if (_borderTexture != null)
			{
			    destroy_resource(_borderTexture);
			    _borderTexture = null;
			}

			if (_backgroundTexture != null)
			{
			    destroy_resource(_backgroundTexture);
			    _backgroundTexture = null;
			}

			if (_backgroundSceneTexture != null)
			{
			    destroy_resource(_backgroundSceneTexture);
			    _backgroundSceneTexture = null;
			}

            if (_listCursorTexture != null)
            {
                destroy_resource(_listCursorTexture);
                _listCursorTexture = null;
            }

			if (_shadowCircleTexture != null)
			{
			    destroy_resource(_shadowCircleTexture);
			    _shadowCircleTexture = null;
			}

            if(_colorMapTexture != null)
            {
                destroy_resource(_colorMapTexture);
                _colorMapTexture = null;
            }

            if (_fontMaterial != null)
            {
                destroy_resource(_fontMaterial);
                _fontMaterial = null;
            }

            if (_font != null)
            {
                destroy_resource(_font);
                _font = null;
            }

            if (_rgbaUvMaterial != null)
            {
                destroy_resource(_rgbaUvMaterial);
                _rgbaUvMaterial = null;
            }
            
            // 
            // EVESKIN
            //
            
            if (_eveBackgroundTexture != null)
			{
			    destroy_resource(_eveBackgroundTexture);
			    _eveBackgroundTexture = null;
			}

			if (_eveIconsSelected != null)
			{
			    destroy_resource(_eveIconsSelected.texture);
			    _eveIconsSelected = null;
			}

			if (_eveIcons != null)
			{
			    destroy_resource(_eveIcons.texture);
			    _eveIcons = null;
			}
			
			// The name arrays hold no Unity objects, so dropping the references is enough.
			_eveIconsNames = null;
			_iconsNames = null;

            // Forces a managed garbage collection once the references above are dropped, so the
            // cleared atlases and arrays can be reclaimed now rather than at the next automatic
            // collection.
            GC.Collect();
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
	}

    /// <summary>
    /// Each overload wraps Destroy in its own try, so one failure is logged and the remaining
    /// blocks of unload_resources still run. Unity delays the actual destruction until after the
    /// current update loop.
    /// </summary>
    private void destroy_resource(Texture2D item)
	{
		try
		{
			UnityEngine.GameObject.Destroy(item);
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
    }

    /// <summary>
    /// Material variant of the same wrapper, called for the text and rgba uv materials.
    /// </summary>
    private void destroy_resource(Material item)
	{
		try
		{
			UnityEngine.GameObject.Destroy(item);
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
    }

    /// <summary>
    /// Font variant of the same wrapper, called for the loaded font.
    /// </summary>
    private void destroy_resource(Font item)
	{
		try
		{
			UnityEngine.GameObject.Destroy(item);
		}
		catch (Exception e)
		{
		    syvelin.Console.WriteLine(e);
		}
    }
}
