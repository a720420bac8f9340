/*
 * Contract for an image control with a background color, a letterbox flag and two image states,
 * normal and selected. Each state has its own color, scale, texture and texture offset and size.
 * The control can act as a switch, exposes its inner button item and carries the full press and
 * graphics-state callback set.
 */
using UnityEngine;

public interface syvelinIGui3dEveImageProController : syvelinIGui3dBaseController
{
	bool letterBox { get; set; }

	Color backgroundColor { get; set; }

	Color imageColor { get; set; }
	Vector3 imageScale { get; set; }
	Texture2D image { get; set; }
	Vector3 imageTextureOffset { get; set; }
	Vector3 imageTextureSize { get; set; }

	/// <summary>
	/// Mirrors the normal-state image properties above, one for one, for the selected state.
	/// </summary>
	Color imageSelectedColor { get; set; }
	Vector3 imageSelectedScale { get; set; }
	Texture2D imageSelected { get; set; }
	Vector3 imageSelectedTextureOffset { get; set; }
	Vector3 imageSelectedTextureSize { get; set; }

	bool isSwitch { get; set; }
	void SetSwitchState(bool state);

	syvelinIGui3dButtonProController imageItem { get; }
	
	syvelinGui3dImageProEvent onDownCallback { get; set; }
	syvelinGui3dImageProEvent onLongDownCallback { get; set; }
	syvelinGui3dImageProEvent onClickedCallback { get; set; }
	syvelinGui3dImageProEvent onLostClickCallback { get; set; }
	syvelinGui3dImageProEvent onUpCallback { get; set; }
	syvelinGui3dImageProEvent onSelectCallback { get; set; }
	syvelinGui3dImageProEvent onDisableCallback { get; set; }
	syvelinGui3dImageProGfxEvent onGfxStateCallback { get; set; }
}
