
namespace syvelin
{
    namespace Eden
    {
        /// <summary>
        /// A class EdenLogicTimersCallback to callback the response about logic message.
        /// </summary>
        public class EdenLogicTimersCallback : IEdenLogicCommandsCallback
        {
            /// <summary>
            /// Callback delegate called when the client reads the values defined for this parameter ID.
            /// </summary>
            /// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
            /// <param name="referenceID">A reference ID.</param>
            public delegate void PtrOnReadCallback(uint parameterID, uint referenceID);

            /// <summary>
            /// Callback delegate called when the client receipt an returned package about any command defined for this parameter ID.
            /// </summary>
            /// <param name="source"><c>IEdenLogicFrame</c> interface.</param>
            /// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
            /// <param name="referenceID">A reference ID.</param>
            /// <param name="strCommandType">A string identifier command about request <c>"strCommandType"</c>.</param>
            /// <param name="jsonArgs">A JSON object as map <c>"args"</c>.</param>
            public delegate void PtrOnCommandCallback(IEdenLogicFrame source,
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
            /// All three delegates start as null. Each Callback method does nothing until its
            /// delegate is set.
            /// </summary>
            private PtrOnReadCallback m_onReadCallback = null;

            private PtrOnCommandCallback m_onCommandCallback = null;

            private PtrOnAckCallback m_onAckCallback = null;

            /// <summary>
            /// A constructor of EdenLogicTimersCallback.
            /// </summary>
            public EdenLogicTimersCallback()
            {
            }

            /// <summary>
            /// A string identity about the type <c>EdenLogicTimersCallback</c>.
            /// </summary>
            public string typeName
            {
                // EdenLogicController routes timer_get and timer_set commands and
                // acknowledgements, and timer_get returns, only to callbacks reporting this
                // literal.
                get { return "EdenLogicTimersCallback"; }
            }

            /// <summary>
            /// Get or set the <c>PtrOnReadCallback</c> delegate.
            /// </summary>
            public PtrOnReadCallback onReadCallback
            {
                get
                {
                    return m_onReadCallback;
                }
                set
                {
                    // Assigning replaces any previous delegate. Assigning null turns read delivery
                    // off.
                    this.m_onReadCallback = value;
                }
            }

            /// <summary>
            /// This is reached from EdenLogicController.Read but not from ReadGeneral, which calls
            /// only general callbacks.
            /// </summary>
            public void CallbackRead(uint parameterID, uint referenceID)
            {
                if (m_onReadCallback != null)
                {
                    m_onReadCallback(parameterID, referenceID);
                }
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
                if (m_onCommandCallback != null)
                {
                    // referenceID is the pid from the command arguments, cast to uint. Both
                    // commands and timer_get returns arrive here.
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
                if (m_onAckCallback != null)
                {
                    // referenceID is the pid from the acknowledgement arguments, cast to uint.
                    m_onAckCallback(source, parameterID, referenceID, strCommandType, jsonArgs);
                }
            }
        }
    }
}
