/*
 * SetGateway stores the host and port and starts the client at once; a later Start on its own
 * reconnects to the stored address. Each Send method builds one frame through frame, sets its
 * payload and adds it to the client's queue, and the client does the sending. The Send methods
 * never check whether the client has been started.
 */
using System;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// Sends mouse and keyboard actions to the gateway's device input port. Each action is one frame, scope Write,
        /// whose parameter ID is the <c>EDeviceInputAction</c>: mouse buttons carry UChar 0, MouseMove and MouseScroll
        /// two floats (dx, dy) as BinaryData, KeyboardString the text as CharString, KeyboardVirtualKey the key as UShort.
        /// </summary>
        public class TcpClientDeviceInput
        {
            private TcpClient m_client = new TcpClient(TcpClient.EType.DeviceInput, true);
            private string m_host = string.Empty;
            /// <summary>
            /// Zero until SetGateway stores a port.
            /// </summary>
            private ushort m_port = 0;

            public void SetGateway(string strHost, ushort usPort, string strProtocol)
            {
                m_host = strHost;
                m_port = usPort;
                Start();
            }

            public void Start()
            {
                // With no host stored yet, Start does nothing, so calling it before SetGateway has
                // no effect.
                if (string.IsNullOrEmpty(m_host) == false)
                {
                    m_client.Start(m_host, m_port);
                }
            }

            public void Stop()
            {
                m_client.Stop();
            }

            /// <summary>
            /// Used for every mouse button action; the button and press kind travel only in the
            /// parameter ID.
            /// </summary>
            public void SendMouseAction(EDeviceInputAction eAction)
            {
                Frame oFrame = frame(eAction);
                oFrame.SetAsUChar(0);
                m_client.AddFrameToQueue(oFrame);
            }

            public void SendMouseMove(float deltaX, float deltaY)
            {
                send_delta(EDeviceInputAction.MouseMove, deltaX, deltaY);
            }

            public void SendMouseScroll(float deltaX, float deltaY)
            {
                send_delta(EDeviceInputAction.MouseScroll, deltaX, deltaY);
            }

            public void SendKeyboardText(string strText)
            {
                Frame oFrame = frame(EDeviceInputAction.KeyboardString);
                oFrame.SetAsString(strText);
                m_client.AddFrameToQueue(oFrame);
            }

            public void SendKeyboardVirtualKey(EVirtualKey eKey)
            {
                Frame oFrame = frame(EDeviceInputAction.KeyboardVirtualKey);
                // The key's enum value, narrowed to 16 bits, is the payload.
                oFrame.SetAsUShort((ushort)eKey);
                m_client.AddFrameToQueue(oFrame);
            }

            private void send_delta(EDeviceInputAction eAction, float deltaX, float deltaY)
            {
                // Eight bytes: dx in bytes 0-3 and dy in bytes 4-7, each in the machine's byte
                // order. On little-endian hardware, dx = 1.5 gives 00 00 C0 3F.
                byte[] aData = new byte[8];
                BitConverter.GetBytes(deltaX).CopyTo(aData, 0);
                BitConverter.GetBytes(deltaY).CopyTo(aData, 4);
                Frame oFrame = frame(eAction);
                oFrame.SetAsData(aData);
                m_client.AddFrameToQueue(oFrame);
            }

            /// <summary>
            /// Shared header for all sends; callers add the payload before queueing.
            /// </summary>
            private static Frame frame(EDeviceInputAction eAction)
            {
                Frame oFrame = new Frame();
                oFrame.SetFrameScope(EProtocolDataFrameScope.Write);
                oFrame.SetParameterID((uint)eAction);
                return oFrame;
            }
        }
    }
}
