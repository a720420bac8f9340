/*
 * Turns the event queue of a TcpClientEve into callbacks for its owner and keeps a local copy of
 * the gateway's configuration database in step with the server. Start resets the per-connection
 * state and opens the connection, and each Update drains at most m_maxEventsPerUpdate queued
 * events, so every callback except onStartCallback and onStopCallback runs on the thread that
 * calls Update. On the first Opened completion it queries serial, version and database md5; the
 * md5 reply runs check_db, which either declares &lt;serial&gt;.eden ready or downloads it to
 * &lt;serial&gt;.tmp, moves it into place and saves its md5. Later Opened completions only fire
 * onRefreshCallback while m_dbReady holds, and a CmdSystemReload frame clears that flag and asks
 * for the md5 again.
 */
using System;
using System.Collections.Generic;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// The plant app's driver of a gateway: it logs in through <c>TcpClientEve</c>, reads the server info, keeps the
        /// configuration file (&lt;serial&gt;.eden, md5 in the settings database) up to date and hands on what arrives.
        /// The owner calls Update once a frame.
        /// </summary>
        public class DriverEve
        {
            public delegate void PtrOnDriverCallback(DriverEve sender);
            public delegate void PtrOnConnectedCallback(DriverEve sender, TcpClient.EState eState, System.Object info);
            public delegate void PtrOnDownloadingDbCallback(DriverEve sender, TcpClientEve.IDownloadConfiguration iDownload);
            public delegate void PtrOnDbReadyCallback(DriverEve sender, string strDbFile, string strUser);
            public delegate void PtrOnErrorCallback(DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, System.Object info);
            public delegate void PtrOnFrameCallback(DriverEve sender, IFrame iFrame);

            /// <summary>
            /// Created with auto-reconnect and no-delay on; the same instance is handed to m_logic,
            /// so both send on one connection.
            /// </summary>
            private TcpClientEve m_eve = new TcpClientEve(true, true);
            private EdenLogicController m_logic = null;
            /// <summary>
            /// Caps the events handled per Update: with 5, a burst of 12 queued events takes three
            /// calls (5, 5, 2).
            /// </summary>
            private ushort m_maxEventsPerUpdate = 5;
            private string m_connectionName = string.Empty;
            private string m_user = string.Empty;
            private string m_serial = string.Empty;
            private string m_version = string.Empty;
            /// <summary>
            /// Filled by the CmdQueryDbMd5 response and compared, ignoring case, with the md5
            /// stored in the settings for this serial.
            /// </summary>
            private string m_serverDbMd5 = string.Empty;
            /// <summary>
            /// Set by db_ready and cleared by reset and CmdSystemReload; it decides whether an
            /// Opened completion starts the sync or only refreshes.
            /// </summary>
            private bool m_dbReady = false;

            public DriverEve()
            {
                m_logic = new EdenLogicController(m_eve);
            }

            #region "Properties"
            public PtrOnDriverCallback onStartCallback { get; set; }
            public PtrOnDriverCallback onStopCallback { get; set; }
            public PtrOnConnectedCallback onConnectedCallback { get; set; }
            public PtrOnDownloadingDbCallback onDonwloadingDbCallback { get; set; }
            public PtrOnDbReadyCallback onDbReadyCallback { get; set; }
            public PtrOnDriverCallback onRefreshCallback { get; set; }
            public PtrOnErrorCallback onErrorCallback { get; set; }
            public PtrOnFrameCallback onFrameCallback { get; set; }

            public IEveCommands eve { get { return m_eve; } }
            public EdenLogicController logic { get { return m_logic; } }
            /// <summary>
            /// True as soon as the command connection is Opened, which can be before the database
            /// is ready.
            /// </summary>
            public bool isReady { get { return m_eve.isReady; } }
            public string serial { get { return m_serial; } }
            public string version { get { return m_version; } }
            public string connectionName { get { return m_connectionName; } }
            public string address { get { return m_eve.commandClient.host; } }
            public ushort port { get { return m_eve.commandClient.port; } }
            /// <summary>
            /// Read from the live socket, unlike address and port, which are the values given to
            /// Start; with no connected socket it falls back to IPAddress.None.
            /// </summary>
            public string connectionAddress { get { return m_eve.commandClient.remoteAddress; } }

            public string dbFile
            {
                // GetFileName keeps only the last path part of the serial, so the file stays in
                // the user data folder: a serial "A/B1" gives "B1.eden".
                get { return Globals.DirectoryUserData + Globals.DirectorySeparatorChar + System.IO.Path.GetFileName(m_serial) + ".eden"; }
            }
            #endregion

            #region "Methods"
            public void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName)
            {
                // Clears events, messages and the sync state first, so nothing from a previous
                // connection reaches the new one and the sync starts over.
                reset();
                // Assigned through the type, so the value is shared by every DriverEve and the
                // last Start sets it.
                EdenLogicProtocol.name = strUserName + "@everemote";
                m_connectionName = strName;
                m_user = strUserName;
                m_eve.Start(strHost, usPort, strUserName, strPassword, strName);
                // Fires once the connection thread has been started, before any outcome is known.
                if (onStartCallback != null)
                    onStartCallback(this);
            }

            public void Stop()
            {
                m_eve.Stop();
                // Reset comes after the client is stopped, so events the connection threads queued
                // before stopping are dropped too.
                reset();
                if (onStopCallback != null)
                    onStopCallback(this);
            }

            public void Pause()
            {
                m_eve.Pause();
            }

            public void Resume()
            {
                // Drops what was queued before or during the pause, so after Resume the owner only
                // sees the new connection's events.
                m_eve.DeleteAllEvents();
                m_eve.Resume();
            }

            public void Update()
            {
                ushort usEvents = 0;
                // DequeueEvent returns null on an empty queue, which ends the loop; a handler's
                // exception is reported through on_error and the loop goes on with the next event.
                for (IEdenEvent oEvent = m_eve.DequeueEvent(); oEvent != null; oEvent = m_eve.DequeueEvent())
                {
                    try
                    {
                        switch (oEvent.eType)
                        {
                            case EdenEvent.EType.Completed:
                                process_completed(oEvent.eventCompleted);
                                break;
                            case EdenEvent.EType.Frame:
                                process_frame(oEvent.eventFrame.frame);
                                break;
                            case EdenEvent.EType.DownloadConfiguration:
                                process_download(oEvent.eventDownloadConfiguration.downloadData);
                                break;
                            case EdenEvent.EType.Error:
                                EdenEventError oError = oEvent.eventError;
                                on_error(oError.eClientType, oError.eState, oError.data);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Reported as a Command error with the command client's current state and
                        // the exception text as info.
                        on_error(TcpClient.EType.Command, m_eve.commandClient.state, e.ToString());
                    }

                    // Counted after each event, failed ones included; whatever is left waits for
                    // the next Update.
                    if (++usEvents >= m_maxEventsPerUpdate)
                        break;
                }
            }
            #endregion

            #region "Process"
            private void reset()
            {
                m_eve.DeleteAllEvents();
                m_logic.ClearAllMessages();
                m_serial = string.Empty;
                m_version = string.Empty;
                m_serverDbMd5 = string.Empty;
                m_dbReady = false;
            }

            private void process_completed(EdenEventCompleted oCompleted)
            {
                // Fires for every completion, refused ones included, before the outcome is handled
                // below.
                if (onConnectedCallback != null)
                    onConnectedCallback(this, oCompleted.eState, oCompleted.data);

                if (oCompleted.eState != TcpClient.EState.Opened)
                {
                    // AuthenticationFailed, MaxClientsReached and CanNotReachTheHost reach the
                    // owner both as a connection and as an error.
                    on_error(TcpClient.EType.Command, oCompleted.eState, oCompleted.data);
                }
                else if (m_dbReady)
                {
                    // After a reconnect the database is already in step, so serial, version and
                    // md5 are not asked again.
                    if (onRefreshCallback != null)
                        onRefreshCallback(this);
                }
                else
                {
                    // The serial is queued before the md5 because check_db, run on the md5 reply,
                    // builds the file names and the settings lookup from m_serial and relies on
                    // that reply having been handled first.
                    m_eve.QueryServerSerial();
                    m_eve.QueryServerVersion();
                    m_eve.QueryDbMd5();
                }
            }

            private void process_frame(IFrame iFrame)
            {
                // Replies to the three startup queries are consumed here and never reach m_logic
                // or onFrameCallback.
                if (iFrame.scope == EProtocolDataFrameScope.Response)
                {
                    switch ((EEveCommand)iFrame.parameterID)
                    {
                        case EEveCommand.CmdQueryServerSerial:
                            m_serial = iFrame.GetAsString();
                            return;
                        case EEveCommand.CmdQueryServerVersion:
                            m_version = iFrame.GetAsString();
                            return;
                        case EEveCommand.CmdQueryDbMd5:
                            m_serverDbMd5 = iFrame.GetAsString();
                            check_db();
                            return;
                    }
                }

                switch ((EEveCommand)iFrame.parameterID)
                {
                    case EEveCommand.CmdSystemReload:
                        // Marks the database stale and asks for the md5 again, so check_db runs
                        // anew and may download a fresh copy.
                        m_dbReady = false;
                        m_eve.QueryDbMd5();
                        break;
                    case EEveCommand.CmdQueryParameterReady:
                        Dictionary<string, object> o = fastJSON.JSON.Parse(iFrame.GetAsString()) as Dictionary<string, object>;
                        // Expects a JSON object such as {"id":12,"ready":1}, which queries the
                        // value of parameter 12; other objects are ignored, and a non-numeric
                        // value throws into Update's catch.
                        if (o != null && o.ContainsKey("id") && o.ContainsKey("ready") && int.Parse(o["ready"].ToString()) == 1)
                            m_eve.QueryParameterValue(uint.Parse(o["id"].ToString()));
                        break;
                    default:
                        // Every other frame, responses to other queries included, goes to the
                        // logic controller first and then to the owner.
                        m_logic.Parse(iFrame);
                        if (onFrameCallback != null)
                            onFrameCallback(this, iFrame);
                        break;
                }
            }

            private void check_db()
            {
                syvelin.Storage.Data.Setting.LocalDbMb5 oMd5 = syvelin.Storage.Data.Setting.LoadLocalDbMd5(m_serial);
                // The local copy is used only when the stored md5 matches the server's, ignoring
                // case, and the file still exists.
                if (oMd5 != null && oMd5.MD5.Equals(m_serverDbMd5, StringComparison.OrdinalIgnoreCase) && Utility.FileExists(dbFile))
                {
                    db_ready();
                }
                else
                {
                    // Downloads next to the database file, so the current copy stays in place
                    // until a download succeeds.
                    string strTmp = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + System.IO.Path.GetFileName(m_serial) + ".tmp";
                    // Sends the stored md5 when there is one, otherwise the same value
                    // QueryDownloadConfiguration uses by default.
                    m_eve.QueryDownloadConfiguration(strTmp, oMd5 != null ? oMd5.MD5 : "00000000000000000000000000000000");
                }
            }

            private void process_download(TcpClientEve.IDownloadConfiguration iDownload)
            {
                // Fires for each progress event and for the final one, failed or not.
                if (onDonwloadingDbCallback != null)
                    onDonwloadingDbCallback(this, iDownload);

                if (iDownload.isEnd == false)
                    return;

                // On failure the database file, the stored md5 and m_dbReady are left as they
                // were.
                if (iDownload.error != TcpClientEve.EError.None)
                {
                    on_error(TcpClient.EType.Command, m_eve.commandClient.state, iDownload.errorInfo);
                    return;
                }

                // The old file is deleted first, so the moved download replaces it.
                if (Utility.FileExists(dbFile))
                    Utility.FileDelete(dbFile);
                Utility.FileMove(iDownload.clientFile, dbFile);

                // Stores the md5 computed from the downloaded file, so the next check_db can
                // compare it with the server's.
                syvelin.Storage.Data.Setting.LocalDbMb5 oMd5 = new syvelin.Storage.Data.Setting.LocalDbMb5();
                oMd5.SERVER = m_serial;
                oMd5.MD5 = iDownload.clientMd5File;
                syvelin.Storage.Data.Setting.SaveLocalDbMd5(oMd5);
                db_ready();
            }

            private void db_ready()
            {
                // Set before the callback, so an Opened completion after a reconnect only
                // refreshes.
                m_dbReady = true;
                if (onDbReadyCallback != null)
                    onDbReadyCallback(this, dbFile, m_user);
            }

            private void on_error(TcpClient.EType eType, TcpClient.EState eState, System.Object info)
            {
                // Errors are dropped when no callback is set.
                if (onErrorCallback != null)
                    onErrorCallback(this, eType, eState, info);
            }
            #endregion
        }
    }
}
