/*
 * Routes logic-command traffic between an EdenLogicParser and application callbacks registered per
 * parameter ID and reference ID. Outgoing requests go through SendMessage to the parser, whose
 * send delegates are wired to onSendLogicMessage and onSendAckLogic, which write the text as a
 * string parameter value over the IEveCommands link. Incoming frames enter through Parse; the
 * parser's ack, command and return delegates lead to onAckLogic, onCommandLogic and
 * onCommandReturnLogic. Those handlers pick callbacks from m_mapParameters by command name and by
 * the typeName string each callback reports. A parameter must be registered with AddParameter or
 * AddReference before SendMessage or Parse acts on it. Errors in sending, parsing and dispatch are
 * caught and written to the console rather than thrown to callers.
 */
using System;
using System.Collections.Generic;

namespace syvelin
{
	namespace Eden
	{
		/// <summary>
		/// m_mapParameters is a two-level map: parameter ID to a map of reference ID to a list of
		/// callbacks. A parameter's inner map may be null, meaning the parameter is registered but
		/// has no references yet, and every reader below checks for that before going deeper.
		/// </summary>
		public class EdenLogicController : IEdenLogicController
		{
			/// <summary>
			/// Callback delegate called when the client receipt an returned package about any command defined for this parameter ID.
			/// </summary>
			/// <param name="source"><c>IEdenLogicFrame</c> interface.</param>
			/// <param name="parameterID">Reference the unique parameter ID of this <c>EdenLogicParser</c>.</param>
			/// <param name="referenceID">A reference ID.</param>
			/// <param name="referenceModel">A reference Model passed in activation in construction.</param>
			/// <param name="jsonArgs">A JSON object as map <c>"args"</c>.</param>
			public delegate void PtrOnLogicTimerCallback
										(IEdenLogicController sender, 
				                        IEdenLogicFrame source, 
                                        uint parameterID,
                                        uint referenceID,
                                        object referenceModel,
                                        JSONNode jsonArgs
                                       );

			/// <summary>
			/// A <c>IEve</c> about frames requests
			/// </summary>
			private IEveCommands m_eve;

			/// <summary>
			/// A list maps (parameterID vs EdenLogicCommandReference) type to give parameter IDs access to references ID.
			/// </summary>
			private Dictionary<uint, Dictionary<uint, List<Object>>> m_mapParameters = new Dictionary<uint, Dictionary<uint, List<Object>>>();

            /// <summary>
            /// A class EdenLogic to handler requests commands.
            /// </summary>
            private EdenLogicParser m_parser = new EdenLogicParser();

			/// <summary>
			/// A constructor of <c>EdenLogicController</c>.
			/// </summary>
			/// <param name="eve"><c>IEveCommands</c></param>
			public EdenLogicController(IEveCommands eve)
			{
				this.m_eve = eve;
				// Sets the parser's expiring time to 1000*25 = 25000 ms, which is 25 seconds.
				this.m_parser.msExpiringFrameTime = 1000*25;
				// Wires all six parser delegates to this controller's private handlers. The two
				// send paths go to the eve link, the ack, command and return paths go to
				// registered callbacks, and zombie reports go to the console.
				this.m_parser.onSendMessageCallback = new EdenLogicParser.PtrOnSendMessageCallback(onSendLogicMessage);
                this.m_parser.onSendAckMessageCallback = new EdenLogicParser.PtrOnSendAckMessageCallback(onSendAckLogic);
				this.m_parser.onAckMessageCallback = new EdenLogicParser.PtrOnAckMessageCallback(onAckLogic);
				this.m_parser.onCommandCallback = new EdenLogicParser.PtrOnCommandCallback(onCommandLogic);
                this.m_parser.onCommandReturnCallback = new EdenLogicParser.PtrOnCommandCallback(onCommandReturnLogic); 
                this.m_parser.onZombieCallback = new EdenLogicParser.PtrOnZombieCallback(onZombie);
			}

            /// <summary>
            /// Asks every registered callback, whatever its type, to read its values by calling
            /// CallbackRead with its own parameter and reference IDs; shell callbacks receive the
            /// call but do nothing with it.
            /// </summary>
            public void Read()
            {
                // A callback that adds or removes parameters or references from inside
                // CallbackRead changes a dictionary being enumerated here, and the foreach then
                // throws InvalidOperationException.
                foreach (KeyValuePair<uint, Dictionary<uint, List<object>>> parameter in this.m_mapParameters)
                {
                    // A null inner map marks a parameter added by AddParameter with no references
                    // yet, so it is skipped.
                    if (parameter.Value != null)
                    {
                        foreach (KeyValuePair<uint, List<object>> reference in parameter.Value)
                        {
                            if (reference.Value != null)
                            {
                                List<object> objects = reference.Value;
                                for (int index = 0; index < objects.Count; ++index)
                                {
                                    // Entries are stored as object, so the as-cast passes only
                                    // IEdenLogicCommandsCallback instances and a null entry is
                                    // skipped.
                                    IEdenLogicCommandsCallback callback = objects[index] as IEdenLogicCommandsCallback;
                                    if (callback != null)
                                    {
                                        callback.CallbackRead(parameter.Key, reference.Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Requests all timers of one parameter by sending timer_getall with empty JSON args.
            /// Nothing is sent unless the parameter is registered, because SendMessage checks
            /// m_mapParameters first.
            /// </summary>
            public void ReadTimers(uint paramterID)
            {
                SendMessage(paramterID, EdenLogicCommands.TimerGetAll, "{}");
            }

            /// <summary>
            /// Walks the map the same way as Read, but only callbacks whose typeName is
            /// EdenLogicGeneralCallback are asked to read; timer and shell callbacks are passed
            /// over.
            /// </summary>
            public void ReadGeneral()
            {
                foreach (KeyValuePair<uint, Dictionary<uint, List<object>>> parameter in this.m_mapParameters)
                {
                    if (parameter.Value != null)
                    {
                        foreach (KeyValuePair<uint, List<object>> paramters in parameter.Value)
                        {
                            if (paramters.Value != null)
                            {
                                List<object> list = paramters.Value;
                                for (int index = 0; index < list.Count; ++index)
                                {
                                    IEdenLogicCommandsCallback callback = list[index] as IEdenLogicCommandsCallback;
                                    if (callback != null && callback.typeName == "EdenLogicGeneralCallback")
                                    {
                                        callback.CallbackRead(parameter.Key, paramters.Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            public int framesCount
            {
                get
                {
                    // Passes the parser's framesCount through unchanged.
                    return m_parser.framesCount;
                }
            }

            /// <summary>
            /// Add external parameter ID in timer system.
            /// </summary>
            /// <param name="paramterID">A parameter ID to reference timer call.</param>
            public void AddParameter(uint paramterID)
            {
                // Adding an ID that is already present does nothing, so references already stored
                // under it are kept.
                if (!m_mapParameters.ContainsKey(paramterID))
                {
                    // Stored with a null map; AddReference creates the map when the first
                    // reference arrives.
                    m_mapParameters.Add(paramterID, null);
                }
            }

            /// <summary>
            /// Remove external parameter ID.
            /// </summary>
            /// <param name="paramterID">A parameter ID to reference timer call.</param>
            public void RemoveParameter(uint paramterID)
            {
                if (m_mapParameters.ContainsKey(paramterID))
                {
                    // Removes the parameter together with all its references. Later messages and
                    // frames for this ID are then ignored by SendMessage and Parse.
                    m_mapParameters[paramterID] = null;
                    m_mapParameters.Remove(paramterID);
                }
            }

            /// <summary>
            /// Adds a reference into <c>m_mapParameters</c> to contains and reference the external referenceID and parameterID
            /// </summary>
            /// <param name="paramterID">A parameter ID setted in construction of <c>IEdenLogicCommandsCallback</c></param>
            /// <param name="referenceID">A reference ID setted in construction of <c>IEdenLogicCommandsCallback</c></param>
            /// <param name="callbacks">An object of <c>IEdenLogicCommandsCallback</c>, <c>EdenLogicTimersCallback</c> or <c>EdenLogicGeneralCallback</c></param>
            public void AddReference(uint paramterID, uint referenceID, IEdenLogicCommandsCallback callbacks)
            {
                // Makes sure the parameter has a map, creating one when the parameter is missing
                // or was added with null, then appends the callback to the list for referenceID.
                // Calling this also registers the parameter, so AddParameter is not needed first.
                Dictionary<uint, List<object>> references = null;
                if (m_mapParameters.ContainsKey(paramterID))
                {
                    references = m_mapParameters[paramterID];
                    if (references == null)
                    {
                        references = new Dictionary<uint, List<object>>();
                        m_mapParameters[paramterID] = references;
                    }
                }
                else
                {
                    references = new Dictionary<uint, List<object>>();
                    m_mapParameters.Add(paramterID, references);
                }

                // Callbacks accumulate: adding the same reference ID again appends to its list.
                // The same callback object added twice is called twice on every dispatch.
                if (!references.ContainsKey(referenceID))
                {
                    List<object> objects = new List<object>();
                    objects.Add(callbacks);
                    references.Add(referenceID, objects);
                }
                else
                {
                    List<object> objects = references[referenceID];
                    objects.Add(callbacks);
                }
            }

            /// <summary>
            /// Remove a reference into <c>m_mapParameters</c> to contains and reference the external referenceID and parameterID
            /// </summary>
            /// <param name="paramterID">A parameter ID setted in construction of <c>IEdenLogicCommandsCallback</c></param>
            /// <param name="referenceID">A reference ID setted in construction of <c>IEdenLogicCommandsCallback</c></param>
            public void RemoveReference(uint paramterID, uint referenceID)
            {
                // Drops every callback under the reference ID at once; a single callback cannot be
                // removed from a list.
                Dictionary<uint, List<object>> references = null;
                if (m_mapParameters.ContainsKey(paramterID))
                {
                    references = m_mapParameters[paramterID];
                    if (references != null)
                    {
                        if (references.ContainsKey(referenceID))
                        {
                            references.Remove(referenceID);
                        }
                    }

                    // When the last reference goes, the map is set back to null but the parameter
                    // key stays, so SendMessage and Parse still accept this ID. Only
                    // RemoveParameter unregisters it.
                    if (references != null && references.Count == 0)
                    {
                        m_mapParameters[paramterID] = null;
                    }
                }
            }

			/// <summary>
			/// Clear all external messages.
			/// </summary>
			public void ClearAllMessages()
			{
				// Delegates to the parser; the parameter and callback registrations in
				// m_mapParameters are left as they are.
				m_parser.ClearAllMessages();
			}

            /// <summary>
            /// Clear all external parameters
            /// </summary>
            public void ClearAllParameters()
            {
                // Afterwards no ID is registered, so SendMessage and Parse ignore everything until
                // parameters are added again.
                foreach (KeyValuePair<uint, Dictionary<uint, List<object>>> parameter in m_mapParameters)
                {
                    if (parameter.Value != null)
                    {
                        parameter.Value.Clear();
                    }
                }

                m_mapParameters.Clear();
            }

			/// <summary>
			/// Send an external logic message into Board.
			/// </summary>
			/// <param name="id">Reference the unique <c>uint</c> wich this parameter is defined.</param>
			/// <param name="strCmdName">The command name.</param>
			/// <param name="jsonArgs">The command arguments as JSON text.</param>
			/// <param name="bWantsReturn">Wants to receipt returns data when Board writes.</param>
			/// <param name="tag">A tag of the message.</param>
			/// <param name="msExpiringFrameTime">The expiring time of the message in milliseconds.</param>
			public void SendMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringFrameTime = 0)
			{
				try
				{
					// A message for an ID not in m_mapParameters is dropped without any log line.
					if (m_mapParameters.ContainsKey(id))
					{
						m_parser.BuildMessage(id, strCmdName, jsonArgs, bWantsReturn, tag, msExpiringFrameTime);
					}
				}
				catch (Exception e)
				{
					// Build failures are logged but not rethrown, so the caller gets no signal
					// that the message was not built.
					Console.WriteLine(e);
				}
			}

			/// <summary>
			/// Parse any message in this class.
			/// </summary>
			/// <param name="iFrame"><c>IFrame</c>.</param>
			public void Parse(IFrame iFrame)
			{
                try
                {
                    // Only frames whose parameterID is registered reach the parser; any other
                    // frame is ignored, so a parameter must be added before its replies arrive.
                    if (m_mapParameters.ContainsKey(iFrame.parameterID))
                    {
                        m_parser.Parse(iFrame);
                    }
                }
                catch (syvelinException e)
                {
                    // A syvelinException carrying EError.NoError is treated as no error and
                    // swallowed without logging; other error codes and other exception types are
                    // written to the console.
                    if (e.errorNumber != EError.NoError)
                    {
                        Console.WriteLine(e);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
			}

            /// <summary>
            /// Callback to send an acknowledge logic message as a string value of this parameterID.
            /// </summary>
            private void onSendAckLogic(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame)
            {
                // Writes the parser's acknowledgement text as the string value of the same
                // parameter ID. With a null eve link the text is dropped.
                if (m_eve != null)
                {
					m_eve.SendParameterValueAsString(
						parameterID,
						strFrame
					);
                }
            }


			/// <summary>
			/// Callback to send a logic message as a string value of this parameterID.
			/// </summary>
			private void onSendLogicMessage(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame)
			{
				// Follows the same path as acknowledgements: the built message text becomes the
				// parameter's string value on the eve link, or is dropped when there is no link.
				if (m_eve != null)
				{
					m_eve.SendParameterValueAsString(
						parameterID,
						strFrame
					);
				}
			}

            /// <summary>
            /// Callback Acknowledge Logic for anyone of the callbacks defined for this paramterID and the referenceID into <c>IEdenLogicCommandsCallback.CallbackAck</c>.
            /// </summary>
			private void onAckLogic(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid)
            {
                try
                {
                    // Routing here uses the command name and args parsed back out of the frame's
                    // rawCommand text. The fid argument is not read.
                    uint referenceID = 0;

                    // An empty cmdName matches no case below, so a frame that fails to parse or
                    // has no cmd reaches no callback.
                    string cmdName = string.Empty;

                    JSONNode jsonArgs = null;

                    JSONNode jsonRoot = JSON.Parse(source.rawCommand);
                    if (jsonRoot != null)
                    {

                        JSONNode jsonMSG = jsonRoot["msg"];
                        if (jsonMSG != null)
                        {

                            JSONNode jsonCMD = jsonMSG["cmd"];
                            if (jsonCMD != null)
                            {
                                cmdName = jsonCMD;
                            }
                        }

                        jsonArgs = jsonMSG["args"];
                    }

                    // Example: a rawCommand of {"msg":{"cmd":"timer_set","args":{"pid":3}}} on
                    // parameter 7 gives cmdName timer_set and referenceID 3, so timer callbacks
                    // stored under m_mapParameters[7][3] receive CallbackAck.
                    switch (cmdName)
                    {
                        case EdenLogicCommands.TimerGet:
                        case EdenLogicCommands.TimerSet:
                            {
                                if (jsonArgs != null)
                                {
                                    JSONNode jsonPID = jsonArgs["pid"];
                                    if (jsonPID != null)
                                    {
                                        referenceID = (uint)jsonPID.AsInt;

                                        // Both lookups index the dictionaries without ContainsKey.
                                        // An unregistered parameter or an unknown pid raises
                                        // KeyNotFoundException, which the general catch below
                                        // logs, and then no callback runs.
                                        Dictionary<uint, List<object>> references = m_mapParameters[parameterID];
                                        if (references != null)
                                        {
                                            List<object> objects = references[referenceID];
                                            for (int index = 0; index < objects.Count; ++index)
                                            {
                                                IEdenLogicCommandsCallback callback = objects[index] as IEdenLogicCommandsCallback;
                                                // Only timer callbacks receive timer
                                                // acknowledgements; general and shell callbacks
                                                // under the same reference are skipped.
                                                if (callback != null && callback.typeName == "EdenLogicTimersCallback")
                                                {
                                                    callback.CallbackAck(source, parameterID, referenceID, cmdName, jsonArgs);
                                                }
                                            }
                                        }
                                    }
                                }
                            } break;
                        case EdenLogicCommands.RemoteScenarioSet:
                        case EdenLogicCommands.RemoteScenarioValueSet:
                        case EdenLogicCommands.RemoteScenarioValueGet:
                            {
                                // General callbacks are looked up under a reference ID equal to
                                // the parameter ID, so they must be registered with
                                // AddReference(id, id, callback) to receive remote-scenario acks.
                                // Both ID arguments passed on are the parameter ID.
                                Dictionary<uint, List<object>> references = m_mapParameters[parameterID];
                                if (references != null)
                                {
                                    List<object> objects = references[parameterID];
                                    for (int index = 0; index < objects.Count; ++index)
                                    {
                                        IEdenLogicCommandsCallback callback = objects[index] as IEdenLogicCommandsCallback;
                                        if (callback != null && callback.typeName == "EdenLogicGeneralCallback")
                                        {
                                            callback.CallbackAck(source, parameterID, parameterID, cmdName, jsonArgs);
                                        }
                                    }
                                }
                            } break;
                    }
                }
                catch (syvelinException e)
                {
                    // A NoError exception ends the handling quietly; anything else is logged, so a
                    // failing ack never reaches the parser as an exception.
                    if (e.errorNumber != EError.NoError)
                    {
                        Console.WriteLine(e);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                finally
                {

                }
            }

			/// <summary>
			/// Callback Command Logic for anyone of the callbacks defined for this paramterID and the referenceID into <c>IEdenLogicCommandsCallback.CallbackCommand</c>.
			/// </summary>
			/// <param name="senderCommand">cmd</param>
			private void onCommandLogic(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommand, uint parameterID, int mid, string strCommandType, JSONNode jsonArgs)
			{
                try
                {

                    // Unlike the ack path, the command name here is strCommandType as supplied by
                    // the parser, and the args arrive already parsed.
                    switch (strCommandType)
                    {
                        case EdenLogicCommands.TimerSet:
                        case EdenLogicCommands.TimerGet:
                            {
                                JSONNode jsonPID = jsonArgs["pid"];
                                if (jsonPID == null)
                                {
                                    // A missing pid is not treated as an error: this NoError
                                    // exception leaves the switch and is swallowed by the catch
                                    // below without logging.
                                    throw new syvelinException(EError.NoError, string.Empty);
                                }

                                uint referenceID = (uint)jsonPID.AsInt;
                                if (!m_mapParameters.ContainsKey(parameterID))
                                {
                                    // Each failed lookup in this branch throws a Failed exception
                                    // naming the missing ID, which the catch logs, and no callback
                                    // runs.
                                    throw new syvelinException(EError.Failed, "TimerID " + parameterID + " not found");
                                }

                                Dictionary<uint, List<object>> references = m_mapParameters[parameterID];
                                if (references == null)
                                {
                                    throw new syvelinException(EError.Failed, "References not found");
                                }

                                if (!references.ContainsKey(referenceID))
                                {
                                    throw new syvelinException(EError.Failed, "ReferenceID " + referenceID + " not found");
                                }

                                List<object> list = references[referenceID];
                                for (int index = 0; index < list.Count; ++index)
                                {
                                    IEdenLogicCommandsCallback callback = list[index] as IEdenLogicCommandsCallback;
                                    // Only callbacks of type EdenLogicTimersCallback receive timer
                                    // commands.
                                    if (callback != null && callback.typeName == "EdenLogicTimersCallback")
                                    {
                                        callback.CallbackCommand(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
                                    }
                                }
                            } break;
                        // remotescenario_set is routed only on acknowledgement; as an incoming
                        // command it matches no case here. The value commands skip entirely when
                        // args are null.
                        case EdenLogicCommands.RemoteScenarioValueSet:
                        case EdenLogicCommands.RemoteScenarioValueGet:
                            {
                                if (jsonArgs != null)
                                {
                                    // Uses the same reference-equals-parameter lookup as
                                    // onAckLogic, without ContainsKey. An unregistered parameter
                                    // or a missing same-ID reference ends in KeyNotFoundException,
                                    // which the general catch logs.
                                    Dictionary<uint, List<object>> references = m_mapParameters[parameterID];
                                    if (references != null)
                                    {
                                        List<object> list = references[parameterID];
                                        for (int index = 0; index < list.Count; ++index)
                                        {
                                            IEdenLogicCommandsCallback callback = list[index] as IEdenLogicCommandsCallback;
                                            if (callback != null && callback.typeName == "EdenLogicGeneralCallback")
                                            {
                                                callback.CallbackCommand(source, senderCommand, parameterID, parameterID, strCommandType, jsonArgs);
                                            }
                                        }
                                    }
                                }
                            } break;
                    }
                }
                catch (syvelinException e)
                {
                    // As in the other handlers, a NoError exception stops dispatch quietly and
                    // other failures are logged.
                    if (e.errorNumber != EError.NoError)
                    {
                        Console.WriteLine(e);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                finally
                {

                }
			}

            /// <summary>
            /// Callback Command Return Logic for anyone of the callbacks defined for this paramterID and the referenceID into <c>IEdenLogicCommandsCallback.CallbackCommand</c>.
            /// </summary>
            private void onCommandReturnLogic(IEdenLogicParser sender, IEdenLogicFrame source, string senderCommand, uint parameterID, int mid, string strCommandType, JSONNode jsonArgs)
            {
                try
                {

                    // Routes returned data the same way as onCommandLogic, through
                    // CallbackCommand. Among the timer commands only timer_get is handled, so
                    // returns for timer_set or timer_getall reach no callback.
                    switch (strCommandType)
                    {
                        case EdenLogicCommands.TimerGet:
                            {
                                JSONNode jsonPID = jsonArgs["pid"];
                                if (jsonPID == null)
                                {
                                    // A return without a pid is dropped quietly, through the
                                    // NoError exception.
                                    throw new syvelinException(EError.NoError, string.Empty);
                                }

                                uint referenceID = (uint)jsonPID.AsInt;
                                if (!m_mapParameters.ContainsKey(parameterID))
                                {
                                    // A missing parameter, a null map or an unknown reference each
                                    // throws Failed, which the catch logs.
                                    throw new syvelinException(EError.Failed, "TimerID " + parameterID + " not found");
                                }

                                Dictionary<uint, List<object>> references = m_mapParameters[parameterID];
                                if (references == null)
                                {
                                    throw new syvelinException(EError.Failed, "References not found");
                                }

                                if (!references.ContainsKey(referenceID))
                                {
                                    throw new syvelinException(EError.Failed, "ReferenceID " + referenceID + " not found");
                                }

                                List<object> list = references[referenceID];
                                for (int index = 0; index < list.Count; ++index)
                                {
                                    IEdenLogicCommandsCallback callback = list[index] as IEdenLogicCommandsCallback;
                                    if (callback != null && callback.typeName == "EdenLogicTimersCallback")
                                    {
                                        callback.CallbackCommand(source, senderCommand, parameterID, referenceID, strCommandType, jsonArgs);
                                    }
                                }
                            }
                            break;
                        // Remote-scenario value returns go to general callbacks stored under the
                        // reference ID equal to the parameter ID, and are skipped when args are
                        // null.
                        case EdenLogicCommands.RemoteScenarioValueSet:
                        case EdenLogicCommands.RemoteScenarioValueGet:
                            {
                                if (jsonArgs != null)
                                {
                                    Dictionary<uint, List<object>> references = m_mapParameters[parameterID];
                                    if (references != null)
                                    {
                                        List<object> list = references[parameterID];
                                        for (int index = 0; index < list.Count; ++index)
                                        {
                                            IEdenLogicCommandsCallback callback = list[index] as IEdenLogicCommandsCallback;
                                            if (callback != null && callback.typeName == "EdenLogicGeneralCallback")
                                            {
                                                callback.CallbackCommand(source, senderCommand, parameterID, parameterID, strCommandType, jsonArgs);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (syvelinException e)
                {
                    // A NoError exception stops the return quietly; other failures are logged.
                    if (e.errorNumber != EError.NoError)
                    {
                        Console.WriteLine(e);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                finally
                {

                }
            }

            /// <summary>
            /// Frames the parser reports through its zombie delegate are only logged with a
            /// [Zombie] prefix; no registered callback is told.
            /// </summary>
            private void onZombie(IEdenLogicParser sender, IEdenLogicFrame source)
            {
                Console.WriteLine("[Zombie]"+source);
            }
        }
	}
}
