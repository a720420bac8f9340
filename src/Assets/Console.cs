namespace syvelin
{
	// The project's log: one line to the console.
	public static class Console
	{
		public static void WriteLine(object value)
		{
			System.Console.WriteLine(value);
		}
	}
}
