/*
 * Checks that login and checksum rows saved through Setting outlive a second Create on the same
 * file, and that Eden reads project JSON and image bytes from a hand-built SQLite file.
 */
using System.IO;
using SQLite;
using syvelin.Storage.Data;
using Xunit;

// The settings database and a .eden project file.
public class StorageTests
{
	[Fact]
	public void AnAccountIsReadBackAfterReopeningTheSettings()
	{
		// A random temp path starts each run empty, so Assert.Single sees only this login.
		Setting.pathDb = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Setting.Create();
		Setting.SaveLogin(new Setting.Login { NAME = "home", HOST = "127.0.0.1", USER = "u", PASSWORD = "p", FAVORITE = 0 }, false);
		Setting.SaveLocalDbMd5(new Setting.LocalDbMb5 { SERVER = "S1", MD5 = "abc" });
		Setting.SetFavoriteLogin("home", true);

		Setting.Create();
		var login = Assert.Single(Setting.LoadAllLogins());
		// FAVORITE was saved as 0; the expected 1 comes from SetFavoriteLogin.
		Assert.Equal(("home", "127.0.0.1", "u", "p", 1), (login.NAME, login.HOST, login.USER, login.PASSWORD, login.FAVORITE));
		Assert.Equal("abc", Setting.LoadLocalDbMd5("S1").MD5);
		Assert.Null(Setting.LoadLocalDbMd5("S2"));
		Setting.DeleteLogin("home");
		Assert.Empty(Setting.LoadAllLogins());
	}

	[Fact]
	public void LoadsTheProjectAndItsImagesFromAnEdenFile()
	{
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".eden");
		// Disposing the connection closes the file before Eden opens it.
		using (var db = new SQLiteConnection(path))
		{
			db.CreateTable<Eden.Project>();
			db.CreateTable<Eden.Image>();
			db.Insert(new Eden.Project { JSON = "{\"Application\":{}}" });
			db.Insert(new Eden.Image { NAME = "/images/a.png", DATA = new byte[] { 1, 2, 3 } });
		}
		Assert.Equal("{\"Application\":{}}", Eden.LoadProject(path));
		Assert.Equal(new byte[] { 1, 2, 3 }, Eden.LoadImage(path, "/images/a.png", false));
		// An absent image name yields null.
		Assert.Null(Eden.LoadImage(path, "/images/b.png"));
	}
}
