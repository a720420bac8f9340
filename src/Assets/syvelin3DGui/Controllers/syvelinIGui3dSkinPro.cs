/*
 * Declares a skin in which every member has only a getter. It supplies materials, colors,
 * textures, a font with its style and password character, icon atlases with their names, a fade
 * time and a title bar height. A second group prefixed eve carries its own textures, icon atlases
 * and colors alongside the base set.
 */
using UnityEngine;

/// <summary>
/// ReadOnly interface to query properties of the skins used in the 2DGui classes.
/// </summary>
public interface syvelinIGui3dSkinPro
{

    // base
    syvelinEGui3dSkinPro eSkin { get; }
    Material rgbaUvMaterial { get; }
    Material fontMaterial { get; }
    Color alertColor { get; }
    Color warningColor { get; }
    Color selectionColor { get; }
    Texture2D borderTexture { get; }
    Texture2D backgroundSceneTexture { get; }
    Color backgroundSceneColor { get; }
    Texture2D backgroundTexture { get; }
    /// <summary>
    /// Background and text colors each come in normal, selected and disabled variants.
    /// </summary>
    Color backgroundColor { get; }
    Color backgroundSelectedColor { get; }
    Color backgroundDisabledColor { get; }
    Color textColor { get; }
    Color textSelectedColor { get; }
    Color textDisabledColor { get; }
    Font font { get; }
    FontStyle fontStyle { get; }
    char fontPasswordChar { get; }
    Texture2D itemBackgroundTexture { get; }
    Color itemBackgroundColor { get; }
    Color lineColor { get; }
    /// <summary>
    /// iconsNames is a string array kept beside the icons and iconsSelected atlases. eveIconsNames
    /// pairs the same way with eveIcons and eveIconsSelected.
    /// </summary>
    string[] iconsNames { get; }
    syvelinGui3dAtlas icons { get; }
    syvelinGui3dAtlas iconsSelected { get; }
    Texture2D loaderTexture { get; }
    Texture2D colorMapTexture { get; }
    Texture2D listCursorTexture { get; }
    Texture2D shadowCircleTexture { get; }
    float showFadeTime { get; }
    /// <summary>
    /// titelBarHeight keeps this spelling, so callers must use that exact name.
    /// </summary>
    float titelBarHeight { get; }

    // enviromind textures
    Texture2D eveBackgroundTexture { get; }
    Texture2D eveBarBackground { get; }
    Texture2D eveHomeBackground { get; }
    Texture2D eveSettingBackground { get; }
    Texture2D eveCopyTexture { get; }
    Texture2D evePasteTexture { get; }
    Texture2D eveLightTexture { get; }
    Texture2D evePresetTexture { get; }
    Texture2D evePresetShadeTexture { get; }
    Texture2D eveChronothermostatTexture { get; }
    Texture2D eveEditTexture { get; }
    Texture2D eveAxisTexture { get; }
    Texture2D eveAxisXTexture { get; }
    Texture2D eveAxisYTexture { get; }
    Texture2D eveRemoteTexture { get; }
    Texture2D eveSeekerTexture { get; }
    Texture2D eveSeekerOnTexture { get; }
    Texture2D eveBackgroundgButtonLogin { get; }
    Texture2D eveCircleEmptyBackground { get; }
    Texture2D eveNavigatorTexture { get; }
    Texture2D eveErrorTexture { get; }

    // enviromind properties
    string[] eveIconsNames { get; }
    syvelinGui3dAtlas eveIcons { get; }
    syvelinGui3dAtlas eveIconsSelected { get; }
    /// <summary>
    /// eveSelectionColor and eveLineColor are separate from the base selectionColor and lineColor,
    /// so the two groups can hold different values.
    /// </summary>
    Color eveSelectionColor { get; }
    Color eveBackgroundColorA { get; }
    Color eveBackgroundColorB { get; }
    Color eveLineColor { get; }
    Color eveFeedbackColor { get; }
    Color eveListBackgroundColor { get; }

} // class syvelinIGui3dSkinPro
