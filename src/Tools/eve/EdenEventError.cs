using System;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// Carries the client type and connection state together with the payload, so a handler can
        /// tell which client failed and in which state.
        /// </summary>
        public class EdenEventError : EdenEvent
        {
            /// <summary>
            /// Tcp/Ip Event
            /// </summary>
            private TcpClient.EType m_eClientType;
            private TcpClient.EState m_eState;
            /// <summary>
            /// Notification of event
            /// </summary>
            private System.Object m_oData;

            /// <summary>
            /// TcpClient.EType here is a different enum from EdenEvent.EType. The base is always
            /// tagged Error.
            /// </summary>
            public EdenEventError(TcpClient.EType eType, TcpClient.EState eState, System.Object data) : base(EdenEvent.EType.Error)
            {
                m_eClientType = eType;
                m_eState = eState;
                m_oData = data;
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventCompleted eventCompleted
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventError eventError
            {
                // Only this accessor returns this. All other typed accessors return null for an
                // Error event.
                get { return this; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventFrame eventFrame
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventDownloadConfiguration eventDownloadConfiguration
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>eventReconnect</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventReconnect eventReconnect
            {
                get { return null; }
            }

            public TcpClient.EType eClientType
            {
                get { return m_eClientType; }
            }

            public TcpClient.EState eState
            {
                get { return m_eState; }
            }

            public System.Object data
            {
                get { return m_oData; }
            }

            /// <summary>
            /// </summary>
            /// <return>A static and internal and literal description of object</return>
            public override string ToString()
            {
                // Appends "[clientType][state][data]" after the base "[time][type]".
                return base.ToString() + "[" + m_eClientType + "][" + m_eState + "][" + m_oData + "]";
            }
        }
    }
}
