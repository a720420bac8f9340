/*
 * Maps a progress value from 0 to 1 onto start..end, either linearly or with an exponential
 * ease-out, chosen by EType.
 */
using UnityEngine;

public class syvelinAnimatorEase
{
	public enum EType
	{
		OutLinear,
		OutExpo
	}

	public static float OutLinear(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value);
	}

	public static float OutExpo(float start, float end, float value)
	{
		end -= start;
		return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
	}

	public static float Ease(EType eType, float start, float end, float value)
	{
		switch (eType)
		{
			case EType.OutExpo:
				// OutExpo at 1 gives 1 - 1/1024, about 0.999, which falls short of end, so a full
				// progress returns end exactly.
				return value >= 1f ? end : OutExpo(start, end, value);
			default:
				return OutLinear(start, end, value);
		}
	}
}
