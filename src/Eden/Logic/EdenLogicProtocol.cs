/*
 * Builds the JSON text of message, reply and ack frames, stamping each with the shared static
 * source name and random ids. A message carries src, fid and a msg object holding mid, cmd and
 * args; an ack carries only src and fid.
 */
using System;

namespace syvelin.Eden
{
	public class EdenLogicProtocol
	{
		public EdenLogicProtocol ()
		{
		}
		
		
		private static string 			m_srcName		= string.Empty; 
		
		private static int				m_rnd_add = 0;
		private static System.Random 	m_rnd 			= new System.Random((int)DateTime.Now.Ticks);
		
		
		public static	string name{get{return m_srcName;} set{m_srcName = value;}}
		
		public static	int GetRandomID()
		{
			return m_rnd.Next() + m_rnd_add;
		}
		
		
		public static void BuildMessage(string strCmdName, string jsonArgs, out int fid, out int mid, out string frame)
		{
			fid				= GetRandomID();
			mid				= GetRandomID();
			// jsonArgs goes in unquoted, so it must already be valid JSON; the ids are written as
			// quoted strings.
			frame 			= "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + strCmdName + "\",\"args\":" + jsonArgs +"}}";
			
		}
		
		
		public static void BuildMessageReturn(string strCmdName, string jsonArgs, int mid, out int fid, out string frame)
		{
			fid				= GetRandomID();
			frame 			= "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + strCmdName + "\",\"args\":" + jsonArgs +"}}";
		}

		
		public static string BuildMessageAck(int fid)
		{
			return "{\"src\":\"" + m_srcName + "\",\"fid\":\"" + fid + "\"}";
		}
	}

}
