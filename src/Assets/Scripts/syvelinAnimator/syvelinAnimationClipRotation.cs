/*
 * Rotates its transform between the boxed Quaternion start and end by the eased delta.
 */
using UnityEngine;

public class syvelinAnimationClipRotation : syvelinAnimationClipEmpty
{
	protected override void Apply(float easeDelta)
	{
		transform.rotation = Quaternion.Lerp((Quaternion)start, (Quaternion)end, easeDelta);
	}
}
