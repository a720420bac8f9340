/*
 * Connects a Unity behaviour to an Eden TCP client and keeps a scene graph in step with the
 * server. Start reads the addresses saved for the connection name and starts the client. Update
 * drains the client's event queue and routes each event to a process_ handler. Once the link
 * opens, the client is asked for its serial, priority level, timestamp and database hash, and the
 * replies decide whether the local .eden database is downloaded or parsed into the scene. After
 * that, incoming parameter frames update scene nodes, and DispatchNodeValue sends node changes
 * back. Init must run before Start and Term ends the instance, while the retry timer restarts the
 * client on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace syvelin.Unity
{
    /// <summary>
    /// Owns one TcpClientEve, its logic controller and a scene graph. Public methods wrap their
    /// work in try/catch and pass the exception text to onErrorCallback instead of rethrowing.
    /// </summary>
    public class EveClientController : IEveClientController
    {
        /// <summary>
        /// Argument bundle for the co_server_data coroutine: the URL to query, the serial to look
        /// up and the callback that receives the license and the two addresses.
        /// </summary>
        public class JalrovexServerData
        {
            public PrtOnJalrovexServerData onJalrovexServerDataCallback;
            public string url = string.Empty;
            public string serverSerial = string.Empty;
        }

        public delegate void PrtOnJalrovexServerData(string strLicenseId, string strLocalAddress, string strRemoteAddress);

        /// <summary>
        /// Host behaviour set by Init and used only to start and stop coroutines; while it is null,
        /// server-data lookups are skipped.
        /// </summary>
        private UnityEngine.MonoBehaviour m_mono;

        //host data
        private ushort m_maxFramesPerUpdate = 5; //5 events on each frame for maximum

        //client data
        private string m_connectionName = "Connection Name";
        private string m_hostAddress = string.Empty;
        private string m_userName = string.Empty;
        private string m_userPassword = string.Empty;
        /// <summary>
        /// Two alternate hosts, loaded from saved login data or from the server-data callback;
        /// onTryOtherAddress switches the client between them.
        /// </summary>
        private string m_localAddress = string.Empty;
        private string m_remoteAddress = string.Empty;
        private string m_licenseID = string.Empty;
        private string m_serverSerial = string.Empty;
        /// <summary>
        /// query_init_data does not request it, so it is filled only if a version response frame
        /// arrives.
        /// </summary>
        private string m_serverVersion = string.Empty;
        private string m_serverTimeStamp = string.Empty;
        /// <summary>
        /// Server hash versus the hash saved for the local .eden file; when they differ and syncDb
        /// is on, a download is requested.
        /// </summary>
        private string m_serverDbMd5 = string.Empty;
        private string m_clientDbMd5 = string.Empty;
        private string m_clientWorkingDirectory = string.Empty;

        //internal management
        private EPriorityLevel m_clientPriority = EPriorityLevel.Level_UnKnown;
        /// <summary>
        /// One-shot delay before reconnecting on the other address; Stop cancels and disposes it.
        /// </summary>
        private Timer m_timer = null;

        //database management
        private bool m_syncDb = true;

        //public events data
        private PtrEveClientInfo m_onInfoCallback = null;
        private PtrEveClientInfo m_onErrorCallback = null;
        private PtrEveClientSceneLoading m_onSceneLoadingCallback = null;
        private PtrEveClientScene m_onSceneReadyCallback = null;

        //protocol controller
        private Eden.TcpClientEve m_eve = new Eden.TcpClientEve(true, true);
        /// <summary>
        /// Created by Init around m_eve; until then, frames for ordinary parameters fail in
        /// process_frame and are reported through onError.
        /// </summary>
        private Eden.EdenLogicController m_logic = null;
        private Eden.SceneGraph m_sceneGraph = new Eden.SceneGraph();

        public EveClientController()
        {
        }

        /// <summary>
        /// Puts the connection-specific fields back to their defaults after Stop. Callbacks,
        /// m_syncDb, m_mono, m_logic and the client object keep their values, so a later Start
        /// reuses them.
        /// </summary>
        private void init_members()
        {
            m_maxFramesPerUpdate = 5;
            
            m_connectionName = "Connection Name";
            m_hostAddress = string.Empty;
            m_userName = string.Empty;
            m_userPassword = string.Empty;
            m_localAddress = string.Empty;
            m_remoteAddress = string.Empty;
            m_licenseID = string.Empty;
            m_serverSerial = string.Empty;
            m_serverVersion = string.Empty;
            m_serverTimeStamp = string.Empty;
            m_serverDbMd5 = string.Empty;
            m_clientPriority = EPriorityLevel.Level_UnKnown;
            m_clientDbMd5 = string.Empty;
            m_clientWorkingDirectory = string.Empty;
        }

        #region "Properties"
        public Eden.IEveCommands commands
        {
            get { return m_eve; } 
        }

        public Eden.IEdenLogicController logic
        {
            get { return m_logic; }
        }

        public Eden.SceneGraph.Scene scene
        {
            get { return m_sceneGraph.scene; }
        }

        public bool syncDb
        {
            get { return m_syncDb; }
            set { m_syncDb = value; }
        }

        public ushort maxFramesPerUpdate
        {
            get { return m_maxFramesPerUpdate; }
        }

        public string connectionName
        {
            get { return m_connectionName; }
        }

        public string urlServer
        {
            // Fixed endpoint copied into JalrovexServerData.url for the server-data coroutine.
            get { return "http://www.vendor.example/info/eve.php"; }
        }

        public string localDb
        {
            // Builds working directory + separator + serial + ".eden"; e.g. "/data", '/' and
            // serial "1234" give "/data/1234.eden". Before a serial arrives, the file name is just
            // ".eden".
            get { return string.Format("{0}{1}{2}{3}", m_clientWorkingDirectory, Globals.DirectorySeparatorChar, m_serverSerial, ".eden"); }
        }

        public string logicName
        {
            // Static value set by Start, so it is shared by every instance in the process.
            get { return Eden.EdenLogicProtocol.name; }
        }

        public string hostAddress
        {
            get { return m_hostAddress; }
        }

        public string userName
        {
            get { return m_userName; }
        }

        public string userPassword
        {
            get { return m_userPassword; }
        }

        public string localAddress
        {
            get { return m_localAddress; }
        }

        public string remoteAddress
        {
            get { return m_remoteAddress; }
        }

        public string currentAddress
        {
            // Host the command client is using now; onTryOtherAddress compares it with the two
            // stored addresses to pick the next one.
            get { return m_eve.commandClient.host; }
        }

        public string licenseID
        {
            get { return m_licenseID; }
        }

        public bool isReady
        {
            get { return m_eve.isReady; }
        }

        public string serverSerial
        {
            get { return m_serverSerial; }
        }

        public string serverVersion
        {
            get { return m_serverVersion; }
        }

        public string serverTimeStamp
        {
            get { return m_serverTimeStamp; }
        }

        public string serverDbMd5
        {
            get { return m_serverDbMd5; }
        }

        public string clientDbMd5
        {
            get { return m_clientDbMd5; }
        }

        public string clientWorkingDirectory
        {
            get { return m_clientWorkingDirectory; }
        }

        public EPriorityLevel clientPriority
        {
            get { return m_clientPriority; }
        }

        public PtrEveClientInfo onInfoCallback
        {
            get { return m_onInfoCallback; }
            set { m_onInfoCallback = value; }
        }

        public PtrEveClientInfo onErrorCallback
        {
            get { return m_onErrorCallback; }
            set { m_onErrorCallback = value; }
        }

        public PtrEveClientSceneLoading onSceneLoadingCallback
        {
            get { return m_onSceneLoadingCallback; }
            set { m_onSceneLoadingCallback = value; }
        }

        public PtrEveClientScene onSceneReadyCallback
        {
            get { return m_onSceneReadyCallback; }
            set { m_onSceneReadyCallback = value; }
        }
        #endregion

        #region "Accesors"
        /// <summary>
        /// Starts the co_server_data coroutine on the host behaviour; its result comes back through
        /// onJalrovexServerData. Does nothing for an empty serial or before Init.
        /// </summary>
        public void GetJalrovexServerData(string strServerSerial)
        {
            try
            {
                if (!string.IsNullOrEmpty(strServerSerial)
                    && m_mono != null)
                {
                    JalrovexServerData oServerData = new JalrovexServerData();
                    oServerData.url = urlServer;
                    oServerData.serverSerial = strServerSerial;
                    oServerData.onJalrovexServerDataCallback = new PrtOnJalrovexServerData(onJalrovexServerData);
                    // Stops every coroutine on the host behaviour, not only an earlier lookup, so
                    // at most one lookup started here is running.
                    m_mono.StopAllCoroutines();
                    // Started by method name, so the behaviour passed to Init must have a
                    // coroutine named co_server_data that takes this single argument.
                    m_mono.StartCoroutine("co_server_data", oServerData);
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Requests the current value of each parameter that has nodes in the scene. Scene
        /// component keys are UID strings, and keys that don't parse as uint are skipped. Replies
        /// come back as frames and go through the default branch of process_frame.
        /// </summary>
        public void QueryAllParametersValue()
        {
            try
            {
                if (isReady == true)
                {
                    Eden.SceneGraph.Scene oScene = m_sceneGraph.scene;
                    foreach (KeyValuePair<string, List<Eden.SceneGraph.Base>> oNodeList in oScene.components)
                    {
                        uint uiNodeUID = 0;
                        if (uint.TryParse(oNodeList.Key, out uiNodeUID))
                        {
                            m_eve.QueryParameterValue(uiNodeUID);
                        }
                    }
                }
                else
                {
                   // Thrown only to reach the catch below, so the caller gets the message through
                   // onErrorCallback.
                   throw new syvelinException(EError.Failed, "System is not ready");
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Same request for a caller-given list of UID strings; e.g. "12" queries parameter 12,
        /// while "x" or "-3" is skipped without error. The list is read only when the client is
        /// ready.
        /// </summary>
        public void QueryParametesValue(List<string> aUid)
        {
            try
            {
                if (isReady == true)
                {
                    for (int i = 0; i < aUid.Count; i++)
                    {
                        uint uiUID = 0;
                        if (uint.TryParse(aUid[i], out uiUID))
                        {
                            m_eve.QueryParameterValue(uiUID);
                        }
                    }
                }
                else
                {
                    throw new syvelinException(EError.Failed, "System is not ready");
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Sends a node's current value to the server, with the wire type chosen by node kind:
        /// string for Info, byte for switch-like kinds, float for Slider, Tuner and Thermostat,
        /// uint for colour kinds, and a byte array for TimedThermostat. A reference that doesn't
        /// parse as uint sends nothing; an unlisted kind is reported as unsupported.
        /// </summary>
        public void DispatchNodeValue(Eden.SceneGraph.Base oNode)
        {
            try
            {
                bool bFailed = false;
                switch (oNode.eType)
                {
                    case Eden.SceneGraph.EType.Info:
                        {
                            Eden.SceneGraph.Info oInfo = oNode as Eden.SceneGraph.Info;
                            uint uiUID = 0;
                            if (uint.TryParse(oInfo.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsString(uiUID, oInfo.value, false);
                            }
                        }
                        break;
                    case Eden.SceneGraph.EType.Switch:
                        {
                            Eden.SceneGraph.Switch oSwitch = oNode as Eden.SceneGraph.Switch;
                            uint uiUID = 0;
                            if (uint.TryParse(oSwitch.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, oSwitch.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.Pulse:
                        {
                            Eden.SceneGraph.Pulse oPulse = oNode as Eden.SceneGraph.Pulse;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oPulse.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, oPulse.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.Lock:
                        {
                            Eden.SceneGraph.Lock oLock = oNode as Eden.SceneGraph.Lock;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oLock.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, oLock.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.Shutter:
                        {
                            Eden.SceneGraph.Shutter oShutter = oNode as Eden.SceneGraph.Shutter;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oShutter.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, (byte)oShutter.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.Combo:
                        {
                            Eden.SceneGraph.Combo oCombo = oNode as Eden.SceneGraph.Combo;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oCombo.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, oCombo.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.Slider:
                        {
                            Eden.SceneGraph.Slider oSlider = oNode as Eden.SceneGraph.Slider;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oSlider.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsFloat(uiUID, oSlider.value, false);
                            }  
                        }
                        break;
                    case Eden.SceneGraph.EType.Tuner:
                        {
                            Eden.SceneGraph.Tuner oTuner = oNode as Eden.SceneGraph.Tuner;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oTuner.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsFloat(uiUID, oTuner.value, false);
                            } 
                        }
                        break;
                    case Eden.SceneGraph.EType.Thermostat:
                        {
                            Eden.SceneGraph.Thermostat oThermostat = oNode as Eden.SceneGraph.Thermostat;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oThermostat.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsFloat(uiUID, oThermostat.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.TimedThermostat:
                        {
                            Eden.SceneGraph.TimedThermostat oTimedThermostat = oNode as Eden.SceneGraph.TimedThermostat;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oTimedThermostat.reference, out uiUID) == true)
                            {
                                // Payload is one mode byte followed by 672 bytes copied from
                                // temperatures, 673 bytes in all. BlockCopy counts bytes, so
                                // temperatures must hold at least 672 bytes or the copy throws and
                                // the error goes to onError.
                                byte[] aTimedTemperature = new byte[673];
                                aTimedTemperature[0] = oTimedThermostat.mode;
                                System.Buffer.BlockCopy(oTimedThermostat.temperatures, 0, aTimedTemperature, 1, 672);
                                m_eve.SendParameterValueAsArray(uiUID, aTimedTemperature, false);
                            }
                        }
                        break;
                    case Eden.SceneGraph.EType.Scenario:
                        {
                            Eden.SceneGraph.Scenario oScenario = oNode as Eden.SceneGraph.Scenario;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oScenario.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, oScenario.value, false);
                            }   
                        }
                        break;
                    case Eden.SceneGraph.EType.RGBLight:
                        {
                            Eden.SceneGraph.RGBLight oLight = oNode as Eden.SceneGraph.RGBLight;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oLight.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsUint(uiUID, oLight.value, false);
                            }  
                        }
                        break;
                    case Eden.SceneGraph.EType.ColorPreset:
                        {
                            Eden.SceneGraph.ColorPreset oColor = oNode as Eden.SceneGraph.ColorPreset;
                            uint uiUID = 0;                            
                            if (uint.TryParse(oColor.reference, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsUint(uiUID, oColor.value, false);
                            }  
                        }
                        break;
                    case Eden.SceneGraph.EType.Seeker:
                        {
                            Eden.SceneGraph.Seeker oSeeker = oNode as Eden.SceneGraph.Seeker;
                            uint uiUID = 0;
                            string strUidValue = string.Empty;
                            byte bSwitchValue = 0;
                           
                            // Prev or Next picks which child node's reference receives the switch
                            // value, and Play sends 1 while Stop sends 0. For any other value
                            // strUidValue stays empty, TryParse fails and nothing is sent.
                            switch (oSeeker.value)
                            {
                                case Eden.SceneGraph.ESeekerValue.PrevPlay:
                                    strUidValue = oSeeker.prev.reference;
                                    bSwitchValue = 1; //ON
                                    break;
                                case Eden.SceneGraph.ESeekerValue.PrevStop:
                                    strUidValue = oSeeker.prev.reference;
                                    bSwitchValue = 0; //OFF
                                    break;
                                case Eden.SceneGraph.ESeekerValue.NextPlay:
                                    strUidValue = oSeeker.next.reference;
                                    bSwitchValue = 1; //ON
                                    break;
                                case Eden.SceneGraph.ESeekerValue.NextStop:
                                    strUidValue = oSeeker.next.reference;
                                    bSwitchValue = 0; //OFF
                                    break;
                            }

                            if (uint.TryParse(strUidValue, out uiUID) == true)
                            {
                                m_eve.SendParameterValueAsByte(uiUID, bSwitchValue, false);
                            }                           
                        }
                        break;
                    default:
                        bFailed = true;
                        break;
                }

                // Thrown after the switch so the unsupported-kind message reaches onError through
                // the same catch as other failures.
                if (bFailed == true)
                {
                    throw new syvelinException(EError.Failed, string.Format("Node {0} not suppoerted!", oNode.eType));
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }
        #endregion


        #region ISyvelinController Membres
        /// <summary>
        /// Clears the previous session with Stop, then loads the license and addresses saved under
        /// strName. If a serial was saved, it starts a fresh server-data lookup. Last, it starts
        /// the TCP client. The connection finishes asynchronously, and its outcome arrives later as
        /// a Completed event in Update.
        /// </summary>
        public void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName = "Connection Name")
        {
            try
            {
                Stop();

                Eden.EdenLogicProtocol.name = strUserName + "@everemote";
                m_clientWorkingDirectory = Globals.DirectoryUserData;
                m_connectionName = strName;

                // Written by onJalrovexServerData as a small JSON object with serial, license,
                // localip and remoteip keys; missing keys leave the defaults from init_members.
                syvelin.Storage.Data.Setting.LoginResolve oLogin = syvelin.Storage.Data.Setting.LoadLoginResolve(m_connectionName);
                if (oLogin != null)
                {
                    Dictionary<string, object> o = fastJSON.JSON.Parse(oLogin.DATA) as Dictionary<string, object>;
                    if (o != null)
                    {
                        if (o.ContainsKey("license"))
                        {
                            m_licenseID = o["license"].ToString();
                        }

                        if (o.ContainsKey("localip"))
                        {
                            m_localAddress = o["localip"].ToString();
                        }

                        if (o.ContainsKey("remoteip"))
                        {
                            m_remoteAddress = o["remoteip"].ToString();
                        }

                        if (o.ContainsKey("serial"))
                        {
                            GetJalrovexServerData(o["serial"].ToString());
                        }

                        o.Clear();
                        o = null;
                    }
                }

                // Stored so that onTryOtherAddress can restart the client with the same
                // credentials.
                m_hostAddress = strHost;
                m_userName = strUserName;
                m_userPassword = strPassword;

                m_eve.Start(m_hostAddress, usPort, m_userName, m_userPassword, m_connectionName);
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }


        /// <summary>
        /// Coroutines and the retry timer are stopped before the client, so a pending lookup or
        /// delayed reconnect does not fire after the stop. Then the scene graph is destroyed and
        /// the fields are reset, and Start relies on this to begin from a clean state.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (m_mono != null)
                {
                    m_mono.StopAllCoroutines();
                }

                if (m_timer != null)
                {
                    // Cancels any pending due time before disposing, so the one-shot callback is
                    // not scheduled afterwards.
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    m_timer.Dispose();
                    m_timer = null;
                }

                m_eve.Stop();
                m_sceneGraph.Destroy();
                init_members();
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        public void Pause(bool bPause)
        {
            try 
	        {
                onPause(bPause);
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// Must be called before Start: it supplies the behaviour used for coroutines and builds
        /// m_logic around the existing client. Calling it again replaces m_logic.
        /// </summary>
        public void Init(UnityEngine.MonoBehaviour oBehaviour)
        {
            try
            {
                m_mono = oBehaviour;
                m_logic = new Eden.EdenLogicController(m_eve);
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Final teardown: it stops, clears queued events and logic state, then drops the client,
        /// logic and scene graph, so the instance cannot be started again. If Init never ran,
        /// m_logic is null, the clear calls throw, the assignments after them are skipped and
        /// onError receives the exception.
        /// </summary>
        public void Term()
        {
            try
            {
                Stop();

                m_eve.DeleteAllEvents();
                m_logic.ClearAllParameters();
                m_logic.ClearAllMessages();
                m_logic = null;
                m_eve = null;
                m_sceneGraph = null;
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Call once per Unity frame. All event handling, and so every callback, runs on the thread
        /// that calls this. At most m_maxFramesPerUpdate events are handled per call, and the rest
        /// stay queued for the next call.
        /// </summary>
        public void Update()
        {
            try
            {
                UInt16 maxFramesPerUpdate = 0;
                Eden.IEdenEvent oEvent = m_eve.DequeueEvent();
                while (oEvent != null)
                {
                    switch (oEvent.eType)
                    {
                        case Eden.EdenEvent.EType.Frame:                            
                            process_frame(oEvent.eventFrame.frame);
                            break;
                        case Eden.EdenEvent.EType.Completed:
                            process_connection_completed(oEvent.eventCompleted.eState, oEvent.eventCompleted.data);
                            break;
                        case Eden.EdenEvent.EType.DownloadConfiguration:
                            process_download_db(oEvent.eventDownloadConfiguration.downloadData);
                            break;
                        case Eden.EdenEvent.EType.Reconnect:
                            process_reconnect();
                            break;
                        case Eden.EdenEvent.EType.Error:
                            process_error(oEvent.eventError);
                            break;
                    }


                    // Counted after handling, so one queued event is always processed even if the
                    // cap were 0. With the cap at 5, the fifth event brings the count to 5 and
                    // ends the loop.
                    if (++maxFramesPerUpdate >= m_maxFramesPerUpdate)
                    {
                        break;
                    }

                    oEvent = m_eve.DequeueEvent();
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }
        #endregion

        #region "Events")
        /// <summary>
        /// Loads the local database file into the scene graph for the current user, then tells the
        /// owner the scene is usable.
        /// </summary>
        private void onSceneReady()
        {
            try 
	        {
                m_sceneGraph.Parse(localDb, userName);

                if (m_onSceneReadyCallback != null)
                    m_onSceneReadyCallback(this);
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// Same steps as onSceneReady, reached from process_download_db after a new file replaced
        /// the old one.
        /// </summary>
        private void onDbChanged()
        {
            try 
	        {
                m_sceneGraph.Parse(localDb, userName);

                if (m_onSceneReadyCallback != null)
                    m_onSceneReadyCallback(this);
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        private void onLoadingDbCallback(Eden.TcpClientEve.IDownloadConfiguration iDonwload)
        {
            if(m_onSceneLoadingCallback != null)
                m_onSceneLoadingCallback(this, iDonwload);
        }

        /// <summary>
        /// Sink for caught exceptions; when no error callback is set, the message is dropped.
        /// </summary>
        private void onError(string strInfo)
        {
            if (m_onErrorCallback != null)
                m_onErrorCallback(this, strInfo);
        }

        private void onInfo(string strInfo)
        {
            if (m_onInfoCallback != null)
                m_onInfoCallback(this, strInfo);
        }

        /// <summary>
        /// Applies an incoming parameter frame to every scene node registered under its UID string;
        /// e.g. parameterID 42 looks up key "42". A UID with no nodes is ignored.
        /// </summary>
        private void onFrameCallback(Eden.IFrame iFrame)
        {
            Eden.SceneGraph.Scene oScene = m_sceneGraph.scene;
            string uid = iFrame.parameterID.ToString();
            if (oScene.components.ContainsKey(uid) == true)
            {
                List<Eden.SceneGraph.Base> aNodeList = oScene.components[uid];
                for (int i=0; i<aNodeList.Count; i++)
                {
                    aNodeList[i].SetValue(iFrame);
                }
            }
        }

        /// <summary>
        /// Pausing only pauses the client. Resuming first deletes all events still queued, so
        /// Update does not replay stale ones, and then resumes.
        /// </summary>
        private void onPause(bool bPause)
        {
            try 
	        {
                if (m_eve != null)
                {
                    if (bPause == true)
                    {
                        m_eve.Pause();
                    }
                    else
                    {
                        m_eve.DeleteAllEvents();
                        m_eve.Resume();
                    }
                }
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// Receives the lookup result and saves it, together with the current serial, under the
        /// connection name so the next Start can read it. If the client still isn't connected, it
        /// tries the other address.
        /// </summary>
        private void onJalrovexServerData(string strLicenseId, string strLocalAddress, string strRemoteAddress)
        {
            try
            {
                m_licenseID = strLicenseId;
                m_localAddress = strLocalAddress;
                m_remoteAddress = strRemoteAddress;

                string strJson = "{" +
                                    "\"serial\":" + "\"" + m_serverSerial + "\"" + "," +
                                    "\"license\":" + "\"" + m_licenseID + "\"" + "," +
                                    "\"localip\":" + "\"" + m_localAddress + "\"" + "," +
                                    "\"remoteip\":" + "\"" + m_remoteAddress + "\"" +
                                "}";

                syvelin.Storage.Data.Setting.LoginResolve oData = new syvelin.Storage.Data.Setting.LoginResolve();
                oData.NAME = m_connectionName;
                oData.DATA = strJson;
                syvelin.Storage.Data.Setting.SaveLoginResolve(oData);

                if (m_eve.isReady == false)
                {
                    onTryOtherAddress();
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Acts only when both addresses are known. It stops the client and, after one second,
        /// restarts it on the address not in use, with the stored credentials and port 18000 rather
        /// than the port given to Start. If the current host matches neither address, the local one
        /// is tried.
        /// </summary>
        private void onTryOtherAddress()
        {
            try
            {
                if (string.IsNullOrEmpty(m_localAddress) == false
                    && string.IsNullOrEmpty(m_remoteAddress) == false)
                {
                    if (currentAddress == m_localAddress)
                    {
                        onInfo(string.Format("Try to reach {0}", m_remoteAddress));
                        m_eve.Stop();

                        // A due time of 1000 ms with an Infinite period fires once on a
                        // thread-pool thread. The state passed in is the previous m_timer value,
                        // which the callback disposes if set.
                        m_timer = new Timer((object state) =>
                        {
                            m_eve.Start(m_remoteAddress, 18000, m_userName, m_userPassword);
                            if (state != null) ((Timer)state).Dispose();
                        }, m_timer, 1000, Timeout.Infinite);
                    }
                    else if (currentAddress == m_remoteAddress)
                    {
                        onInfo(string.Format("Try to reach {0}", m_localAddress));
                        m_eve.Stop();

                        m_timer = new Timer((object state) =>
                        {
                            m_eve.Start(m_localAddress, 18000, m_userName, m_userPassword);
                            if (state != null) ((Timer)state).Dispose();
                        }, m_timer, 1000, Timeout.Infinite);
                    }
                    else
                    {
                        onInfo(string.Format("Try to reach {0}", m_localAddress));
                        m_eve.Stop();

                        m_timer = new Timer((object state) =>
                        {
                            m_eve.Start(m_localAddress, 18000, m_userName, m_userPassword);
                            if (state != null) ((Timer)state).Dispose();
                        }, m_timer, 1000, Timeout.Infinite);
                    }
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }
        #endregion

        #region "Management"
        /// <summary>
        /// Refreshes the server-data lookup for the new serial, then looks for a hash saved for it.
        /// If there is none, no local database has been recorded, so a download is requested when
        /// syncDb allows. Otherwise the saved hash becomes the client hash.
        /// </summary>
        private void onSerialServerChanged() //called only when receive information about serial number.
        {
            try
            {
                GetJalrovexServerData(m_serverSerial);
                syvelin.Storage.Data.Setting.LocalDbMb5 oList = syvelin.Storage.Data.Setting.LoadLocalDbMd5(m_serverSerial);
                if (oList == null)
                {
                    if (m_syncDb == true)
                    {                        
                        query_download_db();
                    }                    
                }
                else if(m_clientDbMd5.Equals(oList.MD5, StringComparison.OrdinalIgnoreCase) == false)
                {
                    m_clientDbMd5 = oList.MD5;

                }
            }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// With no saved hash it downloads. Otherwise it adopts the saved hash as the client hash,
        /// then: a server hash that differs means download; an equal hash with the .eden file
        /// missing means clear the client hash and download; an equal hash with the file present
        /// means load the scene. syncDb gates every download and the scene load.
        /// </summary>
        private void onServerDbMd5Changed()
        {
            try 
	        {
                syvelin.Storage.Data.Setting.LocalDbMb5 oList = syvelin.Storage.Data.Setting.LoadLocalDbMd5(m_serverSerial);
                if (oList == null)
                {
                    if (m_syncDb == true)
                    {
                        query_download_db();
                    }
                }
                else
                {
                    if (m_clientDbMd5.Equals(oList.MD5, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        m_clientDbMd5 = oList.MD5;
                    }

                    if (m_serverDbMd5.Equals(oList.MD5, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        if (m_syncDb == true)
                        {
                            query_download_db();
                        }
                    }
                    else if (db_exists() == false)
                    {
                        // Clearing it also makes the client/server comparison in
                        // process_download_db differ, so the freshly downloaded file is installed.
                        m_clientDbMd5 = string.Empty;
                        if (m_syncDb == true)
                        {
                            query_download_db();
                        }
                    }
                    else if (m_syncDb == true)
                    {                      
                        onSceneReady();
                    }
                }             
            }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }          
        }

        /// <summary>
        /// Payload is JSON with ready and id keys; e.g. {"ready":1,"id":7} requests the value of
        /// parameter 7. An id of 0 is ignored, and non-numeric values make Parse throw, which is
        /// reported through onError.
        /// </summary>
        private void onParameterReady(string data)
        {
            try 
	        {
                Dictionary<string, object> o = fastJSON.JSON.Parse(data) as Dictionary<string, object>;
                if (o != null)
                {
                    if (o.ContainsKey("ready") == true
                        && o.ContainsKey("id") == true)
                    {
                        if (int.Parse(o["ready"].ToString()) == 1)
                        {
                            uint uiUID = uint.Parse(o["id"].ToString());
                            if (uiUID > 0)
                            {
                                m_eve.QueryParameterValue(uiUID);
                            }
                        }                        
                    }

                    o.Clear();
                    o = null;
                }
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// Runs only while connected. The serial is requested before the hash so that, if replies
        /// come back in order, m_serverSerial is set when the hash handler looks up the saved hash
        /// and file.
        /// </summary>
        private void query_init_data()
        {
            try
            {
                if (isReady)
                {
                    m_eve.QueryServerSerial(); //at end of procedure we will have all data needed
                    m_eve.QueryClientLevel(); //to check eden DB
                    m_eve.QueryServerTimeStamp();
                    m_eve.QueryDbMd5(); //at end of procedure we will have all data needed
                }
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        /// <summary>
        /// Needs the server hash first. If the hash is unknown, it asks for it again and aborts
        /// with an error; a non-empty reply then calls onServerDbMd5Changed, which can come back
        /// here. Next it deletes any leftover serial.tmp and asks the server to download into it,
        /// passing the current client hash. Progress and completion arrive as DownloadConfiguration
        /// events.
        /// </summary>
        private void query_download_db()
        {
            try 
	        {
                if (string.IsNullOrEmpty(m_serverDbMd5))
                {
                    m_eve.QueryDbMd5(); //at end of procedure we will have all data needed
                    throw new System.Exception("Server DB Md5 if null");
                }

                string strFile = string.Format("{0}{1}{2}{3}", m_clientWorkingDirectory, Globals.DirectorySeparatorChar, m_serverSerial, ".tmp");
                if (Utility.FileExists(strFile))
                {
                    Utility.FileDelete(strFile);
                }

                m_eve.QueryDownloadConfiguration(strFile, m_clientDbMd5); //at end of procedure we will perform init_configuration
            }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// Accepts a serial only if it can be used as a single file-name component: not "." or
        /// "..", with no separators and no characters invalid in file names. Then the .eden and
        /// .tmp paths built from it name a file directly in the working directory. E.g. "A12"
        /// passes and "../x" fails. An empty name passes.
        /// </summary>
        private static bool is_file_name_part(string strName)
        {
            if (string.IsNullOrEmpty(strName))
            {
                return true;
            }

            return strName != "." && strName != ".."
                && strName.IndexOf('/') < 0 && strName.IndexOf('\\') < 0
                && strName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Any exception while checking the path counts as the file being absent.
        /// </summary>
        private bool db_exists()
        {
            bool bRes = false;
            try
            {
                bRes = Utility.FileExists(string.Format("{0}{1}{2}{3}", m_clientWorkingDirectory, Globals.DirectorySeparatorChar, m_serverSerial, ".eden"));
            }
            catch (Exception )
            {
                bRes = false;
            }

            return bRes;
        }
        #endregion

        #region "Process"
        /// <summary>
        /// Opened starts the initial queries. Too many clients and failed authentication are only
        /// reported, with no retry. Every other state, including an unreachable host, is reported
        /// and then triggers a switch to the other address.
        /// </summary>
        private void process_connection_completed(Eden.TcpClient.EState eState, object info)
        {
            try 
	        {
                switch (eState)
                {
                    case Eden.TcpClient.EState.Opened:
                        query_init_data();
                        break;
                    case Eden.TcpClient.EState.MaxClientsReached:
                    case Eden.TcpClient.EState.AuthenticationFailed:
                        {
                            onError(string.Format("{0},{1}", eState, info));
                        }
                        break;
                    case Eden.TcpClient.EState.CanNotReachTheHost:
                    default:
                        {
                            onError(string.Format("{0},{1}", eState, info));
                            onTryOtherAddress();
                        }
                        break;
                }
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }         
        }

        private void process_reconnect()
        {
            try 
	        {
                onTryOtherAddress();
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }

        /// <summary>
        /// Command replies are matched by parameterID against command codes, and only frames in
        /// Response scope update server metadata. Changes to the hash and serial start the database
        /// checks, and a reload request asks for the hash again. Any other frame is treated as a
        /// parameter value for the logic controller and the scene nodes.
        /// </summary>
        private void process_frame(Eden.IFrame iFrame)
        {
            try 
	        {
                switch (iFrame.parameterID)
                {
                    case (uint)EEveCommand.CmdQueryClientLevel:
                        if (iFrame.scope == EProtocolDataFrameScope.Response)
                        {
                            m_clientPriority = (EPriorityLevel)iFrame.GetAsUChar();
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryDbMd5:
                        if (iFrame.scope == EProtocolDataFrameScope.Response)
                        {
                            string strDbMd5 = iFrame.GetAsString();
                            // Only a changed hash starts the database check, so repeated replies
                            // with the same hash do nothing.
                            if (strDbMd5 != m_serverDbMd5)
                            {
                                m_serverDbMd5 = strDbMd5;
                                onServerDbMd5Changed();
                            }
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryServerTimeStamp:
                        if (iFrame.scope == EProtocolDataFrameScope.Response)
                        {
                            m_serverTimeStamp = iFrame.GetAsString();
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryServerSerial:
                        if (iFrame.scope == EProtocolDataFrameScope.Response)
                        {
                            string strSerial = iFrame.GetAsString();
                            // A repeat of the current serial is ignored; only a new one is
                            // validated and acted on.
                            if (strSerial != m_serverSerial)
                            {
                                // Checked before assignment, so a rejected serial never becomes
                                // part of a file path.
                                if (is_file_name_part(strSerial) == false)
                                {
                                    throw new syvelinException(EError.Failed, "Invalid server serial");
                                }

                                m_serverSerial = strSerial;
                                onSerialServerChanged();
                            }
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryServerVersion:
                        if (iFrame.scope == EProtocolDataFrameScope.Response)
                        {
                            m_serverVersion = iFrame.GetAsString();   
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryParameterReady:
                        onParameterReady(iFrame.GetAsString());
                        break;
                    case (uint)EEveCommand.CmdSystemReload:
                        m_eve.QueryDbMd5();
                        break;
                    default:
                        //pass to logic all data received from server about my client
                        m_logic.Parse(iFrame);
                        onFrameCallback(iFrame);
                        break;
                }	            
	        }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }		
        }

        /// <summary>
        /// Progress events are forwarded to the loading callback. On the final event without error,
        /// if the hashes still differ, serial.tmp replaces serial.eden, the file hash reported by
        /// the download is saved for this serial, the client hash is set to the server hash and the
        /// scene is reparsed.
        /// </summary>
        private void process_download_db(Eden.TcpClientEve.IDownloadConfiguration iDonwload)
        {
            try
            {
                if (iDonwload.isEnd == true)
                {
                    if (iDonwload.error == Eden.TcpClientEve.EError.None)
                    {
                        // If the hashes already match, the downloaded .tmp file is left in place
                        // and nothing is reloaded.
                        if (m_clientDbMd5.Equals(m_serverDbMd5, StringComparison.OrdinalIgnoreCase) == false)
                        {
                            //store a new db file if downloaded data ok
                            string strFileDb = string.Format("{0}{1}{2}{3}", m_clientWorkingDirectory, Globals.DirectorySeparatorChar, m_serverSerial, ".eden");
                            // Deleting first means the move that follows has no existing target
                            // file.
                            if (Utility.FileExists(strFileDb))
                            {
                                Utility.FileDelete(strFileDb);
                            }
                            Utility.FileMove(string.Format("{0}{1}{2}{3}", m_clientWorkingDirectory, Globals.DirectorySeparatorChar, m_serverSerial, ".tmp"), strFileDb);

                            //save new md5 for our db file
                            syvelin.Storage.Data.Setting.LocalDbMb5 oNewMd5 = new syvelin.Storage.Data.Setting.LocalDbMb5();
                            oNewMd5.MD5 = iDonwload.clientMd5File;
                            oNewMd5.SERVER = m_serverSerial;
                            syvelin.Storage.Data.Setting.SaveLocalDbMd5(oNewMd5);

                            m_clientDbMd5 = m_serverDbMd5;

                            onDbChanged();
                        }
                    }
                    else
                    {
                        onError(iDonwload.errorInfo);
                    }
                }
                else
                {
                    onLoadingDbCallback(iDonwload);
                }              
            }
            catch (Exception e)
            {
                onError(e.ToString());
            }
        }

        private void process_error(Eden.EdenEventError eventError)
        {
            try 
	        {
                onError(eventError.ToString());
            }
	        catch (Exception e)
	        {
                onError(e.ToString());
	        }
        }
        #endregion
    }
}
