using System.Collections.Generic;
using System.Diagnostics;

namespace syvelin
{
	// Times nested sections of work; End prints the time of the last section begun.
	public static class Profiler
	{
		static Stack<KeyValuePair<string, Stopwatch>> m_sections = new Stack<KeyValuePair<string, Stopwatch>>();

		public static void Begin(string strName, bool bLog)
		{
			m_sections.Push(new KeyValuePair<string, Stopwatch>(strName, Stopwatch.StartNew()));
			if (bLog) Console.WriteLine("Begin " + strName);
		}

		public static void End(bool bLog)
		{
			KeyValuePair<string, Stopwatch> section = m_sections.Pop();
			if (bLog) Console.WriteLine("End " + section.Key + " " + section.Value.ElapsedMilliseconds + " ms");
		}
	}
}
