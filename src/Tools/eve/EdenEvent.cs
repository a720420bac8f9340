using System;

namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A class EdenEvent because C# does not support Rtti runtime
        /// </summary>
        public class EdenEvent : IEdenEvent
        {
            /// <summary>
            /// A type of Eden Event
            /// </summary>
            public enum EType
            {
                /// <summary>
                /// These values are implicit and consecutive from 0 (Completed is 1, Reconnect is
                /// 5). Inserting a member renumbers every member after it.
                /// </summary>
                UnKnown = 0,
                Completed,
                Error,
                Frame,
                DownloadConfiguration,
                Reconnect,
            }

            /// <summary>
            /// A local datetime event
            /// </summary>
            private DateTime m_dateTime = DateTime.Now;

            /// <summary>
            /// A type of Eden Event
            /// </summary>
            private EType m_eType;
            /// <summary>
            /// A constructor of EdenEvent
            /// </summary>
            /// <param name="eType">A type of event</param>
            public EdenEvent(EType eType)
            {
                m_eType = eType;
                m_dateTime = DateTime.Now;
            }

            /// <summary>
            /// </summary>
            /// <return>A type of event</return>
            public virtual EType eType
            {
                get { return m_eType; }
            }

            /// <summary>
            /// </summary>
            /// <return> A DateTime of event</return>
            public virtual DateTime dateTime
            {
                get { return m_dateTime; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEventCompleted</c> instance if exists or <c>null</c> if failed</return>
            public virtual EdenEventCompleted eventCompleted
            {
                // The base returns null from every typed accessor. Each subclass overrides only
                // its own accessor to return this, so callers test for null instead of casting.
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEventError</c> instance if exists or <c>null</c> if failed</return>
            public virtual EdenEventError eventError
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEventFrame</c> instance if exists or <c>null</c> if failed</return>
            public virtual EdenEventFrame eventFrame
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEventDownloadConfiguration</c> instance if exists or <c>null</c> if failed</return>
            public virtual EdenEventDownloadConfiguration eventDownloadConfiguration
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EventReconnect</c> instance if exists or <c>null</c> if failed</return>
            public virtual EdenEventReconnect eventReconnect
            {
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A static and internal and literal description of object</return>
            public override string ToString()
            {
                // The format is "[time][type]". Subclasses append their own bracketed fields after
                // this text.
                return "[" + m_dateTime + "][" + m_eType.ToString() + "]";
            }
        }
    }
}
