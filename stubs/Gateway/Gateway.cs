// Stand-in for the Eden gateway (the "Eve" server that commands the plant's devices), on a loopback address only.
// It speaks the client's frame protocol (syvelin.Eden.Frame): the login of syvelin.Eden.TcpClient against the
// accounts of its settings file and its maximum of clients; server info (serial, client level, timestamp,
// version, md5 of its project file); typed Read answers from the values it stores; a Write is stored and sent
// as Physical to every client; the configuration download (1010006, 1010026, 1010027); 1010018 ready pushes,
// 1010022 alerts and 1010003 reloads; the logic layer (acks, week timers and remote scenarios answered from what
// it stores, a recorded remote scenario played back). The project is a .eden file, or a plain text source (the
// project JSON, e.g. fixture/project.json) that it builds into a .eden (syvelin.Storage.Data.Eden), each image it
// names a blank placeholder.
// A second port takes the device input of syvelin.Eden.TcpClientDeviceInput and prints each action.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using TcpClient = syvelin.Eden.TcpClient;
using syvelin;
using syvelin.Eden;

public class Gateway
{
	public class Account { public string user; public string password; public byte level = 1; }

	public class Settings
	{
		public List<Account> accounts = new List<Account>();
		public int maxClients = 4;
		public string serial = "0000000000000001";
		public string version = "1.0.0";
		public Dictionary<string, string> values = new Dictionary<string, string>(); // UID: "TYPE VALUE"

		public static Settings Load(string path)
		{
			return JsonSerializer.Deserialize<Settings>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
		}
	}

	class Client { public Socket socket; public NetworkStream stream; public Account account; public string name; }

	const int BlockSize = 8192;
	static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII=");
	static readonly string[] ImageKeys = { "path", "pathSelected", "background", "backgroundImage", "gui/src" };
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public readonly Settings settings;
	public string projectFile;
	public Action<string> onPrint;

	readonly Dictionary<uint, IFrame> m_values = new Dictionary<uint, IFrame>();
	readonly List<Client> m_clients = new List<Client>();
	readonly Dictionary<string, string> m_logic = new Dictionary<string, string>();
	byte[] m_project = new byte[0];
	string m_md5 = string.Empty;
	TcpListener m_listener, m_inputListener;

	public Gateway(Settings settings, string projectFile)
	{
		this.settings = settings;
		this.projectFile = projectFile;
		foreach (KeyValuePair<string, string> v in settings.values)
		{
			string[] w = v.Value.Split(' ', 2);
			Frame f = ValueFrame(EProtocolDataFrameScope.Physical, uint.Parse(v.Key), w[0], w.Length > 1 ? w[1] : "");
			m_values[f.parameterID] = f;
		}
	}

	public static string fixture { get { return Path.Combine(AppContext.BaseDirectory, "fixture", "project.json"); } }

	public int port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }
	public int inputPort { get { return ((IPEndPoint)m_inputListener.LocalEndpoint).Port; } }
	public string md5 { get { return m_md5; } }
	public int clientsCount { get { lock (m_clients) return m_clients.Count; } }

	/// <summary>The value stored for a parameter, or null.</summary>
	public IFrame Value(uint uid)
	{
		lock (m_values) return m_values.ContainsKey(uid) ? m_values[uid] : null;
	}

	/// <summary>Listens on a loopback address (127.0.0.1 unless given, e.g. 127.0.0.3 for a client whose port is fixed).</summary>
	public void Start(int port, int inputPort, string address = "127.0.0.1")
	{
		LoadProject();
		m_listener = new TcpListener(IPAddress.Parse(address), port);
		m_listener.Start();
		m_inputListener = new TcpListener(IPAddress.Parse(address), inputPort);
		m_inputListener.Start();
		Spawn(() => Accept(m_listener, Serve));
		Spawn(() => Accept(m_inputListener, ServeInput));
		Print("gateway on " + address + ":" + this.port + ", device input on " + address + ":" + this.inputPort + ", project md5 " + m_md5);
	}

	public void Stop()
	{
		m_listener.Stop();
		m_inputListener.Stop();
		DropAll();
	}

	/// <summary>A line of standard input: value UID TYPE VALUE | ready UID | alert [LEVEL] TEXT | reload | drop.</summary>
	public void Command(string line)
	{
		string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			switch (w[0])
			{
				case "value":
					Store(ValueFrame(EProtocolDataFrameScope.Physical, uint.Parse(w[1]), w[2], w.Length > 3 ? w[3] : ""));
					break;
				case "ready":
					Broadcast(StringFrame(EProtocolDataFrameScope.Physical, (uint)EEveCommand.CmdQueryParameterReady, "{\"id\":" + uint.Parse(w[1]) + ",\"ready\":1}"));
					break;
				case "alert":
					int level;
					string text = line.Trim().Substring(5).Trim();
					if (w.Length > 2 && int.TryParse(w[1], out level)) text = text.Substring(w[1].Length).Trim(); else level = (int)EPriorityLevel.Level_Alert;
					Broadcast(StringFrame(EProtocolDataFrameScope.Physical, (uint)EEveCommand.CmdEdenMessage, "<msg level=\"" + level + "\">" + text + "</msg>"));
					break;
				case "reload":
					LoadProject();
					Frame f = NewFrame(EProtocolDataFrameScope.Physical, (uint)EEveCommand.CmdSystemReload);
					f.SetAsUChar(1);
					Broadcast(f);
					Print("reload, project md5 " + m_md5);
					break;
				case "drop":
					DropAll();
					break;
				default:
					Print("commands: value UID uchar|float|uint|string|data VALUE | ready UID | alert [LEVEL] TEXT | reload | drop | quit");
					break;
			}
		}
		catch (Exception e)
		{
			Print("bad command '" + line + "': " + e.Message);
		}
	}

	public void DropAll()
	{
		lock (m_clients)
		{
			foreach (Client c in m_clients) c.socket.Close();
			m_clients.Clear();
		}
		Print("dropped every connection");
	}

	void LoadProject()
	{
		if (projectFile != null && projectFile.EndsWith(".json"))
		{
			string eden = Path.Combine(Path.GetTempPath(), "gateway-" + Guid.NewGuid().ToString("N") + ".eden");
			BuildEden(projectFile, eden);
			m_project = File.ReadAllBytes(eden);
			File.Delete(eden);
		}
		else
		{
			m_project = File.Exists(projectFile) ? File.ReadAllBytes(projectFile) : new byte[0];
		}
		m_md5 = Convert.ToHexStringLower(MD5.HashData(m_project));
	}

	/// <summary>Builds a .eden from the project JSON: the JSON itself and a blank image for each image it names,
	/// stored without a leading "./" (the plant refers to "./ground.png" and loads "ground.png").</summary>
	public static void BuildEden(string source, string eden)
	{
		string text = File.ReadAllText(source);
		List<string> images = new List<string>();
		ImageNames(JsonNode.Parse(text), images);
		using (SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(eden))
		{
			db.CreateTable<syvelin.Storage.Data.Eden.Project>();
			db.CreateTable<syvelin.Storage.Data.Eden.Image>();
			db.Insert(new syvelin.Storage.Data.Eden.Project { JSON = text });
			foreach (string name in images) db.InsertOrReplace(new syvelin.Storage.Data.Eden.Image { NAME = name, DATA = Blank });
		}
	}

	static void ImageNames(JsonNode node, List<string> into)
	{
		if (node is JsonArray) foreach (JsonNode n in (JsonArray)node) ImageNames(n, into);
		if (!(node is JsonObject)) return;
		foreach (KeyValuePair<string, JsonNode> kv in (JsonObject)node)
		{
			if (Array.IndexOf(ImageKeys, kv.Key) >= 0 && kv.Value is JsonValue && !string.IsNullOrEmpty((string)kv.Value)) into.Add(((string)kv.Value).StartsWith("./") ? ((string)kv.Value).Substring(2) : (string)kv.Value);
			else ImageNames(kv.Value, into);
		}
	}

	void Print(string text)
	{
		System.Console.WriteLine(text);
		if (onPrint != null) onPrint(text);
	}

	static void Spawn(ThreadStart run)
	{
		Thread t = new Thread(run);
		t.IsBackground = true;
		t.Start();
	}

	static void Accept(TcpListener listener, Action<Socket> serve)
	{
		try
		{
			while (true)
			{
				Socket s = listener.AcceptSocket();
				Spawn(() => serve(s));
			}
		}
		catch (Exception) { } // stopped
	}

	#region Eve clients
	void Serve(Socket socket)
	{
		Client c = new Client { socket = socket, stream = new NetworkStream(socket) };
		try
		{
			if (!Login(c)) { socket.Close(); return; }
			while (true) Handle(c, TcpClient.ReadFrame(c.stream));
		}
		catch (Exception) { }
		socket.Close();
		bool removed;
		lock (m_clients) removed = m_clients.Remove(c);
		if (removed) Print("client '" + c.name + "' (" + c.account.user + ") left");
	}

	bool Login(Client c)
	{
		IFrame login = TcpClient.ReadFrame(c.stream);
		JsonNode o = JsonNode.Parse(login.GetAsString());
		string user = (string)o["user"], password = (string)o["password"];
		c.name = (string)o["name"];
		c.account = settings.accounts.Find(a => a.user == user && a.password == password);
		TcpClient.EState answer = TcpClient.EState.AuthenticationFailed;
		lock (m_clients)
		{
			if (c.account != null)
			{
				answer = m_clients.Count < settings.maxClients ? TcpClient.EState.Opened : TcpClient.EState.MaxClientsReached;
				if (answer == TcpClient.EState.Opened) m_clients.Add(c);
			}
			Frame f = NewFrame(EProtocolDataFrameScope.Response, (uint)EEdenSystemParameters.Application);
			f.SetAsUChar((byte)answer);
			Send(c, f);
		}
		Print("login of '" + c.name + "' as " + user + ": " + answer);
		return answer == TcpClient.EState.Opened;
	}

	void Handle(Client c, IFrame frame)
	{
		uint uid = frame.parameterID;
		if (frame.scope == EProtocolDataFrameScope.Write || frame.scope == EProtocolDataFrameScope.Physical)
		{
			Print("write " + uid + " " + frame.typeValue + " " + (frame.typeValue == EValue.BinaryData ? frame.dataSize + " bytes" : frame.GetAsString()) + " from '" + c.name + "'");
			Frame physical = Copy(frame);
			physical.SetFrameScope(EProtocolDataFrameScope.Physical);
			Store(physical);
			if (frame.typeValue == EValue.CharString) Logic(c, uid, frame.GetAsString());
			return;
		}
		if (frame.scope != EProtocolDataFrameScope.Read) return;

		Frame r = NewFrame(EProtocolDataFrameScope.Response, uid);
		switch ((EEveCommand)uid)
		{
			case EEveCommand.CmdQueryServerSerial: r.SetAsString(settings.serial); break;
			case EEveCommand.CmdQueryClientLevel: r.SetAsUChar(c.account.level); break;
			case EEveCommand.CmdQueryServerTimeStamp: r.SetAsString(DateTime.Now.ToString("s", Inv)); break;
			case EEveCommand.CmdQueryServerVersion: r.SetAsString(settings.version); break;
			case EEveCommand.CmdQueryDbMd5: r.SetAsString(m_md5); break;
			case EEveCommand.CmdQueryDownloadConfiguration: r.SetAsString(m_md5); break;
			case EEveCommand.CmdQueryFileSize: r.SetAsUInt((uint)m_project.Length); break;
			case EEveCommand.CmdQueryFileData:
				int offset = (int)frame.GetAsUInt();
				byte[] block = new byte[Math.Max(0, Math.Min(BlockSize, m_project.Length - offset))];
				Array.Copy(m_project, offset, block, 0, block.Length);
				r.SetAsData(block);
				break;
			case EEveCommand.CmdQueryParameterReady: r.SetAsString("{\"id\":" + frame.GetAsUInt() + ",\"ready\":1}"); break;
			default:
				IFrame value = Value(uid);
				if (value == null) { Print("read " + uid + ": no value"); return; }
				r = Copy(value);
				r.SetFrameScope(EProtocolDataFrameScope.Response);
				break;
		}
		Send(c, r);
	}

	/// <summary>Stores a value and sends it as Physical to every client.</summary>
	void Store(Frame physical)
	{
		lock (m_values) m_values[physical.parameterID] = physical;
		Broadcast(physical);
	}

	/// <summary>The logic layer: a message {"src","fid","msg":{"mid","cmd","args"}} is acknowledged with {"src","fid"};
	/// timer and remote scenario commands are answered with the same mid from what is stored; a remote scenario set
	/// to "1" plays its recorded actions.</summary>
	void Logic(Client c, uint uid, string text)
	{
		JsonNode o;
		try { o = JsonNode.Parse(text); } catch (Exception) { return; }
		if (!(o is JsonObject) || o["fid"] == null || o["msg"] == null) return;
		Send(c, StringFrame(EProtocolDataFrameScope.Physical, uid, "{\"src\":\"gateway\",\"fid\":\"" + o["fid"] + "\"}"));

		JsonNode msg = o["msg"];
		string cmd = (string)msg["cmd"], mid = msg["mid"].ToString();
		JsonNode args = msg["args"] ?? new JsonObject();
		string key = uid + "/" + (args["pid"] != null ? "timer/" + args["pid"] : "scenario");
		string answer = null;
		lock (m_logic)
		{
			switch (cmd)
			{
				case "timer_set":
				case "remotescenario_value_set":
					m_logic[key] = args.ToJsonString();
					answer = m_logic[key];
					if (cmd == "remotescenario_value_set" && (string)args["value"] == "1" && m_logic.ContainsKey(uid + "/recorder"))
						Play(JsonNode.Parse(m_logic[uid + "/recorder"])["actions"].AsArray());
					break;
				case "timer_get":
					answer = m_logic.ContainsKey(key) ? m_logic[key] : "{\"pid\":\"" + args["pid"] + "\",\"enable\":0,\"events\":[]}";
					break;
				case "remotescenario_value_get":
					answer = m_logic.ContainsKey(key) ? m_logic[key] : "{\"value\":\"\"}";
					break;
				case "remotescenario_set":
					m_logic[uid + "/recorder"] = args.ToJsonString();
					answer = "{\"error\":0}";
					break;
				case "timer_getall":
					foreach (KeyValuePair<string, string> kv in m_logic)
						if (kv.Key.StartsWith(uid + "/timer/")) Send(c, LogicFrame(uid, EdenLogicProtocol.GetRandomID().ToString(), "timer_get", kv.Value));
					break;
			}
		}
		if (answer != null) Send(c, LogicFrame(uid, mid, cmd, answer));
		Print("logic " + uid + " " + cmd + " " + args.ToJsonString() + (answer != null ? " -> " + answer : ""));
	}

	/// <summary>Writes each recorded value, in the type stored for its parameter, after its delay from the previous one.</summary>
	void Play(JsonArray actions)
	{
		Spawn(() =>
		{
			foreach (JsonNode a in actions)
			{
				Thread.Sleep((int)a["delay"]);
				uint uid = (uint)a["uid"];
				IFrame old = Value(uid);
				Frame f = NewFrame(EProtocolDataFrameScope.Physical, uid);
				if (old == null || old.typeValue == EValue.CharString || old.typeValue == EValue.BinaryData) f.SetAsString((string)a["value"]);
				else { f.SetTypeValue((byte)old.typeValue); f.SetValueWithCast(Convert.ChangeType((string)a["value"], old.GetAsObject().GetType(), Inv)); }
				Print("play " + uid + " " + (string)a["value"]);
				Store(f);
			}
		});
	}

	static Frame LogicFrame(uint uid, string mid, string cmd, string args)
	{
		return StringFrame(EProtocolDataFrameScope.Physical, uid, "{\"src\":\"gateway\",\"fid\":\"" + EdenLogicProtocol.GetRandomID() + "\",\"msg\":{\"mid\":\"" + mid + "\",\"cmd\":\"" + cmd + "\",\"args\":" + args + "}}");
	}

	void Broadcast(IFrame frame)
	{
		Client[] all;
		lock (m_clients) all = m_clients.ToArray();
		foreach (Client c in all) Send(c, frame);
	}

	static void Send(Client c, IFrame frame)
	{
		try { lock (c) TcpClient.WriteFrame(c.stream, frame); }
		catch (Exception) { c.socket.Close(); }
	}
	#endregion

	#region Device input
	void ServeInput(Socket socket)
	{
		NetworkStream stream = new NetworkStream(socket);
		Print("device input connected");
		try
		{
			while (true)
			{
				IFrame f = TcpClient.ReadFrame(stream);
				EDeviceInputAction action = (EDeviceInputAction)f.parameterID;
				string data = string.Empty;
				switch (action)
				{
					case EDeviceInputAction.MouseMove:
					case EDeviceInputAction.MouseScroll:
						byte[] d = (byte[])f.GetAsObject();
						data = " " + BitConverter.ToSingle(d, 0).ToString(Inv) + " " + BitConverter.ToSingle(d, 4).ToString(Inv);
						break;
					case EDeviceInputAction.KeyboardString: data = " " + f.GetAsString(); break;
					case EDeviceInputAction.KeyboardVirtualKey: data = " " + (EVirtualKey)f.GetAsUShort(); break;
				}
				Print("input " + action + data);
			}
		}
		catch (Exception) { }
		socket.Close();
		Print("device input disconnected");
	}
	#endregion

	#region Frames
	static Frame NewFrame(EProtocolDataFrameScope scope, uint uid)
	{
		Frame f = new Frame();
		f.SetFrameScope(scope);
		f.SetParameterID(uid);
		return f;
	}

	static Frame StringFrame(EProtocolDataFrameScope scope, uint uid, string text)
	{
		Frame f = NewFrame(scope, uid);
		f.SetAsString(text);
		return f;
	}

	static Frame Copy(IFrame frame)
	{
		Frame f = new Frame();
		byte[] header = new byte[Frame.headerSize];
		Array.Copy(frame.bufferPtr, header, header.Length);
		f.SetFromHeader(header);
		Array.Copy(frame.bufferPtr, f.bufferPtr, frame.bufferSize);
		return f;
	}

	/// <summary>A typed value: uchar, float, uint, string or data (hex bytes).</summary>
	public static Frame ValueFrame(EProtocolDataFrameScope scope, uint uid, string type, string text)
	{
		Frame f = NewFrame(scope, uid);
		switch (type)
		{
			case "uchar": f.SetAsUChar(byte.Parse(text, Inv)); break;
			case "float": f.SetAsFloat(float.Parse(text, Inv)); break;
			case "uint": f.SetAsUInt(uint.Parse(text, Inv)); break;
			case "string": f.SetAsString(text); break;
			case "data": f.SetAsData(Convert.FromHexString(text.Replace(" ", ""))); break;
			default: throw new ArgumentException("unknown type " + type);
		}
		return f;
	}
	#endregion
}
