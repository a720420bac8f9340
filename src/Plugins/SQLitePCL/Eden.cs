using SQLite;

namespace syvelin.Storage.Data
{
	// A project file (.eden): a SQLite database with the project JSON in table Project (one row)
	// and the project's images in table Image, by name.
	public static class Eden
	{
		public class Project
		{
			public string JSON { get; set; }
		}

		public class Image
		{
			[PrimaryKey] public string NAME { get; set; }
			public byte[] DATA { get; set; }
		}

		public static string LoadProject(string path)
		{
			using (SQLiteConnection db = new SQLiteConnection(path))
				return db.Table<Project>().First().JSON;
		}

		// The image's bytes (PNG), or null if the project has none of that name. The callers' flag does not change the lookup.
		public static byte[] LoadImage(string path, string name, bool flag = false)
		{
			using (SQLiteConnection db = new SQLiteConnection(path))
			{
				Image image = db.Find<Image>(name);
				return (image == null) ? null : image.DATA;
			}
		}
	}
}
