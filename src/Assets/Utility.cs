/*
 * Static helpers: invariant-culture number parsing, thin wrappers over System.IO.File, and a
 * recursive encoder that turns a value into bytes.
 */
using System;
using System.Globalization;
using System.IO;

namespace syvelin
{
	public static class Utility
	{
		public static bool StringToDouble(string value, out double result)
		{
			// InvariantCulture keeps '.' as the decimal separator whatever the device locale, so
			// "1.5" parses to 1.5; on failure it returns false with result 0.
			return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		}

		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		public static void FileDelete(string path)
		{
			File.Delete(path);
		}

		public static void FileMove(string source, string destination)
		{
			File.Move(source, destination);
		}

		// Binary form of a value for a BinaryData frame: bytes as they are, strings in UTF-8, numbers and arrays of numbers little-endian.
		public static byte[] BinaryFormatter(object value)
		{
			// A byte array is returned as is, without copying, ahead of the general Array branch
			// that would otherwise take it.
			if (value is byte[])
				return (byte[])value;
			if (value is string)
				return System.Text.Encoding.UTF8.GetBytes((string)value);
			if (value is Array)
			{
				// Each element is encoded by a recursive call and appended, so arrays flatten: new
				// int[] { 1, 2 } gives 8 bytes, 01 00 00 00 02 00 00 00 on a little-endian
				// machine.
				MemoryStream stream = new MemoryStream();
				foreach (object item in (Array)value)
				{
					byte[] part = BinaryFormatter(item);
					stream.Write(part, 0, part.Length);
				}
				return stream.ToArray();
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: return BitConverter.GetBytes((bool)value);
				case TypeCode.Byte: return new byte[] { (byte)value };
				case TypeCode.SByte: return new byte[] { (byte)(sbyte)value };
				// A char gives its two UTF-16 bytes, unlike strings, which go through UTF-8.
				case TypeCode.Char: return BitConverter.GetBytes((char)value);
				case TypeCode.Int16: return BitConverter.GetBytes((short)value);
				case TypeCode.UInt16: return BitConverter.GetBytes((ushort)value);
				case TypeCode.Int32: return BitConverter.GetBytes((int)value);
				case TypeCode.UInt32: return BitConverter.GetBytes((uint)value);
				case TypeCode.Int64: return BitConverter.GetBytes((long)value);
				case TypeCode.UInt64: return BitConverter.GetBytes((ulong)value);
				case TypeCode.Single: return BitConverter.GetBytes((float)value);
				case TypeCode.Double: return BitConverter.GetBytes((double)value);
			}
			// Types with no case above, such as decimal or DateTime, end here.
			throw new ArgumentException("no binary form for " + value.GetType());
		}
	}
}
