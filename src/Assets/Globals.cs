/*
 * Static helpers for the persistent user data path and the path separator, and for packing a low
 * and a high half into one wider integer.
 */
using UnityEngine;

namespace syvelin
{
	public static class Globals
	{
		public static string DirectoryUserData
		{
			get { return Application.persistentDataPath; }
		}

		public static char DirectorySeparatorChar
		{
			get { return System.IO.Path.DirectorySeparatorChar; }
		}

		public static ushort MakeWord(byte low, byte high)
		{
			return (ushort)(low | (high << 8));
		}

		public static uint MakeDWord(ushort low, ushort high)
		{
			return (uint)(low | (high << 16));
		}
	}
}
