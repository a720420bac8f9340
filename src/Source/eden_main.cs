using UnityEngine;
using syvelin.Unity;

// Scene root of the plant/map app: the Gui system, the settings database and the login/scene controller.
// PlayerPrefs "autoconnect" = 1 connects the single favourite login, "demo" = 1 opens the offline demo map.
public class eden_main : MonoBehaviour
{
	public const string VERSION = "1.0";

	syvelinEdenSceneController m_scene = null;

	void Awake()
	{
		syvelin.Storage.Data.Setting.pathDb = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + "setting.eden";
		syvelin.Storage.Data.Setting.Create();

		syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve);
		syvelinGui3dSystem.BuildSharedResources();

		m_scene = new syvelinEdenSceneController();
		m_scene.Init(transform);
	}

	void Start()
	{
		m_scene.autoConnect = PlayerPrefs.GetInt("autoconnect") > 0;
		m_scene.ConnectFirstFavoriteLogin();

		if (PlayerPrefs.GetInt("demo") > 0)
		{
			InstallDemoProject();
			m_scene.BuildDemoScene();
		}
	}

	// The demo project ships in StreamingAssets: copied once into the user data folder, where BuildDemoScene opens it.
	void InstallDemoProject()
	{
		string name = "0f69f3fa20a5ee314cef38e8845c9d675f0b78a9.eden";
		string path = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + name;
		if (!System.IO.File.Exists(path))
		{
			System.IO.File.Copy(System.IO.Path.Combine(Application.streamingAssetsPath, name), path);
		}
	}

	void OnDestroy()
	{
		m_scene.Term();
	}
}
