using UnityEngine;

/// <summary>
/// Fades the syvelinIGui3dItem given as userData from start to end transparency.
/// </summary>
public class syvelinAnimationClipTransparency : syvelinAnimationClipEmpty
{
	protected override void Apply(float easeDelta)
	{
		((syvelinIGui3dItem)userData).transparency = Mathf.Lerp((float)start, (float)end, easeDelta);
	}
}
