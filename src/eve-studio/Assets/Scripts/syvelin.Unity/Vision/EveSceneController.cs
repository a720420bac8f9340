/*
 * Drives a Unity scene from an eve client. Init points settings storage at a user-data file,
 * starts the GUI system, attaches an EveClient component to the host behaviour and starts it with
 * the gateway and credentials read from PlayerPrefs. The client then reports loading progress,
 * info and errors through callbacks that log to the console. On each scene-ready event the
 * previous textures and menu are destroyed and demo rebuilds them from the scene. Term releases
 * the textures. Init must run first, since the callbacks rely on m_mono and m_eve.
 */
namespace syvelin.Unity
{
    public class EveSceneController : IEveSceneController
    {
        UnityEngine.MonoBehaviour   m_mono = null;
        IEveClientController        m_eve = null;
        /// <summary>
        /// Holds textures keyed by image id, plus id + "_selected" for selected images; it is
        /// emptied on every scene-ready event and on Term.
        /// </summary>
        ResourcesManager            m_resources = new ResourcesManager();
        /// <summary>
        /// Last menu built by demo, kept so its GameObject can be destroyed before the next
        /// rebuild.
        /// </summary>
        syvelinIGui3dMenuProController m_menu = null;

        public EveSceneController()
        {

        }

        public void Init(UnityEngine.MonoBehaviour oBehaviour)
        {
            m_mono = oBehaviour;
            syvelin.Storage.Data.Setting.pathDb = syvelin.Globals.DirectoryUserData + syvelin.Globals.DirectorySeparatorChar + "setting.eden";
            syvelin.Storage.Data.Setting.Create();
            Unity.Gui.System.Init(m_mono, 60, false, syvelinEGui3dSkinPro.Eve);
            // The controller comes from a component added to the host's GameObject, so the client
            // shares that object's lifetime.
            m_eve = m_mono.gameObject.AddComponent<EveClient>().syvelinController;
            m_eve.syncDb = true;
            // Handlers are attached before Start so that events raised once the client starts
            // reach them.
            m_eve.onInfoCallback += onInfo;
            m_eve.onErrorCallback += onError;
            m_eve.onSceneReadyCallback += onSceneReady;
            m_eve.onSceneLoadingCallback += onSceneLoading;
            // Missing PlayerPrefs keys yield an empty string or 0, and the port is cast to ushort.
            m_eve.Start(UnityEngine.PlayerPrefs.GetString("gateway"), (ushort)UnityEngine.PlayerPrefs.GetInt("gateway_port"), UnityEngine.PlayerPrefs.GetString("user"), UnityEngine.PlayerPrefs.GetString("password"), "EveScene");
        }

        public void Term()
        {
            try
            {
                // Failures are only logged, so Term always returns normally.
                m_resources.DestroyAllResources();
            }
            catch(System.Exception e)
            {
                System.Console.WriteLine(e);
            }
        }

        void onInfo(IEveClientController sender, string strInfo)
        {
            System.Console.WriteLine("Info:" + strInfo);
        }

        void onError(IEveClientController sender, string strInfo)
        {
            System.Console.WriteLine("Error:" + strInfo);
        }

        void onSceneReady(IEveClientController sender)
        {
            Profiler.Begin("Build Scene", true);
            try
            {
                // Clearing the old textures and menu first keeps a repeated ready event from
                // stacking menus or textures.
                m_resources.DestroyAllResources();
                if (m_menu != null)
                    UnityEngine.Object.Destroy(m_menu.item.gameObject);
                demo();
            }
            catch(System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            // End runs after the catch, so the profiling section closes even when the build
            // throws.
            Profiler.End(true);
        }

        void onSceneLoading(IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
        {
            // percentage is read as a fraction, and the int cast truncates: 0.425 prints "Loading
            // 42 %".
            System.Console.WriteLine("Loading " + (int)(iDonwload.percentage * 100) + " %");
        }

        void demo()
        {
            try
            {
                syvelin.Eden.SceneGraph.Scene oScene = m_eve.scene;
                if(oScene.isGuiMapStyle)
                {
                    System.Console.WriteLine("Map Interface");
                }
                else
                {
                    System.Console.WriteLine("List Interface");
                }
                foreach (var kv in oScene.images)
                {
                    if (kv.Value.data != null)
                    {
                        m_resources.CreateTexture2D(kv.Value.id, kv.Value.data);
                    }
                    if (kv.Value.dataSelected != null)
                    {
                        m_resources.CreateTexture2D(kv.Value.id + "_selected", kv.Value.dataSelected);
                    }
                }
                // Main bar width as a share of canvas width, e.g. 120 / 1920 = 0.0625. It sets the
                // menu width and each square button's size.
                float fThickness = oScene.mainBarWidth / (float)oScene.canvas.w;
                syvelinIGui3dMenuProController oMenu = Factory.CreateMenu(m_mono.transform, false);
                m_menu = oMenu;
                oMenu.titleBar.item.isActive = true;
                oMenu.label = "eVe";
                oMenu.itemPixelHeight = 150;
                oMenu.scrollBar.item.isActive = true;
                oMenu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
                oMenu.horizontal = false;
                oMenu.item.size = new UnityEngine.Vector3(fThickness, 2f);
                oMenu.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                for (int i = 0; i < oScene.children.Count; ++i)
                {
                    var o = oScene.children[i] as syvelin.Eden.SceneGraph.Base;
                    // Only the first icon is used, and its texture is found by srcId among those
                    // created above.
                    var icon = o.icons[0];
                    var ptr = Unity.Gui.System.CreateButton();
                    ptr.text.text = o.name;
                    ptr.item.mesh.texture = m_resources.GetTexture2D(icon.srcId);
                    ptr.item.mesh.textureSize = new UnityEngine.Vector2(icon.textureTransform.size[0], icon.textureTransform.size[1]);
                    ptr.item.mesh.textureOffset = new UnityEngine.Vector2(icon.textureTransform.offset[0], icon.textureTransform.offset[1]);
                    ptr.item.size = new UnityEngine.Vector3(fThickness, fThickness);
                    ptr.Update();
                    ptr.onDownCallback += (syvelinIGui3dButtonProController sender) =>
                    {
                    };
                    oMenu.AddItem(ptr);
                }
                // Realigning on every screen change keeps the menu pinned top-left after a resize.
                oMenu.item.onScreenChangedCallback = (float w, float h) =>
                {
                    oMenu.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                };
                oMenu.Update();
            }
            catch(System.Exception e)
            {
                // An exception here stops the rest of the build, so the menu may hold only some of
                // the buttons.
                System.Console.WriteLine(e);
            }
        }
    }
}
