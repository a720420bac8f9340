/*
 * Converts Unity colours to and from hue, saturation and brightness, the usual HSV model, and
 * passes alpha through unchanged.
 */
using UnityEngine;

// A colour as hue, saturation, brightness and alpha, each from 0 to 1.
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a = 1f)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public HSBColor(Color color)
	{
		this = FromColor(color);
	}

	/// <summary>
	/// Brightness is the largest channel and saturation is the spread divided by it. Hue picks a
	/// sector by the largest channel and then scales to 0..1. Grey (delta 0) keeps hue 0. For
	/// example, pure red gives h 0, s 1, b 1.
	/// </summary>
	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, color.g, color.b);
		float delta = max - Mathf.Min(color.r, color.g, color.b);
		HSBColor ret = new HSBColor(0f, (max > 0f) ? delta / max : 0f, max, color.a);
		if (delta > 0f)
		{
			if (max == color.r)
				ret.h = (color.g - color.b) / delta;
			else if (max == color.g)
				ret.h = 2f + (color.b - color.r) / delta;
			else
				ret.h = 4f + (color.r - color.g) / delta;
			ret.h = Mathf.Repeat(ret.h / 6f, 1f);
		}
		return ret;
	}

	public static Color ToColor(HSBColor hsb)
	{
		// Hue wraps into 0..1 and splits into one of six sectors plus a fraction f. For example, h
		// 0.5 with s 1 gives sector 3 and f 0, so (p, q, b) = (0, b, b).
		float sector = Mathf.Repeat(hsb.h, 1f) * 6f;
		int i = Mathf.FloorToInt(sector) % 6;
		float f = sector - Mathf.Floor(sector);
		float p = hsb.b * (1f - hsb.s);
		float q = hsb.b * (1f - hsb.s * f);
		float t = hsb.b * (1f - hsb.s * (1f - f));
		switch (i)
		{
			case 0: return new Color(hsb.b, t, p, hsb.a);
			case 1: return new Color(q, hsb.b, p, hsb.a);
			case 2: return new Color(p, hsb.b, t, hsb.a);
			case 3: return new Color(p, q, hsb.b, hsb.a);
			case 4: return new Color(t, p, hsb.b, hsb.a);
			default: return new Color(hsb.b, p, q, hsb.a);
		}
	}

	public Color ToColor()
	{
		return ToColor(this);
	}
}
