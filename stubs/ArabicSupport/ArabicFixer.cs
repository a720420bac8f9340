// Stand-in for the ArabicSupport library (no registry serves it): Fix returns the text as given,
// with no reshaping of Arabic letters.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string text)
		{
			return text;
		}
	}
}
