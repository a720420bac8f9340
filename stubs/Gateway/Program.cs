// Stand-in for the Eden gateway: the program around Gateway.
//   dotnet run --project stubs/Gateway -- [--address 127.0.0.1] [--port 18000] [--input-port 19000] [--project FILE] [--settings FILE] [--mjpeg PORT]
// Without --project it serves fixture/project.json (built into a .eden). --mjpeg also starts the IP camera stand-in (MjpegServer) on that loopback port.
// Lines on standard input: value UID TYPE VALUE | ready UID | alert [LEVEL] TEXT | reload | drop | quit
using System;
using System.IO;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		int port = 18000, inputPort = 19000, mjpeg = -1;
		string dir = AppContext.BaseDirectory;
		string settings = Path.Combine(dir, "gateway.json"), project = Gateway.fixture, address = "127.0.0.1";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--address": address = args[i + 1]; break;
				case "--port": port = int.Parse(args[i + 1]); break;
				case "--input-port": inputPort = int.Parse(args[i + 1]); break;
				case "--project": project = args[i + 1]; break;
				case "--settings": settings = args[i + 1]; break;
				case "--mjpeg": mjpeg = int.Parse(args[i + 1]); break;
				default: System.Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}

		Gateway gateway = new Gateway(Gateway.Settings.Load(settings), project);
		gateway.Start(port, inputPort, address);
		if (mjpeg >= 0)
		{
			MjpegServer camera = new MjpegServer();
			camera.Start(mjpeg);
			System.Console.WriteLine("camera on http://127.0.0.1:" + camera.port + "/");
		}

		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") { gateway.Stop(); return 0; }
			gateway.Command(line);
		}
		Thread.Sleep(Timeout.Infinite); // no more input: serve until killed
		return 0;
	}
}
