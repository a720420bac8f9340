using System.Globalization;
using UnityEngine;

// Colour conversions (a colour as a number is the gateway's, msUtility's "Eve" form), ranges and generated test data.
public static class syvelinMathUtility
{
	public static Color ColorFromUint32(uint value)
	{
		return msUtility.uintToColorEve(value);
	}

	public static uint ColorUint32FromColor(Color color)
	{
		return msUtility.Color32ToUintEve(color);
	}

	// "RRGGBB" (opaque) or "RRGGBBAA", with or without a leading '#'
	public static Color ColorFromHex(string hex)
	{
		hex = hex.TrimStart('#');
		uint value = uint.Parse(hex, NumberStyles.HexNumber);
		return ColorFromUint32((hex.Length <= 6) ? (value << 8 | 0xFF) : value);
	}

	public static string ColorToHex(Color color)
	{
		return ColorUint32FromColor(color).ToString("X8");
	}

	// The colour at 'time' along stops 'colors' placed at ascending 'times'.
	public static Color Gradient(Color[] colors, float[] times, float time)
	{
		if (time <= times[0])
			return colors[0];
		for (int i = 1; i < times.Length; ++i)
		{
			if (time <= times[i])
				return Color.Lerp(colors[i - 1], colors[i], (time - times[i - 1]) / (times[i] - times[i - 1]));
		}
		return colors[colors.Length - 1];
	}

	// 'count' samples of a sine, between 0 and 1, going 'periods' times round.
	public static float[] CreateWave(int count, float periods)
	{
		float[] wave = new float[count];
		for (int i = 0; i < count; ++i)
			wave[i] = 0.5f + 0.5f * Mathf.Sin(2f * Mathf.PI * periods * i / count);
		return wave;
	}

	public static float CreateRandom(float min, float max)
	{
		return Random.Range(min, max);
	}

	public static Color CreateRandomColor()
	{
		return new Color(Random.value, Random.value, Random.value, Random.value);
	}

	// The largest size with the proportions of 'size' that fits in 'box'.
	public static Vector3 LetterBox(Vector3 box, Vector3 size)
	{
		float scale = Mathf.Min(box.x / size.x, box.y / size.y);
		return new Vector3(size.x * scale, size.y * scale, box.z);
	}

	public static float NormalizedValueInRange(float value, float min, float max)
	{
		return (value - min) / (max - min);
	}

	public static double RoundWithStep(double value, double step, int digits)
	{
		return System.Math.Round(System.Math.Round(value / step) * step, digits);
	}
}
