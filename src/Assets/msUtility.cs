/*
 * Static helpers shared by the GUI code: a DPI-banded row height, rounding to a step, hex
 * formatting, MD5 hashing, temperature conversion driven by one static flag, packing between
 * Color32 and a 32-bit integer, and mapping the input-device pointer into world space. The two
 * color methods are inverses on the low three bytes. temperatureUnit and temperatureUnitBack read
 * the same flag, so a value converted out and back returns to Celsius.
 */
using UnityEngine;
using System;

public class msUtility {

	/// <summary>
	/// Starts true, and UseFahrenheit reads and writes this same flag, so temperatureUnit converts
	/// to Fahrenheit until the property is set false.
	/// </summary>
	private static bool isCelsius = true;
	private static float[] _chronotermostatCopy = new float[0];
	/// <summary>
	/// Holds whatever array was last assigned; it starts as an empty array rather than null.
	/// </summary>
	public static float[] chronotermostatCopy { get { return _chronotermostatCopy; } set { _chronotermostatCopy = value; } } 
	public static bool UseFahrenheit { get { return isCelsius; } set { isCelsius = value; } } 

	/// <summary>
	/// Returns a row height as a view width divided by a DPI-dependent count; a zero argument means
	/// the main camera's world view width is used. Example: dpi 200 on a mobile screen 800 pixels
	/// wide divides the camera width by 9.
	/// </summary>
	public static float CalculateHeightRow(float screenX = 0.0f)
	{
		float screenDpi = Screen.dpi;
		float rowsPerView = screenX;
		if (rowsPerView == 0)
		{
			rowsPerView = syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x;
		}
		
		// Narrow screens, and wide screens that are not mobile, replace any supplied or camera
		// width with a fixed value.
		if (Screen.width < 640)
			rowsPerView = 2.0f;
		
		if (Screen.width >= 1000)
			if (!Application.isMobilePlatform)
				rowsPerView = 2.5f;
		
		// Unity reports a dpi of 0 when it cannot detect it, which lands in this first band.
		if (screenDpi <= 120)
		{
			return rowsPerView / 11;
		}
		else if ((screenDpi > 120) && (screenDpi <= 160))
		{
			return rowsPerView / 10;
		}
		else if ((screenDpi > 160) && (screenDpi <= 213))
		{
			return rowsPerView / 9;
		}
		else if ((screenDpi > 213) && (screenDpi <= 240))
		{
			return rowsPerView / 8;
		}
		else if ((screenDpi > 240) && (screenDpi <= 320))
		{
			return rowsPerView / 7;
		}
		else if ((screenDpi > 320) && (screenDpi <= 480))
		{
			return rowsPerView / 6;
		}
		else if ((screenDpi >= 480) && (screenDpi <= 640))
		{
			return rowsPerView / 7;
		}
		else 
		{
			return rowsPerView / 4;
		}
	}

	/// <summary>
	/// Rounds val to the nearest multiple of step, with halves going away from zero, after rounding
	/// both inputs to digits decimals. The long cast truncates toward zero, so the sign branches
	/// move one step outward when the remainder is at least half a step. Example: 7.3 with step 0.5
	/// gives 14.6, truncated to 14, so 7.0 with remainder 0.3 ≥ 0.25 becomes 7.5; -7.3 likewise
	/// gives -7.5.
	/// </summary>
	public static double RoundWithStep(double val, double step, int digits = 6)
	{
		if (digits < 0)
			digits = 0;
		
		double localStep = Math.Round(step, digits);
		double localVal = Math.Round(val, digits);
		double roundval = Math.Round((long)(localVal / localStep) * localStep, digits);
		double result = roundval;
		double difference = localVal - roundval;
		
		if (difference >= 0)
		{
			if (difference >= localStep * 0.5)
			{
				result += localStep;
			}
		}
		else if (Math.Abs(difference) >= localStep * 0.5)
		{
			result += -localStep;
		}
		return result;
	}

	/// <summary>
	/// Packs size into x and y and offset into z and w; each array needs at least two elements.
	/// </summary>
	public static Vector4 textureTransform(float[] size, float[] offset)
	{
		return new Vector4(size[0], size[1], offset[0], offset[1]);
	}
		
	/// <summary>
	/// Writes the low len hex digits of n, most significant first, into a string of exactly len
	/// characters. len-- sizes the array with the original length and leaves len as the last index,
	/// so each loop pass shifts by 4*i to pick one nibble. Example: n=255 and len=4 give "00FF";
	/// higher digits are dropped, and a negative n shows its two's-complement nibbles.
	/// </summary>
	public static string IntToHexString(int n, int len)
	{
		char[] pch = new char[len--];
		for(int i = len; i >= 0; --i)
		{
			pch[len - i] = ByteToHexChar((byte)(((n >> (4 * i)) & 0xF)));
		}
		return new string(pch);
	}
		
	private static char ByteToHexChar(byte b)
	{
		if(b < 0 || b > 15)
		{
			throw new System.Exception("IntToHexChar: input out of range for Hex value");
		}
		// Adding 48 maps 0-9 to '0'-'9' and adding 55 maps 10-15 to 'A'-'F', so the output is
		// uppercase.
		return (char)(b + (b >= 10 ? 55 : 48));
	}
	
	public static float temperatureUnit(float temperature)
	{
		if(UseFahrenheit == true)
			return ConvertCelsiusToFahrenheit(temperature);
		else
			return temperature;
	}
	
	public static float temperatureUnitBack(float temperature)
	{
		// Inverse of temperatureUnit, chosen by the same flag.
		if(UseFahrenheit == true)
			return (float)((temperature - 32f) / 1.8);
		else
			return temperature;
	}
	
	public static float ConvertCelsiusToFahrenheit(double c)
	{
		return (float)((1.8 * c) + 32f);
	}
	
	public static float ConvertFahrenheitToCelsius(double f)
	{
		// The factor is 5/9.
		return (float)((f - 32f) * .5555555555555556);
	}
	
	public static string CalculateMD5Hash(string input)
	{
		// step 1, calculate MD5 hash from input
		System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
		// ASCII encoding turns any non-ASCII character into '?', so such inputs hash as if they
		// held that character.
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(inputBytes);
		
		// step 2, convert byte array to hex string
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		for (int i = 0; i < hash.Length; i++)
		{
			// "X2" yields two uppercase digits per byte, giving 32 characters for the 16-byte
			// digest.
			sb.Append(hash[i].ToString("X2"));
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Ignores the top byte and forces alpha to 255. The constructor receives the parsed bytes in
	/// reverse order, so bits 0-7 become red and bits 16-23 become blue: 0x00112233 gives red 0x33,
	/// green 0x22 and blue 0x11.
	/// </summary>
	public static Color32 uintToColorEve(uint value)
	{
		string val = IntToHexString((int)value, 8);
		byte a, r, g, b;
		
		a = 0xff;
		r = Convert.ToByte(val.Substring(2,2),16);
		g = Convert.ToByte(val.Substring(4,2),16);
		b = Convert.ToByte(val.Substring(6,2),16);
		
		return new Color32(b,g,r,a);
	}
	
	/// <summary>
	/// Inverse of uintToColorEve: blue goes to bits 16-23, red to bits 0-7, and the top byte is
	/// always 0xFF, so red 0x33, green 0x22 and blue 0x11 give 0xFF112233.
	/// </summary>
	public static UInt32 Color32ToUintEve(Color32 color)
	{
		UInt32 num = 0xff000000;
		
		num += Convert.ToUInt32(color.b) << 16;
		num += Convert.ToUInt32(color.g) << 8;
		num += Convert.ToUInt32(color.r);
			
		return num;
	}
	
	public static Vector3 MousePosition()
	{
		// Passing nearClipPlane as z places the point at that distance in front of the main
		// camera.
		Vector3 vect = syvelin.Unity.Gui.System.mainCamera.camera.ScreenToWorldPoint(
			new Vector3(syvelinHIDManager.position.x,
			            syvelinHIDManager.position.y, 
			            syvelin.Unity.Gui.System.mainCamera.camera.nearClipPlane));
		return vect;
	}
}
