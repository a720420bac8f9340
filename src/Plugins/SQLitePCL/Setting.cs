/*
 * Every call opens a fresh SQLiteConnection on pathDb and closes it when its using block ends.
 * pathDb must therefore be set before the first call, and Create must run before other calls touch
 * the tables. Each table has one string primary key, on which Find, Delete, Update and
 * InsertOrReplace match rows.
 */
using System.Collections.Generic;
using SQLite;

namespace syvelin.Storage.Data
{
	// The settings database, a SQLite file at pathDb: the accounts (Login), their colours and picture (LoginResources),
	// the addresses resolved for each (LoginResolve, JSON) and the md5 of each gateway's configuration file (LocalDbMb5).
	public static class Setting
	{
		/// <summary>
		/// Read anew by each Open, so later calls follow any change to it.
		/// </summary>
		public static string pathDb = string.Empty;

		public class Login
		{
			[PrimaryKey] public string NAME { get; set; }
			public string HOST { get; set; }
			public string USER { get; set; }
			public string PASSWORD { get; set; }
			public int FAVORITE { get; set; }
		}

		public class LoginResources
		{
			[PrimaryKey] public string NAME { get; set; }
			public string COLOR { get; set; }
			public string COLORNAME { get; set; }
			public byte[] TEXTURE { get; set; }
		}

		public class LoginResolve
		{
			[PrimaryKey] public string NAME { get; set; }
			public string DATA { get; set; }
		}

		public class LocalDbMb5
		{
			/// <summary>
			/// One row per server; SaveLocalDbMd5 overwrites the stored hash for a server already
			/// present.
			/// </summary>
			[PrimaryKey] public string SERVER { get; set; }
			public string MD5 { get; set; }
		}

		static SQLiteConnection Open()
		{
			return new SQLiteConnection(pathDb);
		}

		public static void Create()
		{
			using (SQLiteConnection db = Open())
			{
				// CreateTable only adds a table that is not there yet, so Create can run at every
				// start without losing rows.
				db.CreateTable<Login>();
				db.CreateTable<LoginResources>();
				db.CreateTable<LoginResolve>();
				db.CreateTable<LocalDbMb5>();
			}
		}

		// bUpdate: replace the stored login of that name, else add a new one.
		public static void SaveLogin(Login login, bool bUpdate)
		{
			using (SQLiteConnection db = Open())
			{
				// Update matches on NAME and changes no row if the name is absent. Insert throws
				// when the name already exists, because NAME is the primary key.
				if (bUpdate)
					db.Update(login);
				else
					db.Insert(login);
			}
		}

		public static void DeleteLogin(string name)
		{
			// A name that is not stored deletes nothing.
			using (SQLiteConnection db = Open())
				db.Delete<Login>(name);
		}

		public static List<Login> LoadAllLogins()
		{
			using (SQLiteConnection db = Open())
				return db.Table<Login>().ToList();
		}

		public static void SetFavoriteLogin(string name, bool favorite)
		{
			// FAVORITE is stored as 1 or 0, and other logins are not touched, so more than one
			// login can be a favourite.
			using (SQLiteConnection db = Open())
				db.Execute("UPDATE Login SET FAVORITE = ? WHERE NAME = ?", favorite ? 1 : 0, name);
		}

		public static void SaveLoginResources(LoginResources resources)
		{
			// Adds the row, or replaces the one with the same NAME.
			using (SQLiteConnection db = Open())
				db.InsertOrReplace(resources);
		}

		public static void DeleteLoginResources(string name)
		{
			using (SQLiteConnection db = Open())
				db.Delete<LoginResources>(name);
		}

		public static List<LoginResources> LoadAllLoginsResources()
		{
			using (SQLiteConnection db = Open())
				return db.Table<LoginResources>().ToList();
		}

		public static void SaveLoginResolve(LoginResolve resolve)
		{
			using (SQLiteConnection db = Open())
				db.InsertOrReplace(resolve);
		}

		public static LoginResolve LoadLoginResolve(string name)
		{
			// Find returns null when no row has that name.
			using (SQLiteConnection db = Open())
				return db.Find<LoginResolve>(name);
		}

		public static void DeleteLoginResolve(string name)
		{
			using (SQLiteConnection db = Open())
				db.Delete<LoginResolve>(name);
		}

		public static LocalDbMb5 LoadLocalDbMd5(string server)
		{
			using (SQLiteConnection db = Open())
				return db.Find<LocalDbMb5>(server);
		}

		public static void SaveLocalDbMd5(LocalDbMb5 md5)
		{
			using (SQLiteConnection db = Open())
				db.InsertOrReplace(md5);
		}
	}
}
