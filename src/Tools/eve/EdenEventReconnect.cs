/*
 * Defines the reconnect kind of EdenEvent. The constructor tags the base with EType.Reconnect, and
 * of the five typed accessors only eventReconnect returns the instance. A consumer holding an
 * EdenEvent can therefore test for this kind by checking that accessor for null.
 */
namespace syvelin
{
    namespace Eden
    {
        public class EdenEventReconnect : EdenEvent
        {
            public EdenEventReconnect() : base(EdenEvent.EType.Reconnect)
            {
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
                get { return null; }
            }

            public override EdenEventDownloadConfiguration eventDownloadConfiguration
            {
                get { return null; }
            }

            public override EdenEventReconnect eventReconnect
            {
                get { return this; }
            }

            /// <summary>
            /// </summary>
            /// <return>A static and internal and literal description of object</return>
            public override string ToString()
            {
                // Adds nothing to the base text, so the event prints as its timestamp and
                // Reconnect type only.
                return base.ToString();
            }
        }
    }
}
