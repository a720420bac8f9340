using System;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A class EdenEventCompleted to notify is some tcp/ip events
        /// </summary>
        public class EdenEventCompleted : EdenEvent
        {
            /// <summary>
            /// Tcp/Ip Event
            /// </summary>
            private TcpClient.EState m_eState;
            /// <summary>
            /// Notification of event
            /// </summary>
            private System.Object m_oData;
            /// <summary>
            /// A constructor of EdenEventCompleted
            /// </summary>
            /// <param name="eState">An state</param>
            /// <param name="data">Generic object data used to computing</param>
            public EdenEventCompleted(TcpClient.EState eState, System.Object data) : base(EdenEvent.EType.Completed)
            {
                // State and data are stored as given. The data may be any object, including null.
                m_eState    = eState;
                m_oData     = data;
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventCompleted eventCompleted
            {
                // Only this accessor returns this. Every other typed accessor returns null for a
                // Completed event.
                get { return this; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventError eventError
            {
                get { return null; }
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

            /// <summary>
            /// 
            /// </summary>
            /// <return>An Event</return>
            public TcpClient.EState eState
            {
                get { return m_eState; }
            }

            /// <summary>
            /// Returns the object passed to the constructor unchanged.
            /// </summary>
            public System.Object data
            {
                get { return m_oData; }
            }

            /// <summary>
            /// </summary>
            /// <return>A static and internal and literal description of object</return>
            public override string ToString()
            {
                // Appends "[state][data]". A null data still prints its bracket pair, because
                // string concatenation accepts null.
                return base.ToString() + "[" + m_eState + "][" + m_oData + "]";
            }
        }
    }
}
