/*
 * Contract for a 2D button with a selected flag, separate normal and selected textures, and down,
 * up, lost and clicked callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dButtonController : syvelinIGui3dBaseController
{
	bool selected { get; set; }

	Texture2D texture { get; set; }
	Texture2D textureSelected { get; set; }

	syvelinButtonOnDownCallback onDownCallback { get; set; }
	syvelinButtonOnUpCallback onUpCallback { get; set; }
	syvelinButtonOnLostCallback onLostCallback { get; set; }
	syvelinButtonOnClickedCallback onClickedCallback { get; set; }
}
