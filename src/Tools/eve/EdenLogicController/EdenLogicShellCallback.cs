
namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A class EdenLogicShellCallback to callback the response about logic message.
        /// </summary>
        public class EdenLogicShellCallback : IEdenLogicCommandsCallback
        {
            /// <summary>
            /// Callback delegate called when the client receipt an returned package about any command defined for this parameter ID.
            /// </summary>
            /// <param name="source"><c>IEdenLogicFrame</c> interface.</param>
            /// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
            /// <param name="referenceID">A reference ID.</param>
            /// <param name="strCommandType">A string identifier command about request <c>"strCommandType"</c>.</param>
            /// <param name="jsonArgs">A JSON object as map <c>"args"</c>.</param>
            public delegate void PtrOnCommandCallback( IEdenLogicFrame source, 
                                                        string senderCommand, 
                                                        uint parameterID, 
                                                        uint referenceID, 
                                                        string strCommandType, 
                                                        JSONNode jsonArgs);

            /// <summary>
            /// Callback delegate called when the client receipt an returned package about any command defined for this parameter ID.
            /// </summary>
            /// <param name="source"><c>IEdenLogicFrame</c> interface.</param>
            /// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
            /// <param name="referenceID">A reference ID.</param>
            /// <param name="strCommandType">A string identifier command about request <c>"strCommandType"</c>.</param>
            /// <param name="jsonArgs">A JSON object as map <c>"args"</c>.</param>
            public delegate void PtrOnAckCallback(  IEdenLogicFrame source,
                                                    uint parameterID,
                                                    uint referenceID,
                                                    string strCommandType,
                                                    JSONNode jsonArgs);

            /// <summary>
            /// The ID is only stored and exposed through uid. The controller's dispatch does not
            /// read it.
            /// </summary>
            private uint m_uid;

            private PtrOnCommandCallback m_onCommandCallback = null;

            private PtrOnAckCallback m_onAckCallback = null;

            /// <summary>
            /// A constructor of EdenLogicShellCallback.
            /// </summary>
            /// <param name="parameterID">A parameter ID setted in construction</param>
            public EdenLogicShellCallback(uint parameterID)
            {
                // The ID is kept as given. Nothing here checks it against the IDs passed to the
                // callbacks.
                this.m_uid = parameterID;
            }

            /// <summary>
            /// Get the unique paramter ID passed in constructor.
            /// </summary>
            public uint uid
            {
                get
                {
                    return m_uid;
                }
            }

            /// <summary>
            /// A string identity about the type <c>EdenLogicShellCallback</c>.
            /// </summary>
            public string typeName
            {
                get
                {
                    // No check in EdenLogicController compares against this literal. Inside that
                    // controller, an instance receives only Read calls, and CallbackRead does
                    // nothing.
                    return "EdenLogicShellCallback";
                }
            }

            /// <summary>
            /// Must be there but in EdenShellCallback not used.
            /// </summary>
            /// <param name="parameterID">A parameter ID setted in construction.</param>
            /// <param name="referenceID">A reference ID setted in construction.</param>
            public void CallbackRead(uint parameterID, uint referenceID)
            {
            }

            /// <summary>
            /// Get or set the <c>PtrOnCommandCallback</c> delegate.
            /// </summary>
            public PtrOnCommandCallback onCommandCallback
            {
                get
                {
                    return m_onCommandCallback;
                }
                set
                {
                    // Assigning replaces any previous delegate. Assigning null turns command
                    // delivery off.
                    this.m_onCommandCallback = value;
                }
            }

            /// <summary>
            /// Callback response called when the client receipt an returned package about any command defined for this parameter ID.
            /// </summary>
            /// <param name="source"><c>IEdenLogicFrame</c> interface.</param>
            /// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
            /// <param name="referenceID">A reference ID.</param>
            /// <param name="strCommandType">A string identifier command about request <c>"strCommandType"</c>.</param>
            /// <param name="jsonArgs">A JSON object as map <c>"args"</c>.</param>
            public void CallbackCommand(IEdenLogicFrame source,
                                        string senderCommand,
                                        uint parameterID,
                                        uint referenceID,
                                        string strCommandType,
                                        JSONNode jsonArgs)
            {
                // Get data here
                if (m_onCommandCallback != null)
                {
                    // Exceptions thrown by the delegate propagate to whoever called
                    // CallbackCommand.
                    m_onCommandCallback(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
                }
            }

            /// <summary>
            /// Get or set the <c>PtrOnAckCallback</c> delegate.
            /// </summary>
            public PtrOnAckCallback onAckCallback
            {
                get
                {
                    return m_onAckCallback;
                }
                set
                {
                    // Assigning replaces any previous delegate. Assigning null turns
                    // acknowledgement delivery off.
                    this.m_onAckCallback = value;
                }
            }

            /// <summary>
            /// Callback response called when the client receipt an returned package about any command defined for this parameter ID.
            /// </summary>
            /// <param name="source"><c>IEdenLogicFrame</c> interface.</param>
            /// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
            /// <param name="referenceID">A reference ID.</param>
            /// <param name="strCommandType">A string identifier command about request <c>"strCommandType"</c>.</param>
            /// <param name="jsonArgs">A JSON object as map <c>"args"</c>.</param>
            public void CallbackAck(IEdenLogicFrame source,
                                    uint parameterID,
                                    uint referenceID,
                                    string strCommandType,
                                    JSONNode jsonArgs)
            {
                // Get data here
                if (m_onAckCallback != null)
                {
                    // Exceptions thrown by the delegate propagate to whoever called CallbackAck.
                    m_onAckCallback(source, parameterID, referenceID, strCommandType, jsonArgs);
                }
            }
        }
    }
}
