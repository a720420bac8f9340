/*
 * Wires a 3D login list, a network client and a per-session scene object into one login-to-scene
 * flow. Init builds the login view from stored settings and creates the client, subscribing to
 * both sides' events. Starting a login calls LoginStart on the client, whose driver callbacks
 * report progress on the current login's label; once the database is ready the connection details
 * are stored and scene_create builds a scene plant that receives every incoming frame. Stopping,
 * logging out or Term stops the client and tears the scene down, and login edits are mirrored into
 * storage as they happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using syvelin.Storage;
using syvelin.Unity;
using syvelin.Unity.Gui;
using syvelin;
using UnityEngine;

public class syvelinEdenSceneController : syvelinIEdenSceneController
{
	/// <summary>
	/// Set only while loading stored logins, and kept only when exactly one favorite exists;
	/// ConnectFirstFavoriteLogin uses it for auto-connect.
	/// </summary>
	syvelinIGui3dLogin2ItemController m_firstFavoriteLogin = null;
	Transform m_parent = null;
	syvelinEdenClient m_client = null;
	syvelinEdenScenePlant m_scene = null;
	syvelinIGui3dLogin2Controller m_loginView = null;
	/// <summary>
	/// Read only by ConnectFirstFavoriteLogin, so it must be set before that call to have any
	/// effect.
	/// </summary>
	bool m_bAutoConnect = false;

	public syvelinEdenSceneController()
	{
	}

	public syvelinIGui3dLogin2Controller login
	{
		get
		{
			return m_loginView;
		}
	}

	public syvelinIEdenClientController client
	{
		get
		{
			// Valid only after Init has created the client component.
			return m_client.syvelinController;
		}
	}

	public bool autoConnect
	{
		get
		{
			return m_bAutoConnect;
		}
		set
		{
			m_bAutoConnect = value;
		}
	}

	public void ConnectFirstFavoriteLogin()
	{
		try
		{
			// Does nothing unless auto-connect is on and exactly one favorite was loaded, so two
			// or more favorites never start a connection on their own.
			if (m_bAutoConnect && m_firstFavoriteLogin != null)
			{
				m_client.syvelinController.beginAddress = m_firstFavoriteLogin.properties.host;
				// Uses the same fixed numeric argument and field order as login_onStart, so both
				// paths start the client identically.
				m_client.syvelinController.LoginStart(
					m_firstFavoriteLogin.properties.host,
					18000,
					m_firstFavoriteLogin.properties.user,
					m_firstFavoriteLogin.properties.password,
					m_firstFavoriteLogin.properties.name);
			}
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	//demo
	public void BuildDemoScene()
	{
		try
		{
			// Builds a file path under the user data folder and starts a scene from it directly,
			// without a client login or a database download.
			string sFolder = syvelin.Globals.DirectoryUserData +
				syvelin.Globals.DirectorySeparatorChar;
			scene_create(sFolder + "0f69f3fa20a5ee314cef38e8845c9d675f0b78a9.eden", "demomap");
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}
	/// <summary>
	/// Must run before any other member, since every handler and property reads m_loginView or
	/// m_client; exceptions are logged, which can leave those fields null.
	/// </summary>
	public void Init(Transform oParent)
	{
		try
		{
			m_parent = oParent;

			//login
			m_loginView = syvelinGui3dSystem.Create3dLogin2().syvelinController;
			m_loginView.item.gameObject.name = "m_loginView";
			m_loginView.item.transform.parent = m_parent;
			m_loginView.item.size = new Vector3(login_width(), 2.0f, 0.0f);
			m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

			// Re-applies the same width and centering whenever the screen changes, so the login
			// view keeps its layout across resizes and rotations.
			m_loginView.item.onScreenChangedCallback +=
				delegate(float w, float h)
				{
					m_loginView.item.size = new Vector3(login_width(), 2.0f, 0.0f);
					m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				};

			m_loginView.onAddCallback += login_onAddLogin;
			m_loginView.onRemoveCallback += login_onRemoveLogin;
			m_loginView.onChangedCallback += login_onChangeLogin;
			m_loginView.onFavoriteCallback += login_onFavorite;
			m_loginView.onStartLoginCallback += login_onStart;
			m_loginView.onStopLoginCallback += login_onStop;
			// Loads stored logins only after all login callbacks are attached, so items added here
			// go through the same view as later additions.
			login_load_from_db();

			//cliente:
			GameObject oGoClient = new GameObject("m_client");
			oGoClient.isStatic = true;

			m_client = oGoClient.AddComponent<syvelinEdenClient>();
			m_client.gameObject.transform.parent = m_parent;
			// Placing the client one unit closer on z than the parent keeps it in front of objects
			// at the parent's own depth.
			m_client.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);

			var oClient = m_client.syvelinController;
			oClient.driver.onStartCallback += client_onStartCallback;
			oClient.driver.onStopCallback += client_onStopCallback;
			oClient.driver.onConnectedCallback += client_onConnectedCallback;
			oClient.driver.onDonwloadingDbCallback += client_onDonwloadingDbCallback;
			oClient.driver.onDbReadyCallback += client_onDbReadyCallback;
			oClient.driver.onRefreshCallback += client_onRefreshCallback;
			oClient.driver.onErrorCallback += client_onErrorCallback;
			oClient.driver.onFrameCallback += client_onFrameCallback;
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// Stops the connection before destroying the scene so no frame reaches a scene that is being
	/// torn down; m_client is cleared afterwards.
	/// </summary>
	public void Term()
	{
		m_client.syvelinController.LoginStop();
		scene_destroy();

		UnityEngine.Object.Destroy(m_loginView.item.gameObject);
		UnityEngine.Object.Destroy(m_client.gameObject);
		m_client = null;
	}

	/// <summary>
	/// Tags client log output with the selected login's name and shows connection progress on that
	/// item's label.
	/// </summary>
	void client_onStartCallback(syvelin.Eden.DriverEve sender)
	{
		if (m_loginView.currentLogin != null)
		{
			m_client.syvelinController.logPrefix = m_loginView.currentLogin.properties.name;
			m_loginView.currentLogin.slideItem.text.text = "Connecting...";
			m_loginView.currentLogin.slideItem.text.Update();			
		}
	}

	void client_onStopCallback(syvelin.Eden.DriverEve sender)
	{
	}

	void client_onConnectedCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.TcpClient.EState eState, System.Object info)
	{
	}

	void client_onDonwloadingDbCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
	{
		if (m_loginView.currentLogin != null)
		{
			// The fraction is scaled and truncated, so a percentage of 0.456 shows as "Loading 45
			// %".
			m_loginView.currentLogin.slideItem.text.text = "Loading " + (int)(iDonwload.percentage * 100) + " %";
			m_loginView.currentLogin.slideItem.text.Update();
		}
	}

	/// <summary>
	/// Fires once the client has the database file; it stores how this login was reached, hides the
	/// login view and builds the scene for the given user.
	/// </summary>
	void client_onDbReadyCallback(syvelin.Eden.DriverEve sender, string strDbFile, string strUser)
	{
		try
		{
			if (m_loginView.currentLogin != null)
			{
				db_save_data(
					m_loginView.currentLogin.properties.name,
					m_client.syvelinController.driver.serial,
					m_client.syvelinController.driver.address,
					m_client.syvelinController.driver.port);

				m_loginView.currentLogin.slideItem.text.text = "Building Scene...";
				m_loginView.currentLogin.slideItem.text.Update();
				// The label goes back to the login name once the build step starts, so later
				// status text starts from a clean label.
				m_loginView.currentLogin.slideItem.text.text = m_loginView.currentLogin.properties.name;
				m_loginView.currentLogin.slideItem.text.Update();
				m_loginView.item.isActive = false;
            }
			// Runs even when no login is selected, so a scene is still built from the database
			// file.
			scene_create(strDbFile, strUser);

		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	void client_onRefreshCallback(syvelin.Eden.DriverEve sender)
	{
		m_scene.syvelinController.RefreshValues();
	}

	void client_onErrorCallback(
		syvelin.Eden.DriverEve sender,
		syvelin.Eden.TcpClient.EType eType,
		syvelin.Eden.TcpClient.EState eState,
		System.Object info)
	{
	}

	void client_onFrameCallback(syvelin.Eden.DriverEve sender, syvelin.Eden.IFrame iFrame)
	{
		try
		{
			// Frames that arrive before a scene exists, or after scene_destroy has cleared it, are
			// dropped.
			if (m_scene != null)
			{
				m_scene.syvelinController.DispatchData(iFrame);
			}
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// Any previous scene is destroyed first, so at most one scene plant is live under the parent
	/// at a time.
	/// </summary>
	void scene_create(string strDbPath, string strUserName = "unknown")
	{
		try
		{
			scene_destroy();

			GameObject oGoScene = new GameObject("m_scene_" + strUserName);
			oGoScene.transform.parent = m_parent;

			// Adding the component runs its Awake, which creates and initializes the controller,
			// so syvelinController is ready on the next line.
			m_scene = oGoScene.AddComponent<syvelinEdenScenePlant>();
			var oScene = m_scene.syvelinController;
			oScene.onStartBuildCallback += scene_onStartBuild;
			oScene.onEndBuildCallback += scene_onEndBuild;
			oScene.onLogoutCallback += scene_onLogout;
			// Subscriptions are made before StartBuild so that build start and end events raised
			// by it are not missed.
			oScene.StartBuild(m_client.syvelinController, strDbPath, strUserName);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// Restores the skin's background texture, then deactivates the scene at once so it stops
	/// updating this frame, and destroys it after a delay of one frame time.
	/// </summary>
	void scene_destroy()
	{
		try
		{
			if (m_scene != null)
			{
				syvelinGui3dSystem.mainCamera.background.item.mesh.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				m_scene.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(m_scene.gameObject, Time.deltaTime);
				// Clearing the field is what makes later frames skip dispatch and lets
				// scene_create start fresh.
				m_scene = null;
			}
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// Brings the login view back with a recomputed width before stopping the client and removing
	/// the scene that raised this event.
	/// </summary>
	void scene_onLogout(syvelinIEdenScenePlantController scene)
	{
		m_loginView.item.isActive = true;
		m_loginView.item.size = new Vector3(login_width(), 2.0f, 0.0f);
		m_loginView.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
		m_loginView.Update();

		syvelinGui3dSystem.HideModalRegion();
		try
		{
			m_client.syvelinController.LoginStop();
			scene_destroy();
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	void scene_onStartBuild(syvelinIEdenScenePlantController scene)
	{
	}

	void scene_onEndBuild(syvelinIEdenScenePlantController scene)
	{
		m_loginView.item.isActive = false;
		syvelinGui3dSystem.HideModalRegion();
		syvelinGui3dSystem.HideMessageBox(false);
		// Refreshes values once the build completes so the scene shows current data right away.
		scene.RefreshValues();
	}

	void db_save_data(
		string name,
		string serial,
		string ip,
		UInt16 port)
	{
		try
		{
			// Stored as a small JSON text; for serial "S", address "h" and port 1 the result is
			// {"serial":"S","ip":"h:1"}. Values are inserted without escaping.
			string strData =
				"{\"serial\":\"" + serial + "\"," +
				"\"ip\":\"" + ip + ":" + port + "\"}";

			var resolve = new syvelin.Storage.Data.Setting.LoginResolve();
			resolve.NAME = name;
			resolve.DATA = strData;
			syvelin.Storage.Data.Setting.SaveLoginResolve(resolve);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	/// <summary>
	/// With the default bView of true, the width taken from the screen and device type is replaced
	/// by the camera's world view width, then capped at fMinSize; a view width of 2.4 gives 1.5 and
	/// 1.2 gives 1.2.
	/// </summary>
	float login_width(bool bView = true)
	{
		float fMinSize = 1.5f;

		int iScreenMin = Mathf.Min(Screen.width, Screen.height);
		Vector3 point = syvelinGui3dSystem.mainCamera.camera.ScreenToWorldPoint(new Vector3(iScreenMin, 0, 0));
		float fWidth = point.x * 2.0f;
		switch (syvelinSystem.type)
		{
			case DeviceType.Desktop:
				fWidth = fMinSize;
				break;
		}

		if (bView)
		{
			fWidth = syvelinGui3dSystem.mainCamera.worldViewDelta.x;
		}

		if (fWidth > fMinSize)
		{
			fWidth = fMinSize;
		}
		return fWidth;
	}

	/// <summary>
	/// Hides the login view only while a scene exists, so it is never hidden with nothing behind
	/// it.
	/// </summary>
	void login_modal_lost_focus()
	{
		if (m_scene != null)
		{
			m_loginView.item.isActive = false;
		}
	}

	void login_load_from_db()
	{
		try
		{
			var lstLogin = syvelin.Storage.Data.Setting.LoadAllLogins();
			var lstLoginResources = syvelin.Storage.Data.Setting.LoadAllLoginsResources();

			var lstFavoriteLogins = new List<string>();
			var lstNormalLogins = new List<string>();

			var dicFavoriteLogins = new Dictionary<string, syvelin.Storage.Data.Setting.Login>();
			var dicNormalLogins = new Dictionary<string, syvelin.Storage.Data.Setting.Login>();
			var dicLoginResources = new Dictionary<string, syvelin.Storage.Data.Setting.LoginResources>();

			// With no stored logins a single demo entry is added, and the exception then skips all
			// loading below; it is caught and logged like any error.
			if (lstLogin.Count == 0)
			{
				var oDemoItem = new syvelinLogin2ItemProperties();
				oDemoItem.name = "Live Demo";
				oDemoItem.host = "demo.example";
				oDemoItem.user = "demomap";
				oDemoItem.password = "demomap";
				oDemoItem.favorite = true;
				oDemoItem.color = Color.white;
				oDemoItem.nameColor = Color.white;
				oDemoItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				m_loginView.AddLogin(oDemoItem);
				throw new syvelinException(EError.NoError, "Live Demo!");
			}

			int i = 0;
			for (i = 0; i < lstLogin.Count; ++i)
			{
				var oRaw = lstLogin[i];
				var oItem = new syvelinLogin2ItemProperties();

				// Logins are split by their favorite flag so favorites can be sorted and listed
				// ahead of the rest; a repeated name makes Dictionary.Add throw, which stops
				// loading at that point.
				if (oRaw.FAVORITE > 0)
				{
					dicFavoriteLogins.Add(oRaw.NAME, oRaw);
					lstFavoriteLogins.Add(oRaw.NAME);
				}
				else
				{
					dicNormalLogins.Add(oRaw.NAME, oRaw);
					lstNormalLogins.Add(oRaw.NAME);
				}
			}

			for (i = 0; i < lstLoginResources.Count; ++i)
			{
				var oRaw = lstLoginResources[i];
				dicLoginResources.Add(oRaw.NAME, oRaw);
			}

			// Sorting the names gives an alphabetical order within each group, independent of
			// storage order.
			lstFavoriteLogins.Sort();
			lstNormalLogins.Sort();

			for (i = 0; i < lstFavoriteLogins.Count; ++i)
			{
				var oRaw = dicFavoriteLogins[lstFavoriteLogins[i]];

				Color oColor = syvelinMathUtility.CreateRandomColor();
				oColor.a = 1.0f;

				// The random color is replaced with white, so logins without stored resources
				// always show white.
				oColor = Color.white;
				var oItem = new syvelinLogin2ItemProperties();

				oItem.name = oRaw.NAME;
				oItem.host = oRaw.HOST;
				oItem.user = oRaw.USER;
				oItem.password = oRaw.PASSWORD;
				oItem.favorite = (oRaw.FAVORITE > 0) ? true : false;

				if (dicLoginResources.ContainsKey(oRaw.NAME))
				{
					var res = dicLoginResources[oRaw.NAME];

					oItem.color = syvelinMathUtility.ColorFromHex(res.COLOR);
					oItem.nameColor = syvelinMathUtility.ColorFromHex(res.COLORNAME);

					// A null image and an empty image both fall back to the skin texture; only a
					// non-empty byte array is decoded, and LoadImage resizes the zero-size texture
					// to fit it.
					if (res.TEXTURE == null)
					{
						oItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
					else if (res.TEXTURE.Length > 0)
					{
						oItem.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
						oItem.texture.LoadImage(res.TEXTURE);
					}
					else
					{
						oItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
				}
				else
				{
					oItem.color = oColor;
					oItem.nameColor = oColor;
					oItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				}

				var oNewItem = m_loginView.AddLogin(oItem);
				// Remembers only the first favorite in sorted order; for favorites "b" and "a",
				// item "a" is kept here.
				if (m_firstFavoriteLogin == null)
				{
					m_firstFavoriteLogin = oNewItem;
				}
			}

			// Keeps the remembered favorite only when exactly one exists, so zero or several
			// favorites leave auto-connect with nothing to start.
			if (lstFavoriteLogins.Count != 1)
			{
				m_firstFavoriteLogin = null;
			}

			for (i = 0; i < lstNormalLogins.Count; ++i)
			{
				var oRaw = dicNormalLogins[lstNormalLogins[i]];
				Color oColor = syvelinMathUtility.CreateRandomColor();
				oColor.a = 1.0f;

				oColor = Color.white;
				var oItem = new syvelinLogin2ItemProperties();

				oItem.name = oRaw.NAME;
				oItem.host = oRaw.HOST;
				oItem.user = oRaw.USER;
				oItem.password = oRaw.PASSWORD;
				oItem.favorite = (oRaw.FAVORITE > 0) ? true : false;

				if (dicLoginResources.ContainsKey(oRaw.NAME))
				{
					var res = dicLoginResources[oRaw.NAME];

					oItem.color = syvelinMathUtility.ColorFromHex(res.COLOR);
					oItem.nameColor = syvelinMathUtility.ColorFromHex(res.COLORNAME);

					if (res.TEXTURE == null)
					{
						oItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
					else if (res.TEXTURE.Length > 0)
					{
						oItem.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
						oItem.texture.LoadImage(res.TEXTURE);
					}
					else
					{
						oItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
					}
				}
				else
				{
					oItem.color = oColor;
					oItem.nameColor = oColor;
					oItem.texture = syvelinGui3dSystem.skin.backgroundSceneTexture;
				}

				m_loginView.AddLogin(oItem);
			}

			//clean memory:
			lstFavoriteLogins.Clear();
			dicFavoriteLogins.Clear();
			lstNormalLogins.Clear();
			dicNormalLogins.Clear();
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	void login_onAddLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			// Writes the new item to storage as two records, the login and its display resources,
			// both keyed by name.
			var oRaw = new syvelin.Storage.Data.Setting.Login();
			oRaw.FAVORITE = (item.favoriteItem.selected) ? 1 : 0;
			oRaw.NAME = item.properties.name;
			oRaw.HOST = item.properties.host;
			oRaw.USER = item.properties.user;
			oRaw.PASSWORD = item.properties.password;

			syvelin.Storage.Data.Setting.SaveLogin(oRaw, false);

			var oRes = new syvelin.Storage.Data.Setting.LoginResources();
			oRes.NAME = item.properties.name;
			oRes.COLOR = syvelinMathUtility.ColorToHex(item.properties.color);
			oRes.COLORNAME = syvelinMathUtility.ColorToHex(item.properties.nameColor);
			oRes.TEXTURE = null;

			// The shared skin texture is never encoded, so the record keeps a null image and
			// loading maps it back to that same texture.
			if (item.properties.texture != syvelinGui3dSystem.skin.backgroundSceneTexture &&
				item.properties.texture != null)
			{
				oRes.TEXTURE = item.properties.texture.EncodeToPNG();
			}
			syvelin.Storage.Data.Setting.SaveLoginResources(oRes);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	void login_onChangeLogin(
		syvelinIGui3dLogin2Controller sender,
		syvelinIGui3dLogin2ItemController item,
		syvelinLogin2ItemProperties oldProperties)
	{
		try
		{
			// All records under the old name are deleted first, so a rename leaves nothing behind;
			// the connection details are stored again only after the next successful database
			// download.
			syvelin.Storage.Data.Setting.DeleteLogin(oldProperties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResources(oldProperties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResolve(oldProperties.name);

			var oRaw = new syvelin.Storage.Data.Setting.Login();
			oRaw.FAVORITE = (item.favoriteItem.selected) ? 1 : 0;
			oRaw.NAME = item.properties.name;
			oRaw.HOST = item.properties.host;
			oRaw.USER = item.properties.user;
			oRaw.PASSWORD = item.properties.password;

			syvelin.Storage.Data.Setting.SaveLogin(oRaw, false);

			var oRes = new syvelin.Storage.Data.Setting.LoginResources();
			oRes.NAME = item.properties.name;
			oRes.COLOR = syvelinMathUtility.ColorToHex(item.properties.color);
			oRes.COLORNAME = syvelinMathUtility.ColorToHex(item.properties.nameColor);
			oRes.TEXTURE = null;

			if (item.properties.texture != syvelinGui3dSystem.skin.backgroundSceneTexture &&
				item.properties.texture != null)
			{
				oRes.TEXTURE = item.properties.texture.EncodeToPNG();
			}
			syvelin.Storage.Data.Setting.SaveLoginResources(oRes);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	void login_onRemoveLogin(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			// Deletes the login's stored data, display resources and connection details, all keyed
			// by its name.
			syvelin.Storage.Data.Setting.DeleteLogin(item.properties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResources(item.properties.name);
			syvelin.Storage.Data.Setting.DeleteLoginResolve(item.properties.name);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}

	void login_onFavorite(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			// Only the flag in storage is updated; the favorite order and auto-connect choice made
			// at load time stay as they were until the next load.
			syvelin.Storage.Data.Setting.SetFavoriteLogin(item.properties.name, item.properties.favorite);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}


	void login_onStart(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			m_client.syvelinController.beginAddress = item.properties.host;
			m_client.syvelinController.LoginStart(
				item.properties.host,
				18000,
				item.properties.user,
				item.properties.password,
				item.properties.name);
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}



	void login_onStop(syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item)
	{
		try
		{
			// The item can be null; when present its label is reset from any progress text to the
			// login name.
			if (item != null)
			{
				item.slideItem.text.text = item.properties.name;
				item.slideItem.text.Update();
			}

			m_client.syvelinController.LoginStop();
			scene_destroy();
		}
		catch (Exception x)
		{
			syvelin.Console.WriteLine(x);
		}
	}
}

/// <summary>
/// Unity component that owns one scene plant controller and ties its lifetime and per-frame update
/// to the GameObject.
/// </summary>
public class syvelinEdenScenePlant : MonoBehaviour
{
	syvelinEdenScenePlantController m_controller;

	public syvelinEdenScenePlant()
	{
	}

	public syvelinIEdenScenePlantController syvelinController
	{
		get { return m_controller; }
	}
	/// <summary>
	/// Creates and initializes the controller here rather than in Start, so it exists as soon as
	/// AddComponent returns.
	/// </summary>
	void Awake()
	{
		useGUILayout = false;

		m_controller = new syvelinEdenScenePlantController();
		m_controller.Init(transform);
	}

	/// <summary>
	/// Terminates the controller when the GameObject is destroyed, including the delayed destroy
	/// issued by scene_destroy.
	/// </summary>
	void OnDestroy()
	{
		m_controller.Term();
		m_controller = null;
	}

	/// <summary>
	/// Passes Unity's pause and resume notice straight to the controller.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		m_controller.Pause(bPause);
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Drives the controller once per frame for as long as the GameObject is active.
		m_controller.Update();
	}
}
