/*
 * Runs one gateway connection per Start: a connection thread connects, for Command clients sends
 * the login frame and reads the answer, reports the outcome through onCompletedCallback, then
 * starts a writer thread that drains the frame queue while it reads frames into onFrameCallback.
 * Each thread keeps the socket and queue it was started with, and set_state only changes the state
 * while that socket is still the current one, so threads that outlive Stop or a restart end
 * without reporting. Frames queued before the connection opens wait in the queue; Stop, a refused
 * login or a lost connection completes it, after which AddFrameToQueue drops frames. All callbacks
 * run on the connection thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A tcp/ip client of the gateway: it connects, logs in and exchanges frames on its own threads.
        /// Login (Command clients): a CharString frame, scope Write, parameter EEdenSystemParameters.Application,
        /// {"user":"...","password":"...","name":"..."}; the gateway answers a UChar Response frame on the same
        /// parameter holding the EState (Opened, AuthenticationFailed or MaxClientsReached).
        /// DeviceInput clients send frames with no login.
        /// </summary>
        public class TcpClient : ITcpClient
        {
            public enum EType
            {
                Command,
                DeviceInput
            }

            public enum EState
            {
                Closed,
                Connecting,
                Opened,
                AuthenticationFailed,
                MaxClientsReached,
                CanNotReachTheHost,
                ConnectionLost
            }

            public delegate void PtrOnCompletedCallback(ITcpClient sender, object oInfo);
            public delegate void PtrOnFrameCallback(ITcpClient sender, IFrame iFrame);

            /// <summary>
            /// Shared by all instances; each constructor takes the next value, so the first client
            /// gets uid 1.
            /// </summary>
            private static uint s_uid = 0;

            private EType m_eType;
            private EState m_eState = EState.Closed;
            private uint m_uid;
            private string m_user = string.Empty;
            private string m_password = string.Empty;
            private string m_name = string.Empty;
            private string m_host = string.Empty;
            private ushort m_port = 0;
            private bool m_noDelay = false;
            private Socket m_socket = null;
            /// <summary>
            /// Replaced at each Start; frames added before the first Start go into this queue,
            /// which Start's call to Stop completes and replaces, so they are never sent.
            /// </summary>
            private BlockingCollection<IFrame> m_queue = new BlockingCollection<IFrame>();

            public TcpClient(EType eType, bool bNoDelay = false)
            {
                m_eType = eType;
                m_noDelay = bNoDelay;
                m_uid = ++s_uid;
            }

            #region "Properties"
            /// <summary>Called once a connection is opened or refused (state Opened, AuthenticationFailed, MaxClientsReached, CanNotReachTheHost).</summary>
            public PtrOnCompletedCallback onCompletedCallback { get; set; }
            /// <summary>Called when an opened connection is lost (state ConnectionLost).</summary>
            public PtrOnCompletedCallback onErrorCallback { get; set; }
            public PtrOnFrameCallback onFrameCallback { get; set; }

            public EType type { get { return m_eType; } }
            public string user { get { return m_user; } }
            public string password { get { return m_password; } }
            public string name { get { return m_name; } }
            public string host { get { return m_host; } }
            public ushort port { get { return m_port; } }
            public EState state { get { return m_eState; } }
            public uint uid { get { return m_uid; } }

            public string localAddress { get { return endpoint(true).Address.ToString(); } }
            public ushort localPort { get { return (ushort)endpoint(true).Port; } }
            public string remoteAddress { get { return endpoint(false).Address.ToString(); } }
            public ushort remotePort { get { return (ushort)endpoint(false).Port; } }
            #endregion

            #region "Methods"
            public void Start(string strHost, ushort usPort, string strUser = "", string strPassword = "", string strName = "")
            {
                // Closes any previous socket first; its threads then fail their reads or writes
                // and set_state ignores them because the socket is no longer current.
                Stop();
                lock (this)
                {
                    m_host = strHost;
                    m_port = usPort;
                    m_user = strUser;
                    m_password = strPassword;
                    m_name = strName;
                    m_eState = EState.Connecting;
                    // A new socket each time, since a closed Socket cannot be connected again.
                    m_socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                    m_queue = new BlockingCollection<IFrame>();

                    // Local copies, so the thread works on its own socket and queue even after a
                    // later Start replaces the fields.
                    Socket oSocket = m_socket;
                    BlockingCollection<IFrame> oQueue = m_queue;
                    Thread oThread = new Thread(() => run(oSocket, oQueue, strHost, usPort));
                    oThread.IsBackground = true;
                    oThread.Start();
                }
            }

            public void Stop()
            {
                lock (this)
                {
                    if (m_socket != null)
                    {
                        m_socket.Close();
                        m_socket = null;
                    }
                    // Completing the queue ends the writer's consuming loop and turns later
                    // AddFrameToQueue calls into no-ops.
                    m_queue.CompleteAdding();
                    m_eState = EState.Closed;
                }
            }

            /// <summary>Queues a frame; it is sent once the connection is opened.</summary>
            public void AddFrameToQueue(IFrame iFrame)
            {
                lock (this)
                {
                    // Frames added to a completed queue are dropped without notice.
                    if (!m_queue.IsAddingCompleted)
                    {
                        m_queue.Add(iFrame);
                    }
                }
            }

            public static IFrame ReadFrame(Stream oStream)
            {
                // The fixed-size header is read first; SetFromHeader returns non-zero for a bad
                // header, and only frames that are not small carry dataSize more bytes, read into
                // the buffer right after the header.
                byte[] aHeader = new byte[Frame.headerSize];
                oStream.ReadExactly(aHeader, 0, aHeader.Length);

                Frame oFrame = new Frame();
                if (oFrame.SetFromHeader(aHeader) != 0)
                {
                    throw new InvalidDataException("Invalid frame header");
                }
                if (!oFrame.isSmall)
                {
                    oStream.ReadExactly(oFrame.bufferPtr, (int)Frame.headerSize, (int)oFrame.dataSize);
                }
                return oFrame;
            }

            public static void WriteFrame(Stream oStream, IFrame iFrame)
            {
                // Sends the whole buffer, header and data, bufferSize bytes.
                oStream.Write(iFrame.bufferPtr, 0, (int)iFrame.bufferSize);
            }
            #endregion

            #region "Process"
            private void run(Socket oSocket, BlockingCollection<IFrame> oQueue, string strHost, ushort usPort)
            {
                // Any exception before the login answer leaves this state, so a failed login
                // exchange is also reported as CanNotReachTheHost.
                EState eState = EState.CanNotReachTheHost;
                // The outcome's info: "gateway:4000" on success, with the exception message
                // appended on failure.
                object oInfo = strHost + ":" + usPort;
                NetworkStream oStream = null;
                try
                {
                    oSocket.Connect(strHost, usPort);
                    oSocket.NoDelay = m_noDelay;
                    oStream = new NetworkStream(oSocket);
                    eState = m_eType == EType.Command ? EState.CanNotReachTheHost : EState.Opened;

                    if (m_eType == EType.Command)
                    {
                        Frame oLogin = new Frame();
                        oLogin.SetFrameScope(EProtocolDataFrameScope.Write);
                        oLogin.SetParameterID(EEdenSystemParameters.Application);
                        // Each field is escaped, so quotes or control characters in the
                        // credentials cannot break the JSON.
                        oLogin.SetAsString("{\"user\":\"" + json_escape(m_user) + "\",\"password\":\"" + json_escape(m_password) + "\",\"name\":\"" + json_escape(m_name) + "\"}");
                        WriteFrame(oStream, oLogin);
                        // The answer's byte is cast straight to EState by enum order: 2 gives
                        // Opened, 3 AuthenticationFailed, 4 MaxClientsReached.
                        eState = (EState)ReadFrame(oStream).GetAsUChar();
                    }
                }
                catch (Exception e)
                {
                    oInfo = oInfo + " " + e.Message;
                }

                // False when Stop or a new Start replaced the socket meanwhile; the thread ends
                // quietly, as Stop has already closed it.
                if (set_state(oSocket, eState) == false)
                {
                    return;
                }

                // Called after the state is stored, so the callback reads the outcome from
                // sender.state.
                if (onCompletedCallback != null)
                {
                    onCompletedCallback(this, oInfo);
                }

                if (eState != EState.Opened)
                {
                    // A refused or failed connection completes its queue and closes the socket;
                    // set_state has already cleared m_socket.
                    oQueue.CompleteAdding();
                    oSocket.Close();
                    return;
                }

                // A separate writer, so sending never waits behind the blocking reads below.
                Thread oWriter = new Thread(() => write(oSocket, oStream, oQueue));
                oWriter.IsBackground = true;
                oWriter.Start();

                try
                {
                    // Ends only by an exception: a closed socket, the end of the stream or an
                    // invalid header.
                    while (true)
                    {
                        IFrame iFrame = ReadFrame(oStream);
                        if (onFrameCallback != null)
                        {
                            onFrameCallback(this, iFrame);
                        }
                    }
                }
                catch (Exception e)
                {
                    oInfo = oInfo + " " + e.Message;
                }

                // Completing the queue ends the writer; ConnectionLost is stored and reported only
                // if this socket is still current, so Stop never produces a lost-connection
                // callback.
                oQueue.CompleteAdding();
                oSocket.Close();
                if (set_state(oSocket, EState.ConnectionLost) && onErrorCallback != null)
                {
                    onErrorCallback(this, oInfo);
                }
            }

            private void write(Socket oSocket, NetworkStream oStream, BlockingCollection<IFrame> oQueue)
            {
                try
                {
                    // Blocks until a frame arrives or the queue is completed, and sends frames in
                    // the order they were added.
                    foreach (IFrame iFrame in oQueue.GetConsumingEnumerable())
                    {
                        WriteFrame(oStream, iFrame);
                    }
                }
                catch (Exception)
                {
                    oSocket.Close(); //the reader ends and notifies the lost connection
                }
            }

            private bool set_state(Socket oSocket, EState eState)
            {
                lock (this)
                {
                    // Compared by reference: each Start creates a new Socket, so a mismatch
                    // identifies a thread of an older connection.
                    if (m_socket != oSocket)
                    {
                        return false; //stopped or restarted meanwhile
                    }
                    if (eState != EState.Opened)
                    {
                        // Every state but Opened clears the socket, so a later Stop has nothing to
                        // close and the endpoint properties fall back.
                        m_socket = null;
                    }
                    m_eState = eState;
                    return true;
                }
            }

            private static string json_escape(string s)
            {
                StringBuilder oBuilder = new StringBuilder();
                foreach (char c in s ?? string.Empty)
                {
                    if (c == '"' || c == '\\')
                    {
                        oBuilder.Append('\\').Append(c);
                    }
                    else if (c < ' ')
                    {
                        oBuilder.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        oBuilder.Append(c);
                    }
                }
                return oBuilder.ToString();
            }

            private IPEndPoint endpoint(bool bLocal)
            {
                // Read once into a local; with no socket, or a socket without endpoints, the
                // exception gives IPAddress.None and port 0.
                Socket oSocket = m_socket;
                try
                {
                    IPEndPoint oEndPoint = (IPEndPoint)(bLocal ? oSocket.LocalEndPoint : oSocket.RemoteEndPoint);
                    // A socket made with this constructor can be dual-mode IPv6, so an IPv4 peer
                    // shows up as an IPv4-mapped address and is reported in its IPv4 form.
                    return new IPEndPoint(oEndPoint.Address.IsIPv4MappedToIPv6 ? oEndPoint.Address.MapToIPv4() : oEndPoint.Address, oEndPoint.Port);
                }
                catch (Exception)
                {
                    return new IPEndPoint(IPAddress.None, 0);
                }
            }
            #endregion
        }
    }
}
