namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A class EdenEventDownloadConfiguration to notify a download ata theough the Interface IDownloadConfiguration
        /// </summary>
        public class EdenEventDownloadConfiguration : EdenEvent
        {
            /// <summary>
            /// A class to notify the download data
            /// </summary>
            private TcpClientEve.IDownloadConfiguration m_iDownloadData;

            /// <summary>
            /// A constructor of EdenEventDownloadConfiguration
            /// </summary>
            /// <param name="pDownload">The download information</param>
            public EdenEventDownloadConfiguration(TcpClientEve.IDownloadConfiguration pDownload) : base(EdenEvent.EType.DownloadConfiguration)
            {
                // Keeps the value returned by Clone() rather than the argument itself. A null
                // pDownload throws NullReferenceException here.
                this.m_iDownloadData = pDownload.Clone();
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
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
                get { return null; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EdenEvent</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventDownloadConfiguration eventDownloadConfiguration
            {
                // Only this accessor returns this. All other typed accessors return null for this
                // event.
                get { return this; }
            }

            /// <summary>
            /// </summary>
            /// <return>A specialization <c>EventReconnect</c> instance if exists or <c>null</c> if failed</return>
            public override EdenEventReconnect eventReconnect
            {
                get { return null; }
            }

            /// <summary>
            /// Returns the value kept from Clone(), not the object passed to the constructor.
            /// </summary>
            public TcpClientEve.IDownloadConfiguration downloadData
            {
                get { return m_iDownloadData; }
            }

            /// <summary>
            /// </summary>
            /// <return>A static and internal and literal description of object</return>
            public override string ToString()
            {
                // Prints nine fields of the stored download data, each in its own bracket pair,
                // always in this order.
                return base.ToString() +
                    "[" + (m_iDownloadData.isEnd ? "true" : "false") + "]" +
                    "[" + m_iDownloadData.error + "]" +
                    "[" + m_iDownloadData.errorInfo + "]" +
                    "[" + m_iDownloadData.serverBytes + "]" +
                    "[" + m_iDownloadData.receivedBytes + "]" +
                    "[" + m_iDownloadData.percentage + "]" +
                    "[" + m_iDownloadData.clientFile + "]" +
                    "[" + m_iDownloadData.clientMd5File + "]" +
                    "[" + m_iDownloadData.serverMd5File + "]";
            }
        }
    }
}
