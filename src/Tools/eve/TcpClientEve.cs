/*
 * Wraps a command TcpClient whose callbacks, running on the connection thread, become IEdenEvent
 * objects on a concurrent queue that the owner drains with DequeueEvent. Queries build a Read
 * frame on the command's id, value sends a Write or Physical frame on the parameter's uid, and
 * both go to the client's send queue. A configuration download is kept in m_download: the
 * request's reply gives the server md5, then the size is asked, then data at the received offset
 * until the file is complete and its md5 is checked; while it runs, its replies are taken off the
 * frame stream and reported as download events. A lost connection queues error and reconnect
 * events and, with auto-reconnect, restarts the client after one second, retrying every second
 * while the host stays unreachable. Stop, Pause, Resume, the callbacks and the reconnect timer
 * share a lock on this object.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// The Eve commands over a command <c>TcpClient</c>: a reader thread turns what arrives into <c>IEdenEvent</c>s
        /// on a queue that the owner drains (DequeueEvent) from its update loop.
        /// Configuration download: Read 1010006 (client md5) is answered with the server md5, Read 1010026 with the
        /// size (UInt), Read 1010027 (UInt offset) with the next block (BinaryData), written to the destination file.
        /// </summary>
        public class TcpClientEve : IEveCommands
        {
            public enum EError
            {
                None,
                Failed,
                Md5Mismatch
            }

            public interface IDownloadConfiguration
            {
                bool isEnd { get; }
                EError error { get; }
                string errorInfo { get; }
                uint serverBytes { get; }
                uint receivedBytes { get; }
                float percentage { get; }
                string clientFile { get; }
                string clientMd5File { get; }
                string serverMd5File { get; }
                IDownloadConfiguration Clone();
            }

            private class DownloadConfiguration : IDownloadConfiguration
            {
                public bool isEnd { get; set; }
                public EError error { get; set; }
                public string errorInfo { get; set; }
                public uint serverBytes { get; set; }
                public uint receivedBytes { get; set; }
                /// <summary>
                /// A share of the total: 300000 of 1200000 bytes gives 0.25; with no known size it
                /// is 1 once ended and 0 before.
                /// </summary>
                public float percentage { get { return serverBytes == 0 ? (isEnd ? 1.0f : 0.0f) : (float)receivedBytes / serverBytes; } }
                public string clientFile { get; set; }
                public string clientMd5File { get; set; }
                public string serverMd5File { get; set; }

                public IDownloadConfiguration Clone()
                {
                    // A shallow copy; every member is a value or an immutable string.
                    return (IDownloadConfiguration)MemberwiseClone();
                }
            }

            private TcpClient m_command;
            private bool m_autoReconnect;
            private bool m_started = false;
            private bool m_paused = false;
            /// <summary>
            /// True from a lost connection until the next completion that is not
            /// CanNotReachTheHost.
            /// </summary>
            private bool m_reconnecting = false;
            /// <summary>
            /// The one pending reconnect; a timer that finds another value here when it fires does
            /// nothing.
            /// </summary>
            private Timer m_reconnectTimer = null;
            private ConcurrentQueue<IEdenEvent> m_events = new ConcurrentQueue<IEdenEvent>();
            /// <summary>
            /// Non-null only while a download runs; download() uses it to decide whether a frame
            /// belongs to the download.
            /// </summary>
            private DownloadConfiguration m_download = null;

            /// <param name="bAutoReconnect">Connects again to the same host when an opened connection is lost.</param>
            /// <param name="bNoDelay">Sends each frame at once (no Nagle).</param>
            public TcpClientEve(bool bAutoReconnect, bool bNoDelay)
            {
                m_autoReconnect = bAutoReconnect;
                // The callbacks are set once here and called by the client from its connection
                // thread.
                m_command = new TcpClient(TcpClient.EType.Command, bNoDelay);
                m_command.onCompletedCallback = onCompleted;
                m_command.onErrorCallback = onLost;
                m_command.onFrameCallback = onFrame;
            }

            #region "Properties"
            public ITcpClient commandClient
            {
                get { return m_command; }
            }

            public bool isReady
            {
                get { return m_command.state == TcpClient.EState.Opened; }
            }
            #endregion

            #region "Connection"
            /// <param name="strName">The connection name sent at login; null keeps the previous one.</param>
            public void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName = null)
            {
                Stop();
                m_started = true;
                // A null name reuses the name of the client's previous Start.
                m_command.Start(strHost, usPort, strUserName, strPassword, strName ?? m_command.name);
            }

            public void Stop()
            {
                lock (this)
                {
                    m_started = false;
                    m_paused = false;
                    // The timer is cancelled before the client stops, so it cannot start the
                    // client again.
                    cancel_reconnect();
                    m_command.Stop();
                    // A running download is dropped without a final event.
                    m_download = null;
                }
            }

            public void Pause()
            {
                lock (this)
                {
                    // Like Stop, but m_started stays set, so Resume knows whether to reconnect.
                    m_paused = true;
                    cancel_reconnect();
                    m_command.Stop();
                    m_download = null;
                }
            }

            public void Resume()
            {
                lock (this)
                {
                    // Reconnects only when paused after a Start; Resume without Pause does
                    // nothing, and restart reuses the stored host, port, user, password and name.
                    if (m_paused && m_started)
                    {
                        restart();
                    }
                    m_paused = false;
                }
            }

            public IEdenEvent DequeueEvent()
            {
                IEdenEvent oEvent = null;
                m_events.TryDequeue(out oEvent);
                return oEvent;
            }

            public void DeleteAllEvents()
            {
                m_events.Clear();
            }
            #endregion

            #region "IEveCommands"
            public void AddFrameToQueue(IFrame iFrame)
            {
                m_command.AddFrameToQueue(iFrame);
            }

            public void QueryParametersUID() { query(EEveCommand.CmdQueryParametersUID); }
            /// <summary>
            /// Unlike the queries, the frame's parameter id is the uid itself, with no payload.
            /// </summary>
            public void QueryParameterValue(uint uid) { send(frame(EProtocolDataFrameScope.Read, uid)); }
            public void QueryParameterConfiguration(uint uid) { query(EEveCommand.CmdQueryParameterConfiguration, uid); }
            public void QueryParameterSettings(uint uid) { query(EEveCommand.CmdQueryParameterSettings, uid); }
            public void QueryParameterUIConfiguration(uint uid) { query(EEveCommand.CmdQueryParameterUIConfiguration, uid); }
            public void QueryUserUI(string strUserName = "") { query(EEveCommand.CmdQueryUserUI, strUserName); }
            /// <summary>
            /// The same command as QueryUserUI but in Write scope, carrying the user and the XML as
            /// a JSON object.
            /// </summary>
            public void QuerySendUserUI(string strUserName, string strXMLUI) { query(EEveCommand.CmdQueryUserUI, json("user", strUserName, "ui", strXMLUI), EProtocolDataFrameScope.Write); }
            public void QueryDbMd5() { query(EEveCommand.CmdQueryDbMd5); }
            public void QueryDbMaxSize() { query(EEveCommand.CmdQueryDbMaxSize); }
            public void QueryClientLevel() { query(EEveCommand.CmdQueryClientLevel); }
            public void QueryFolderCreate(string strFolder) { query(EEveCommand.CmdQueryFolderCreate, strFolder); }
            public void QueryFolderDelete(string strFolder) { query(EEveCommand.CmdQueryFolderDelete, strFolder); }
            public void QueryFileCreate(string strFile) { query(EEveCommand.CmdQueryFileCreate, strFile); }
            public void QueryFileDelete(string strFile) { query(EEveCommand.CmdQueryFileDelete, strFile); }
            public void QueryFileMd5(string strFile) { query(EEveCommand.CmdQueryFileMd5, strFile); }
            public void QueryDbChange(string strMd5ServerFile, string strServerFile) { query(EEveCommand.CmdQueryDbChange, json("md5", strMd5ServerFile, "file", strServerFile)); }
            public void QueryServerSerial() { query(EEveCommand.CmdQueryServerSerial); }
            public void QueryServerVersion() { query(EEveCommand.CmdQueryServerVersion); }
            public void QueryParameterReady(uint uid) { query(EEveCommand.CmdQueryParameterReady, uid); }
            public void QueryClientsCount() { query(EEveCommand.CmdQueryClientsCount); }
            public void QueryServerTimeStamp() { query(EEveCommand.CmdQueryServerTimeStamp); }
            public void QueryExecuteCommandLine(string strCommand) { query(EEveCommand.CmdQueryExecuteCommandLine, strCommand); }
            public void QueryFileAppendData(string strDestinationFile, string strSourceFile, int offset, int blockSize) { query(EEveCommand.CmdQueryFileAppendData, json("destination", strDestinationFile, "source", strSourceFile, "offset", offset, "size", blockSize)); }
            public void QueryEnableRawBusMessage() { query(EEveCommand.CmdEdenRawBusMessage); }

            public void QueryDownloadConfiguration(string strFileDestination, string strMd5Configuration = "00000000000000000000000000000000")
            {
                lock (this)
                {
                    // Replaces any running download; the new one starts at 0 received bytes.
                    m_download = new DownloadConfiguration();
                    m_download.clientFile = strFileDestination;
                    m_download.clientMd5File = strMd5Configuration;
                    m_download.errorInfo = string.Empty;
                    m_download.serverMd5File = string.Empty;
                    // Sent under the lock so that download(), which takes the same lock, sees
                    // m_download set when the reply arrives.
                    query(EEveCommand.CmdQueryDownloadConfiguration, strMd5Configuration);
                }
            }

            public void QueryUploadConfiguration(string strFileSource, int blockSize = 524288)
            {
                throw new syvelinException(syvelin.EError.NotImplemented, "Upload of a configuration is not supported");
            }

            public void SendBroadcastMessage(string strMessage, EPriorityLevel eLevel)
            {
                // The message is XML-escaped and the priority is written as its integer value.
                query(EEveCommand.CmdEdenMessage, "<msg level=\"" + (int)eLevel + "\">" + System.Security.SecurityElement.Escape(strMessage) + "</msg>", EProtocolDataFrameScope.Write);
            }

            public void SendBroadcastData(string strData) { query(EEveCommand.CmdBroadcastData, strData, EProtocolDataFrameScope.Write); }

            public void SendEnableRawBusMessage(bool bEnable)
            {
                // Unlike QueryEnableRawBusMessage, a Write frame carrying the flag as a bool.
                Frame oFrame = frame(EProtocolDataFrameScope.Write, (uint)EEveCommand.CmdEdenRawBusMessage);
                oFrame.SetAsBool(bEnable);
                send(oFrame);
            }

            public void SendParameterValueAsFrame(IFrame iFrame) { send(iFrame); }

            public void SendParameterValueAsByte(uint uid, byte val, bool bPhysical = false)
            {
                Frame oFrame = frame(scope(bPhysical), uid);
                oFrame.SetAsUChar(val);
                send(oFrame);
            }

            public void SendParameterValueAsFloat(uint uid, float val, bool bPhysical = false)
            {
                Frame oFrame = frame(scope(bPhysical), uid);
                oFrame.SetAsFloat(val);
                send(oFrame);
            }

            public void SendParameterValueAsUint(uint uid, uint val, bool bPhysical = false)
            {
                Frame oFrame = frame(scope(bPhysical), uid);
                oFrame.SetAsUInt(val);
                send(oFrame);
            }

            public void SendParameterValueAsString(uint uid, string val, bool bPhysical = false)
            {
                Frame oFrame = frame(scope(bPhysical), uid);
                oFrame.SetAsString(val);
                send(oFrame);
            }

            public void SendParameterValueAsArray(uint uid, byte[] val, bool bPhysical = false)
            {
                Frame oFrame = frame(scope(bPhysical), uid);
                oFrame.SetAsData(val);
                send(oFrame);
            }
            #endregion

            #region "Frames"
            private static Frame frame(EProtocolDataFrameScope eScope, uint uid)
            {
                Frame oFrame = new Frame();
                oFrame.SetFrameScope(eScope);
                oFrame.SetParameterID(uid);
                return oFrame;
            }

            private static EProtocolDataFrameScope scope(bool bPhysical)
            {
                return bPhysical ? EProtocolDataFrameScope.Physical : EProtocolDataFrameScope.Write;
            }

            /// <summary>
            /// Takes alternating keys and values: json("md5","ab","file","c") gives
            /// {"md5":"ab","file":"c"}; a trailing key without a value is ignored, and a repeated
            /// key keeps its last value.
            /// </summary>
            private static string json(params object[] aPairs)
            {
                System.Collections.Generic.Dictionary<string, object> o = new System.Collections.Generic.Dictionary<string, object>();
                for (int i = 0; i + 1 < aPairs.Length; i += 2)
                {
                    o[aPairs[i].ToString()] = aPairs[i + 1];
                }
                return System.Text.Json.JsonSerializer.Serialize(o);
            }

            private void send(IFrame iFrame)
            {
                m_command.AddFrameToQueue(iFrame);
            }

            private void query(EEveCommand eCommand)
            {
                // Read frames on the command's id; the overloads below add a UInt or string
                // payload.
                send(frame(EProtocolDataFrameScope.Read, (uint)eCommand));
            }

            private void query(EEveCommand eCommand, uint uid)
            {
                Frame oFrame = frame(EProtocolDataFrameScope.Read, (uint)eCommand);
                oFrame.SetAsUInt(uid);
                send(oFrame);
            }

            private void query(EEveCommand eCommand, string strValue, EProtocolDataFrameScope eScope = EProtocolDataFrameScope.Read)
            {
                Frame oFrame = frame(eScope, (uint)eCommand);
                oFrame.SetAsString(strValue);
                send(oFrame);
            }
            #endregion

            #region "Process"
            private void enqueue(IEdenEvent oEvent)
            {
                m_events.Enqueue(oEvent);
            }

            private void restart()
            {
                // Uses the values stored by the client's last Start.
                m_command.Start(m_command.host, m_command.port, m_command.user, m_command.password, m_command.name);
            }

            private void cancel_reconnect()
            {
                m_reconnecting = false;
                if (m_reconnectTimer != null)
                {
                    m_reconnectTimer.Dispose();
                    m_reconnectTimer = null;
                }
            }

            private void reconnect_later()
            {
                Timer oTimer = null;
                // A one-shot timer, 1000 ms and no period; its callback restarts the client only
                // if it is still the current timer, so a cancelled or replaced timer has no
                // effect.
                oTimer = new Timer((object state) =>
                {
                    lock (this)
                    {
                        if (m_reconnectTimer == oTimer)
                        {
                            m_reconnectTimer = null;
                            restart();
                        }
                    }
                }, null, 1000, Timeout.Infinite);
                // Both callers hold the lock, so the callback, which takes the same lock, cannot
                // check this field before it is assigned.
                m_reconnectTimer = oTimer;
            }

            private void onCompleted(ITcpClient sender, object oInfo)
            {
                lock (this)
                {
                    // While reconnecting, an unreachable host schedules another attempt a second
                    // later without reporting it; any other outcome ends reconnecting and is
                    // reported.
                    if (m_reconnecting && sender.state == TcpClient.EState.CanNotReachTheHost)
                    {
                        reconnect_later();
                        return;
                    }
                    m_reconnecting = false;
                }
                enqueue(new EdenEventCompleted(sender.state, oInfo));
            }

            private void onLost(ITcpClient sender, object oInfo)
            {
                lock (this)
                {
                    if (m_download != null)
                    {
                        // A lost connection ends a running download as Failed, with the connection
                        // info as its message.
                        end_download(EError.Failed, oInfo.ToString());
                    }
                    enqueue(new EdenEventError(sender.type, sender.state, oInfo));
                    // The error is queued before the reconnect event, so the owner sees them in
                    // that order.
                    enqueue(new EdenEventReconnect());
                    if (m_autoReconnect)
                    {
                        m_reconnecting = true;
                        reconnect_later();
                    }
                }
            }

            private void onFrame(ITcpClient sender, IFrame iFrame)
            {
                // Frames that belong to the download are not passed on as frame events.
                if (download(iFrame) == false)
                {
                    enqueue(new EdenEventFrame(iFrame));
                }
            }

            private bool download(IFrame iFrame)
            {
                lock (this)
                {
                    // Only Response frames are checked, and only while a download runs; everything
                    // else passes through.
                    if (m_download == null || iFrame.scope != EProtocolDataFrameScope.Response)
                    {
                        return false;
                    }

                    try
                    {
                        switch ((EEveCommand)iFrame.parameterID)
                        {
                            case EEveCommand.CmdQueryDownloadConfiguration:
                                m_download.serverMd5File = iFrame.GetAsString();
                                query(EEveCommand.CmdQueryFileSize);
                                break;
                            case EEveCommand.CmdQueryFileSize:
                                m_download.serverBytes = iFrame.GetAsUInt();
                                // Creates or empties the destination file before the data is
                                // appended.
                                File.WriteAllBytes(m_download.clientFile, new byte[0]);
                                download_next();
                                break;
                            case EEveCommand.CmdQueryFileData:
                                // Each reply is expected to be a byte array appended at the end of
                                // the file; any other payload throws and ends the download as
                                // Failed.
                                byte[] aData = (byte[])iFrame.GetAsObject();
                                using (FileStream oFile = new FileStream(m_download.clientFile, FileMode.Append))
                                {
                                    oFile.Write(aData, 0, aData.Length);
                                }
                                // This count is the offset of the next request: with 500000-byte
                                // replies of a 1200000-byte file the offsets are 0, 500000 and
                                // 1000000, then the file is complete.
                                m_download.receivedBytes += (uint)aData.Length;
                                download_next();
                                break;
                            default:
                                return false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception, from the file or the payload, ends the download as
                        // Failed; the frame still counts as handled.
                        end_download(EError.Failed, e.Message);
                    }
                    return true;
                }
            }

            private void download_next()
            {
                // A progress event precedes each request; a zero size goes straight to the md5
                // check.
                if (m_download.receivedBytes < m_download.serverBytes)
                {
                    enqueue(new EdenEventDownloadConfiguration(m_download));
                    query(EEveCommand.CmdQueryFileData, m_download.receivedBytes);
                }
                else
                {
                    // The md5 of the whole file as lowercase hex, compared ignoring case;
                    // DriverEve saves this value once the download succeeds.
                    m_download.clientMd5File = Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(m_download.clientFile)));
                    if (m_download.clientMd5File.Equals(m_download.serverMd5File, StringComparison.OrdinalIgnoreCase))
                    {
                        end_download(EError.None, string.Empty);
                    }
                    else
                    {
                        end_download(EError.Md5Mismatch, "Md5 of " + m_download.clientFile + " is not " + m_download.serverMd5File);
                    }
                }
            }

            private void end_download(EError eError, string strInfo)
            {
                // The final event for the owner; clearing m_download makes later frames pass
                // through as ordinary frames.
                m_download.isEnd = true;
                m_download.error = eError;
                m_download.errorInfo = strInfo;
                enqueue(new EdenEventDownloadConfiguration(m_download));
                m_download = null;
            }
            #endregion
        }
    }
}
