/*
 * Contract for a remote-control button with a primary image icon plus texture size and offset, and
 * a second texture with its own size, offset and color. It adds a pulse flag, an integer ID, a
 * minimum width, its inner button, and clicked, up and down callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dEveRemoteControlButtonProController : syvelinIGui3dBaseController
{
	syvelinIGui3dImageProController icon { get; }

	Vector3 iconTextureSize { get; set; }
	Vector3 iconTextureOffset { get; set; }

	Texture2D icon2 { get; set; }
	Vector3 iconTextureSize2 { get; set; }
	Vector3 iconTextureOffset2 { get; set; }
	Color32 iconColor2 { get; set; }

	bool isPulse { get; set; }
	int ID { get; set; }

	syvelinGui3dEveRemoteControlButtonProEvent onClickedCallback { get; set; }
	syvelinGui3dEveRemoteControlButtonProEvent onUpCallback { get; set; }
	syvelinGui3dEveRemoteControlButtonProEvent onDownCallback { get; set; }

	float minWidth { get; set; }

	syvelinIGui3dButtonProController button { get; }
}
