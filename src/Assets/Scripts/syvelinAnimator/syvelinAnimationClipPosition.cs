/*
 * Moves its transform between the boxed Vector3 start and end by the eased delta.
 */
using UnityEngine;

public class syvelinAnimationClipPosition : syvelinAnimationClipEmpty
{
	protected override void Apply(float easeDelta)
	{
		transform.position = Vector3.Lerp((Vector3)start, (Vector3)end, easeDelta);
	}
}
