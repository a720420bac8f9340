namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A class EdenEventFrame to notify is some tcp/ip events
        /// </summary>
        public class EdenEventFrame : EdenEvent
        {
            /// <summary>
            /// The frame is stored exactly as it was passed in.
            /// </summary>
            private IFrame m_iFrame;

            /// <summary>
            /// A constructor of EdenEventFrame
            /// </summary>
            /// <param name="iFrame">IFrame data</param>
            public EdenEventFrame(IFrame iFrame) : base(EdenEvent.EType.Frame)
            {
                m_iFrame = iFrame;
            }

            public override EdenEventCompleted eventCompleted
            {
                get { return null; }
            }

            public override EdenEventError eventError
            {
                get { return null; }
            }

            public override EdenEventFrame eventFrame
            {
                // Only this accessor returns this. All other typed accessors return null for a
                // Frame event.
                get { return this; }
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
            /// <return>A specialization <c>EventReconnect</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventReconnect eventReconnect
            {
                get { return null; }
            }

            public IFrame frame
            {
                get { return m_iFrame; }
            }

            /// <summary>
            /// </summary>
            /// <return>A static and internal and literal description of object</return>
            public override string ToString()
            {
                // Calls Dump(32) on the stored frame, so ToString throws NullReferenceException if
                // the event was built with a null frame.
                return base.ToString() + this.m_iFrame.Dump(32);
            }
        }
    }
}
