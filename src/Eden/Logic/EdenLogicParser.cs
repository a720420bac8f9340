/*
 * Keeps a queue of sent frames and classifies each incoming text frame as our own echo, an
 * acknowledgement, a reply to one of our requests, or a new command from a peer, reporting each
 * case through the delegate callbacks. BuildMessage and BuildMessageReturn create a frame, hand
 * its raw text to onSendMessageCallback for transport, then queue it. Parse later matches incoming
 * text by raw text, fid or mid against that queue. Frames found expired during a scan are removed
 * and reported through onZombieCallback. Early exits throw a syvelinException carrying
 * EError.NoError, which the catch blocks swallow without logging.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
	public class EdenLogicParser: IEdenLogicParser 
	{
		public EdenLogicParser (){}
		
		private PtrOnSendMessageCallback 	m_onSendMessageCallback;
		private PtrOnSendAckMessageCallback m_onSendAckMessageCallback;
		private PtrOnAckMessageCallback 	m_onAckMessageCallback;
		private PtrOnCommandCallback 		m_onCommandReturnCallback;
		private PtrOnCommandCallback		m_onCommandCallback;
		private PtrOnZombieCallback 		m_onZombieCallback;
		
		private string 				m_strVersion 	 		= "1.2.0";
		/// <summary>
		/// Default lifetime in ms for frames whose caller passes msExpiringTime 0.
		/// </summary>
		private	int					m_msExpiringFrameTime 	= 25000;
		private List<EdenLogicFrame>	m_queue 				= new List<EdenLogicFrame>();
		
		public 	PtrOnSendMessageCallback  	onSendMessageCallback{get{return m_onSendMessageCallback;}set{m_onSendMessageCallback = value;}}
		public 	PtrOnSendAckMessageCallback onSendAckMessageCallback{get{return m_onSendAckMessageCallback;}set{m_onSendAckMessageCallback = value;}}	
		public 	PtrOnAckMessageCallback		onAckMessageCallback{get{return m_onAckMessageCallback;}set{m_onAckMessageCallback = value;}}
		public 	PtrOnCommandCallback 		onCommandReturnCallback{get{return m_onCommandReturnCallback;}set{m_onCommandReturnCallback = value;}}
		public 	PtrOnCommandCallback 		onCommandCallback{get{return m_onCommandCallback;}set{m_onCommandCallback = value;}}
		public 	PtrOnZombieCallback 		onZombieCallback{get{return m_onZombieCallback;}set{m_onZombieCallback = value;}}
		public 	string						version{get{ return m_strVersion;}}
		public 	int							framesCount{ get{return m_queue.Count;}}
		public	int							msExpiringFrameTime{ get{return m_msExpiringFrameTime;} set{m_msExpiringFrameTime = value;}}
		
		
		// MARK: Methods 
		
		public void ClearAllMessages()
		{
			m_queue.Clear();
		}
		
		
		/// <summary>
		/// The send callback runs before the frame is queued; if it throws, the catch logs the
		/// error and the frame is never queued. A msExpiringTime of 0 falls back to
		/// msExpiringFrameTime, so 0 never means immediate expiry.
		/// </summary>
		public	void BuildMessage(uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringTime = 0)
		{
			try
			{
				EdenLogicFrame frame = new EdenLogicFrame( strCmdName, jsonArgs, bWantsReturn, tag, msExpiringTime != 0? msExpiringTime: m_msExpiringFrameTime);
				if(m_onSendMessageCallback != null)
					m_onSendMessageCallback(this, frame, id, frame.rawCommand); 
				m_queue.Add(frame);
			}
			catch (Exception e)
			{
				Console.WriteLine (e);
			}
		}
		
		/// <summary>
		/// Same flow as BuildMessage, for answering a received command: mid is the peer's, and the
		/// frame awaits no return.
		/// </summary>
		public	void BuildMessageReturn(uint id, int mid, string strCmdName, string jsonArgs, string tag = "",int msExpiringTime = 0)
		{
			try
			{
				EdenLogicFrame frame = new EdenLogicFrame(mid, strCmdName, jsonArgs , tag, msExpiringTime != 0? msExpiringTime: m_msExpiringFrameTime);
				if(m_onSendMessageCallback != null)
					m_onSendMessageCallback(this, frame, id, frame.rawCommand); 
				m_queue.Add(frame);
			}
			catch (Exception e)
			{
				Console.WriteLine (e);
			}
		}
		
		public void Parse(uint parameterID, string strFrame)
		{
			// Collects expired frames during the scans; the finally block drains it, so frames
			// collected before an early exit are still removed.
			List<EdenLogicFrame> errorFrameList = new List<EdenLogicFrame>();
			
			try 
			{
				// Empty input ends quietly, because NoError exceptions are not logged.
				if(string.IsNullOrEmpty(strFrame))
					throw new syvelinException(EError.NoError, string.Empty);
			
				int i;
				EdenLogicFrame frame;
				// Step one: text equal to a queued frame's raw command is our own transmission
				// coming back. The first time, the frame is marked Echo; after that the text is
				// ignored. Either way parsing stops.
				for(i = 0; i < m_queue.Count; i++)
				{
					frame = m_queue[i];
					if(!frame.isExpired)
					{
						if(!frame.HasStatus(EdenLogicFrame.EStatus.Echo))
						{
							if(frame.rawCommand == strFrame)
							{ 
								frame.AddStatus(EdenLogicFrame.EStatus.Echo); 
								throw(new syvelinException(EError.NoError, string.Empty));
							}	
						}
						else
						{
							
							if(frame.rawCommand == strFrame)
								throw(new syvelinException(EError.NoError, string.Empty));
						}
					}
					else
						errorFrameList.Add(frame);
				}
				
				
				// Removal runs after the scan so deletions do not shift the index loop above.
				for(i = 0; i < errorFrameList.Count;i++)
				{
					frame = errorFrameList[i];
					m_queue.Remove(frame);
					if(m_onZombieCallback != null)
						m_onZombieCallback(this, frame); 
				}
				errorFrameList.Clear();
				
				
				JSONNode rootNode = null;
				JSONNode messageNode = null;
				
				int fid = 0;
				int mid = 0;
				string cmdSender = string.Empty;
				string cmdType= string.Empty;
				try
				{
					// src is optional and fid is required; EdenLogicProtocol writes fid as a
					// quoted string, and AsInt reads it back. Any failure here is rewrapped as
					// Failed and logged by the outer catch.
					rootNode = JSON.Parse(strFrame);
					if(rootNode == null)
						throw new syvelinException(EError.Failed, "Invalid json root");

					JSONNode srcNode = rootNode["src"];
					if(srcNode != null)
					{
						cmdSender = (string)rootNode["src"];
					}
					
				
					JSONNode fidNode = rootNode["fid"];
					if(fidNode == null)
						throw new syvelinException(EError.Failed, "fid variable not found");
					fid = fidNode.AsInt;
				
				
					messageNode = rootNode["msg"];
				}
				catch (Exception e)
				{
					throw new syvelinException(EError.Failed, e.ToString());
				}

				
				try
				{
					// A frame with no msg object is an acknowledgement, as built by
					// EdenLogicProtocol.BuildMessageAck, and it is matched to a queued frame by
					// fid.
					if(messageNode == null)
					{
						errorFrameList.Clear();
						for(int i2 = 0; i2 < m_queue.Count; i2++)
						{
							EdenLogicFrame frame2 = m_queue[i2];
							if(!frame2.isExpired)
							{
								if(!frame2.HasStatus(EdenLogicFrame.EStatus.Ack))
								{
									if(fid == frame2.fid)
									{
										// A frame that wants a return stays queued so the later
										// reply can still be matched by mid; otherwise the ack
										// completes it. Removing inside the loop does no harm
										// because the throw right after ends the loop.
										if(!frame2.wantsReturn)
										{
											frame2.AddStatus(EdenLogicFrame.EStatus.End);
											m_queue.Remove(frame2);
										}
										if(m_onAckMessageCallback != null)
											m_onAckMessageCallback(this, frame2, parameterID, fid); 
										throw(new syvelinException(EError.NoError, string.Empty));
									}
								}
								else
								{
									// An already acknowledged fid means a duplicate ack, which is
									// ignored.
									if(fid == frame2.fid)
										throw(new syvelinException(EError.NoError, string.Empty));
								}
							}
							else
								errorFrameList.Add(frame2);
						}
					
						for(i = 0; i < errorFrameList.Count; i++)
						{
							EdenLogicFrame frame3 = errorFrameList[i];
							m_queue.Remove(frame3);
							if(m_onZombieCallback != null)
								m_onZombieCallback(this, frame3); 
						}
						errorFrameList.Clear();
					}
					else
					{
						// A msg object without mid is ignored and produces no callback.
						JSONNode nMID = messageNode["mid"];
						if(nMID != null)
						{
							mid = nMID.AsInt;
							JSONNode cmdNode = messageNode["cmd"];
							if(cmdNode == null)
								throw new syvelinException(EError.Failed, "cmd variable not found");
							
							cmdType = (string)cmdNode;
							JSONNode argsNode = messageNode["args"];
							
							errorFrameList.Clear();
							for(int i3 = 0; i3 < m_queue.Count;i3++)
							{
								EdenLogicFrame frame4 = m_queue[i3];
								if(!frame4.isExpired)
								{
									// A matching mid means this is a reply to one of our requests.
									// The frame is completed and removed, the reply's own fid is
									// acknowledged to the peer, and onCommandReturnCallback
									// receives the reply's cmd and args.
									if(mid == frame4.mid)
									{
										frame4.AddStatus(EdenLogicFrame.EStatus.End);
										m_queue.Remove(frame4);
										
										if(m_onSendAckMessageCallback != null)
										{
											string ackFrame = EdenLogicProtocol.BuildMessageAck(fid);
											m_onSendAckMessageCallback(this, frame4, parameterID, ackFrame); 
										}
										if(m_onCommandReturnCallback != null)
											m_onCommandReturnCallback(this, frame4, cmdSender, parameterID, mid, cmdType, argsNode); 
										throw(new syvelinException(EError.NoError, string.Empty));
									}
								}
								else
									errorFrameList.Add(frame4);
							}
							
							for(int i4 = 0; i4 < errorFrameList.Count; i4++)
							{
								EdenLogicFrame frame5 = errorFrameList[i4];
								m_queue.Remove(frame5);
								if(m_onZombieCallback != null)
									m_onZombieCallback(this, frame5); 
							}
							errorFrameList.Clear();
						
							// When no queued mid matched, the text is a new command from the peer.
							// A frame carrying its mid is built only to pass to the callbacks and
							// is not queued; the command is acknowledged by fid and then handed to
							// onCommandCallback.
							EdenLogicFrame originalFrame = new EdenLogicFrame(mid, cmdType, argsNode.ToString(), string.Empty, m_msExpiringFrameTime);
							if(m_onSendAckMessageCallback != null)
							{
								string ackFrame2 = EdenLogicProtocol.BuildMessageAck(fid);
								m_onSendAckMessageCallback(this, originalFrame, parameterID, ackFrame2);
							}
							if(m_onCommandCallback != null)
								m_onCommandCallback(this, originalFrame, cmdSender, parameterID, mid, cmdType, argsNode); 
						}
						
					}
				}
				catch (syvelinException ex)
				{
					// NoError exits end this stage quietly; other errors are rewrapped so the
					// outer catch logs them.
					if(ex.errorNumber != EError.NoError)
						throw new syvelinException(EError.Failed, ex.ToString());
				}
				catch (Exception e)
				{
					Console.WriteLine (e);
				}
				finally
				{
					rootNode=null;
					messageNode = null;	
				}
			}
			catch (syvelinException ex)
			{
				if(ex.errorNumber != EError.NoError)
					Console.WriteLine (ex);
			}
			catch (Exception e)
			{
				Console.WriteLine (e);
			}
			finally
			{
				// Runs on every exit, including early NoError throws, so expired frames collected
				// before the exit are still removed and reported as zombies.
				for(int i = 0; i < errorFrameList.Count;i++)
				{
					EdenLogicFrame frame = errorFrameList[i];
					m_queue.Remove(frame);
					if(m_onZombieCallback != null)
						m_onZombieCallback(this, frame); 
				}
				
				errorFrameList.Clear();
				errorFrameList = null;
			}
		}
			

		public void Parse(IFrame iFrame)
		{

			try
			{
				// Only character-string frames are parsed, and frames with Response scope are
				// skipped without logging.
				if(iFrame.typeValue != EValue.CharString)
					throw new syvelinException(EError.InvalidArgument, "Invalid frame format");
				
				if(iFrame.scope == EProtocolDataFrameScope.Response)
				{
					throw new syvelinException(EError.NoError, string.Empty);
				}
				
				Parse(iFrame.parameterID,iFrame.GetAsString());
			}
			catch (syvelinException ex)
			{
				if(ex.errorNumber != EError.NoError)
					Console.WriteLine (ex);
			}
			catch (Exception e)
			{	
				Console.WriteLine (e);
			}
		}
		
		
		public delegate void PtrOnSendMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame);
		public delegate void PtrOnSendAckMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, string strFrame);
		public delegate void PtrOnAckMessageCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, int fid);
		public delegate void PtrOnCommandCallback(IEdenLogicParser sender, IEdenLogicFrame source, string cmdSender, uint parameterID, int mid, string strCommandType, JSONNode jsonArgs);
		public delegate void PtrOnZombieCallback(IEdenLogicParser sender, IEdenLogicFrame source);
		
		
	}
}
