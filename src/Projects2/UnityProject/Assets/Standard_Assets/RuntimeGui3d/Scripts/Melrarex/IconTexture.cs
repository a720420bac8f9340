/*
 * Plain data for an icon and its selected form, each with texture, size, offset and colour.
 */
using UnityEngine;

public class IconTexture
{
	public Texture2D icon;
	public Vector2 iconTextureSize;
	public Vector2 iconTextureOffset;
	public Color iconColor;

	public Texture2D iconSelected;
	public Vector2 iconSelectedTextureSize;
	public Vector2 iconSelectedTextureOffset;
	public Color iconColorSelected;
}
