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
			m_scene.BuildDemoScene();
		}
	}

	void OnDestroy()
	{
		m_scene.Term();
	}
}
