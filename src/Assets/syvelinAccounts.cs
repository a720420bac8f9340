/*
 * Loads accounts from the settings database into two in-memory lists, split by the favorite flag,
 * and writes account changes back to it. LoadStorage joins each stored login with the resource row
 * of the same name to fill in colour, colour name and image. The write methods touch only storage,
 * so the lists show a change only after LoadStorage runs again.
 */
using System.Collections.Generic;
using syvelin.Storage.Data;

// The accounts kept in the settings database (Setting.Login and Setting.LoginResources), favorites apart
public class syvelinAccounts : syvelinIAccounts
{
	private List<syvelinIAccount> _favoriteAccounts = new List<syvelinIAccount>();
	private List<syvelinIAccount> _accounts = new List<syvelinIAccount>();
	/// <summary>
	/// Given by the constructor; nothing here loads or stores it.
	/// </summary>
	private syvelinIAccount _defaultAccount;

	public syvelinAccounts(syvelinIAccount defaultAccount)
	{
		_defaultAccount = defaultAccount;
	}

	public IList<syvelinIAccount> favoriteAccounts {get { return _favoriteAccounts; }}
	public IList<syvelinIAccount> accounts {get { return _accounts; }}
	public syvelinIAccount defaultAccount {get { return _defaultAccount; }}

	public void LoadStorage()
	{
		// Both lists are cleared first, so each call rebuilds them from storage instead of
		// appending duplicates.
		_favoriteAccounts.Clear();
		_accounts.Clear();

		Dictionary<string, Setting.LoginResources> resources = new Dictionary<string, Setting.LoginResources>();
		// Resources are indexed by name; if two rows share a name, the later one wins.
		foreach (Setting.LoginResources res in Setting.LoadAllLoginsResources())
			resources[res.NAME] = res;

		foreach (Setting.Login login in Setting.LoadAllLogins())
		{
			syvelinAccount account = new syvelinAccount();
			account.name = login.NAME;
			account.host = login.HOST;
			account.user = login.USER;
			account.password = login.PASSWORD;
			// Any positive FAVORITE counts as favorite; zero or a negative value does not.
			account.isFavorite = login.FAVORITE > 0;

			// A login without a resource row keeps a null colour, colour name and image.
			Setting.LoginResources res;
			if (resources.TryGetValue(login.NAME, out res))
			{
				account.color = res.COLOR;
				account.colorName = res.COLORNAME;
				account.image = res.TEXTURE;
			}

			if (account.isFavorite)
				_favoriteAccounts.Add(account);
			else
				_accounts.Add(account);
		}
	}

	public void RemoveStorage(string name)
	{
		Setting.DeleteLogin(name);
		Setting.DeleteLoginResources(name);
	}

	public void SetFavoriteStorage(string name, bool isFavorite)
	{
		Setting.SetFavoriteLogin(name, isFavorite);
	}

	// the old account (if stored) is replaced by the new one
	public void ChangeStorage(syvelinIAccount oldAccount, syvelinIAccount newAccount)
	{
		// Removing by the old name first means a rename leaves no row under the old name; when old
		// and new names match, the rows are deleted and written again.
		RemoveStorage(oldAccount.name);

		Setting.Login login = new Setting.Login();
		login.NAME = newAccount.name;
		login.HOST = newAccount.host;
		login.USER = newAccount.user;
		login.PASSWORD = newAccount.password;
		login.FAVORITE = newAccount.isFavorite ? 1 : 0;
		Setting.SaveLogin(login, false);

		Setting.LoginResources res = new Setting.LoginResources();
		res.NAME = newAccount.name;
		res.COLOR = newAccount.color;
		res.COLORNAME = newAccount.colorName;
		res.TEXTURE = newAccount.image;
		Setting.SaveLoginResources(res);
	}
}
