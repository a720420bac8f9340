/*
 * Runs the Eve client against a Gateway started in this process and covers login outcomes, server
 * info, pushed and written values, reconnection and pause. EveHarness holds the shared plumbing.
 * StartGateway creates the settings database once per process, then builds a Gateway with one demo
 * account and a random serial. Client wraps an EveClient component and collects its error
 * callbacks into a list. Until steps Host frames while polling a condition. The tests observe
 * results through the controller's properties or by matching substrings in the error list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TcpClient = syvelin.Eden.TcpClient;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using UnityEngine;
using Xunit;

// The Eve client as EveClient drives it (a MonoBehaviour pumping EveClientController from Update) against the
// gateway stand-in started in this process on a free loopback port.
public static class EveHarness
{
	/// <summary>
	/// s_init guards s_ready, so the database path is set and Setting.Create runs once per process
	/// even when StartGateway is called from more than one thread.
	/// </summary>
	static readonly object s_init = new object();
	static bool s_ready;

	public static Gateway StartGateway(int maxClients = 4, string project = null)
	{
		lock (s_init)
		{
			if (!s_ready)
			{
				// The process id in the file name gives each test process its own database file,
				// and the ProcessExit handler deletes that file.
				string db = Path.Combine(Path.GetTempPath(), "embedded-tests-" + Environment.ProcessId + ".eden");
				syvelin.Storage.Data.Setting.pathDb = db;
				syvelin.Storage.Data.Setting.Create();
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(db);
				s_ready = true;
			}
		}
		// A new random serial for each gateway lets ReadsTheServerInfoOnceOpened tell this
		// gateway's serial apart from any other's.
		var settings = new Gateway.Settings { maxClients = maxClients, serial = "TEST" + Guid.NewGuid().ToString("N").Substring(0, 12) };
		// This single account is what LogIn uses, and its level 3 is what the client must report
		// back as EPriorityLevel.Level_3.
		settings.accounts.Add(new Gateway.Account { user = "demo", password = "demo", level = 3 });
		var gateway = new Gateway(settings, project);
		gateway.Start(0, 0);
		return gateway;
	}

	public static IEveClientController Client(List<string> errors, bool syncDb = false)
	{
		var go = new GameObject("eve");
		IEveClientController eve = go.AddComponent<EveClient>().syvelinController;
		eve.syncDb = syncDb;
		// The callback adds under a lock on the list, and Has reads under the same lock, so an add
		// and a lookup never overlap.
		eve.onErrorCallback += (sender, info) => { lock (errors) errors.Add(info); };
		return eve;
	}

	/// <summary>Runs frames until the condition holds (false after 10 s).</summary>
	public static bool Until(Func<bool> condition, float seconds = 10f)
	{
		// The deadline is wall-clock time, not frame time; the 5 ms sleep after each 1/30 s frame
		// gives real time to pass between frames.
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end)
		{
			Host.Step(1f / 30f);
			if (condition()) return true;
			Thread.Sleep(5);
		}
		// The condition is checked once more after the deadline, so a change that lands during the
		// final sleep still counts.
		return condition();
	}

	public static bool Has(List<string> errors, string text)
	{
		lock (errors) return errors.Exists(e => e.Contains(text));
	}

	public static IFrame NextFrame(TcpClientEve eve, uint uid)
	{
		IFrame found = null;
		Until(() =>
		{
			// Events for other parameters are dequeued and dropped; once a match is found the loop
			// stops dequeuing, so later events stay queued. On timeout, found is still null and is
			// returned as null.
			for (IEdenEvent e = eve.DequeueEvent(); e != null && found == null; e = eve.DequeueEvent())
				if (e.eventFrame != null && e.eventFrame.frame.parameterID == uid) found = e.eventFrame.frame;
			return found != null;
		});
		return found;
	}
}

[Collection("UnityHost")]
public class GatewayClientTests : IDisposable
{
	readonly List<string> m_errors = new List<string>();
	Gateway m_gateway;

	/// <summary>
	/// Host.Reset runs both before and after each test, so no scene objects from another test
	/// remain.
	/// </summary>
	public GatewayClientTests() { Host.Reset(); }

	public void Dispose()
	{
		Host.Reset();
		if (m_gateway != null) m_gateway.Stop();
	}

	IEveClientController LogIn(string password = "demo", string name = "test")
	{
		var eve = EveHarness.Client(m_errors);
		eve.Start("127.0.0.1", (ushort)m_gateway.port, "demo", password, name);
		return eve;
	}

	[Fact]
	public void LogsInRightAndIsRefusedForAWrongPasswordAFullServerOrNoServer()
	{
		// With maxClients 1, the first client holds the only slot, so the third login is refused
		// as full.
		m_gateway = EveHarness.StartGateway(maxClients: 1);
		var ok = LogIn();
		Assert.True(EveHarness.Until(() => ok.isReady));
		Assert.False(EveHarness.Has(m_errors, "AuthenticationFailed"));

		var wrong = LogIn("nope");
		// The state name is matched together with the comma after it, so another state whose name
		// merely starts with it would not count.
		Assert.True(EveHarness.Until(() => EveHarness.Has(m_errors, TcpClient.EState.AuthenticationFailed + ",")));
		Assert.False(wrong.isReady);

		var full = LogIn();
		Assert.True(EveHarness.Until(() => EveHarness.Has(m_errors, TcpClient.EState.MaxClientsReached + ",")));
		Assert.False(full.isReady);
		// Neither refused login takes a slot: only the first client is counted.
		Assert.Equal(1, m_gateway.clientsCount);

		// Binding port 0 and stopping at once yields a port with no listener, so connecting there
		// gives CanNotReachTheHost.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int closed = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var none = EveHarness.Client(m_errors);
		none.Start("127.0.0.1", (ushort)closed, "demo", "demo", "none");
		Assert.True(EveHarness.Until(() => EveHarness.Has(m_errors, TcpClient.EState.CanNotReachTheHost + ",")));
		Assert.False(none.isReady);
	}

	[Fact]
	public void LogsInWithAQuoteAndABackslashInThePassword()
	{
		m_gateway = EveHarness.StartGateway();
		// The account is edited after the gateway has started, so the password is checked against
		// the settings when the login arrives; the quote and backslash must survive the login
		// exchange.
		m_gateway.settings.accounts[0].password = "a\"b\\c";
		var eve = LogIn("a\"b\\c");
		Assert.True(EveHarness.Until(() => eve.isReady && m_gateway.clientsCount == 1));
	}

	[Fact]
	public void AnUnreachableHostIsRetriedOnTheOtherResolvedAddress()
	{
		m_gateway = EveHarness.StartGateway();
		syvelin.Storage.Data.Setting.SaveLoginResolve(new syvelin.Storage.Data.Setting.LoginResolve { NAME = "retry", DATA = "{\"localip\":\"127.0.0.1\",\"remoteip\":\"127.0.0.2\"}" });
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int closed = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var eve = EveHarness.Client(m_errors);
		eve.Start("127.0.0.1", (ushort)closed, "demo", "demo", "retry");
		Assert.True(EveHarness.Until(() => eve.currentAddress == "127.0.0.2"));
	}

	[Fact]
	public void ReadsTheServerInfoOnceOpened()
	{
		m_gateway = EveHarness.StartGateway();
		var eve = LogIn();
		// These values arrive after the connection opens, so the test waits until all three have
		// left their unset values.
		Assert.True(EveHarness.Until(() => eve.serverDbMd5 != string.Empty && eve.serverTimeStamp != string.Empty && eve.clientPriority != EPriorityLevel.Level_UnKnown));
		Assert.Equal(m_gateway.settings.serial, eve.serverSerial);
		Assert.Equal(EPriorityLevel.Level_3, eve.clientPriority);
		Assert.Equal(m_gateway.md5, eve.serverDbMd5);
		// The timestamp is only checked for being parsable as a date, not for its value.
		Assert.True(DateTime.TryParse(eve.serverTimeStamp, out _));
	}

	[Fact]
	public void APushedValueArrivesAsATypedFrame()
	{
		m_gateway = EveHarness.StartGateway();
		// TcpClientEve is used without a MonoBehaviour; Until still steps Host frames while the
		// test polls it.
		var eve = new TcpClientEve(true, true);
		eve.Start("127.0.0.1", (ushort)m_gateway.port, "demo", "demo", "values");
		Assert.True(EveHarness.Until(() => eve.isReady));
		// The gateway console command pushes parameter 120 as a float, and NextFrame waits for
		// that frame.
		m_gateway.Command("value 120 float 21.5");
		IFrame frame = EveHarness.NextFrame(eve, 120);
		Assert.NotNull(frame);
		Assert.Equal(EProtocolDataFrameScope.Physical, frame.scope);
		Assert.Equal(EValue.Float, frame.typeValue);
		Assert.Equal(21.5f, frame.GetAsFloat());
		eve.Stop();
	}

	[Fact]
	public void ATypedWriteIsStoredAndBroadcastToASecondClient()
	{
		m_gateway = EveHarness.StartGateway();
		var eve = LogIn();
		var second = new TcpClientEve(true, true);
		second.Start("127.0.0.1", (ushort)m_gateway.port, "demo", "demo", "second");
		Assert.True(EveHarness.Until(() => eve.isReady && second.isReady));

		// The write must be stored with its type (UInt) and then relayed to the other client as a
		// Physical frame.
		eve.commands.SendParameterValueAsUint(130, 0xFF8000u);
		Assert.True(EveHarness.Until(() => m_gateway.Value(130) != null));
		Assert.Equal(EValue.UInt, m_gateway.Value(130).typeValue);
		IFrame frame = EveHarness.NextFrame(second, 130);
		Assert.NotNull(frame);
		Assert.Equal(EProtocolDataFrameScope.Physical, frame.scope);
		Assert.Equal(0xFF8000u, frame.GetAsUInt());
		second.Stop();
	}

	[Fact]
	public void ReconnectsAfterTheGatewayDropsIt()
	{
		m_gateway = EveHarness.StartGateway();
		var eve = LogIn();
		Assert.True(EveHarness.Until(() => eve.isReady && eve.serverSerial != string.Empty));
		// After the gateway drops the client, the client logs ConnectionLost in brackets and then
		// reconnects by itself, bringing the count back to 1.
		m_gateway.Command("drop");
		Assert.True(EveHarness.Until(() => EveHarness.Has(m_errors, "[" + TcpClient.EState.ConnectionLost + "]")));
		Assert.True(EveHarness.Until(() => eve.isReady && m_gateway.clientsCount == 1));
	}

	[Fact]
	public void PauseStopsTheTrafficAndResumeBringsItBack()
	{
		m_gateway = EveHarness.StartGateway();
		var eve = LogIn();
		Assert.True(EveHarness.Until(() => eve.isReady && m_gateway.clientsCount == 1));

		// Pausing clears isReady at once, before any frame runs. The write to 141 made while
		// paused never reaches the gateway, while 140, sent after resuming, does.
		Host.Pause(true);
		Assert.False(eve.isReady);
		Assert.True(EveHarness.Until(() => m_gateway.clientsCount == 0));
		eve.commands.SendParameterValueAsByte(141, 1);

		Host.Pause(false);
		Assert.True(EveHarness.Until(() => eve.isReady && m_gateway.clientsCount == 1));
		eve.commands.SendParameterValueAsByte(140, 1);
		Assert.True(EveHarness.Until(() => m_gateway.Value(140) != null));
		Assert.Null(m_gateway.Value(141));
	}
}
