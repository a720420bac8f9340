/*
 * Holds one message frame: its raw JSON text built by EdenLogicProtocol, its frame id (fid), its
 * message id (mid), a set of delivery-state bits and an optional expiry timed from construction.
 * EdenLogicParser queues these frames, matches incoming text against rawCommand, fid and mid, and
 * drops a frame once isExpired turns true.
 */
using System;
namespace syvelin.Eden
{
	public class EdenLogicFrame: IEdenLogicFrame 
	{
		/// <summary>
		/// Builds a new request; the protocol draws a fresh random fid and mid, so a later reply
		/// can be paired with this frame by mid.
		/// </summary>
		public  EdenLogicFrame(string strCommand, string jsonArgs, bool wantsReturn, string tag, int msExpiringTime)
		{
			_source = EdenLogicProtocol.name;
			_tag 	= tag;
			_wantsReturn = wantsReturn;
			_msExpiringTime = msExpiringTime;
			EdenLogicProtocol.BuildMessage(strCommand, jsonArgs, out _fid, out _mid, out _rawCommand);
		}
		/// <summary>
		/// Builds a reply to a received message by reusing the peer's mid so the peer can pair it
		/// with its request; only fid is new, and a reply never waits for a return.
		/// </summary>
		public  EdenLogicFrame(int mid, string strCommand, string jsonArgs, string tag, int msExpiringTime)
		{
			_source = EdenLogicProtocol.name;
			_tag 	= tag;
			_wantsReturn = false;
			_msExpiringTime = msExpiringTime;
			EdenLogicProtocol.BuildMessageReturn( strCommand, jsonArgs,mid, out _fid, out _rawCommand);
		}
		/// <summary>
		/// Values are single bits OR-ed into statusFlags, so one frame can be Echo and End at once.
		/// </summary>
		public enum EStatus
		{
			Empty 	= 0x00,
			Sent	= 0x01,
			Echo	= 0x02,
			Ack		= 0x04,
			End		= 0x08,
		}
		private int 	_mid = 0;
		private int 	_fid = 0;
		private bool	_wantsReturn = false;
		private int 	_statusFlags = 0;
		private string 	_source = string.Empty;
		private string 	_rawCommand = string.Empty;
		private string 	_tag = string.Empty;
		private int 	_msExpiringTime = -1;
		private DateTime _start = DateTime.Now;
		
		
		public	string	source{ get{return _source;}}
		public	string	rawCommand{ get{return _rawCommand;}}
		public	string	tag{ get{return _tag;}}
		
		public 	int		fid{ get{return _fid;}}
		public 	int		mid{ get{return _mid;}}
		public	int		statusFlags{ get{return _statusFlags;}}
		public bool		wantsReturn{ get{ return _wantsReturn;}} 
		public 	int		msExpiringTime{ get{return _msExpiringTime;}}
		/// <summary>
		/// -1 never expires; otherwise, with 25000, a frame 25000 ms old is still live and one
		/// 25001 ms old is expired.
		/// </summary>
		public 	bool	isExpired{ get{ return _msExpiringTime == -1? false: (int)(DateTime.Now -_start).TotalMilliseconds  <= _msExpiringTime? false: true;  }}
		public 	bool	isEnd{ get{ return (_statusFlags & (int)EStatus.End) == (int)EStatus.End? true: false;  }}
		public DateTime startTime{get{ return _start;}}
		public override string ToString ()
		{
			// raw_command goes in without quotes because it is already a JSON object; flags print
			// as two hex digits.
			return "{\"src\":\"" 			+ _source + 
			"\",\"mid\":\""					+ _mid.ToString() + 
			"\",\"fid\":\""					+ _fid.ToString() + 
			"\",\"tag\":\""					+ _tag + 
			"\",\"start\":\""				+ _start.ToString("ddMMyyHmmss") + 
			"\",\"ms_expiring_time\":\""	+ _msExpiringTime.ToString() + 
			"\",\"is_expired\":\""			+ (isExpired? "1":"0") + 
			"\",\"flags\":\""				+ _statusFlags.ToString("X2") + 
			"\",\"wants_return\":\""		+ (_wantsReturn? "1":"0") + 
			"\",\"raw_command\":"			+ _rawCommand + "}";
		}
		public void AddStatus(EStatus eStatus){_statusFlags |= (int)eStatus;}
		public bool HasStatus(EStatus eStatus){return (_statusFlags & (int)eStatus) == (int)eStatus;}
	}
}
