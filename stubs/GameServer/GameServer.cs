// Stand-in for the game's HTTP server and the map tile server: the real ones are not here. It listens on
// 127.0.0.1 and answers each request for /<path> with the file <folder>/<path>.json (or <folder>/<path>,
// for tile images) and status 200, else 404; it prints each request's method, path and body, and keeps them
// for tests, which start it in-process on a free port.
//   dotnet run --project stubs/GameServer -- <port> <folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
	/// One request received: method, path (without the leading slash) and body.
	public class Request
	{
		public string method, path, body;
		public System.Collections.Specialized.NameValueCollection headers;
	}

	readonly HttpListener listener = new HttpListener();
	readonly List<Request> received = new List<Request>();
	public readonly string folder;
	public readonly int port;

	public GameServer(int port, string folder)
	{
		this.port = port;
		this.folder = folder;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Prefixes.Add("http://localhost:" + port + "/");
	}

	/// A port on the loopback interface that nothing listens on now.
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public List<Request> Received { get { lock (received) return new List<Request>(received); } }

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			Answer(context);
		}
	}

	void Answer(HttpListenerContext context)
	{
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
		Request request = new Request { method = context.Request.HttpMethod, path = context.Request.Url.AbsolutePath.TrimStart('/'), body = body };
		request.headers = new System.Collections.Specialized.NameValueCollection(context.Request.Headers);
		lock (received) received.Add(request);
		Console.WriteLine("{0} /{1} {2}", request.method, request.path, body);
		string file = Path.Combine(folder, request.path + ".json");
		if (!File.Exists(file)) file = Path.Combine(folder, request.path);
		HttpListenerResponse response = context.Response;
		try
		{
			if (request.path.Length > 0 && File.Exists(file))
			{
				byte[] data = File.ReadAllBytes(file);
				response.StatusCode = 200;
				response.OutputStream.Write(data, 0, data.Length);
			}
			else response.StatusCode = 404;
			response.Close();
		}
		catch (Exception) { }
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer(int.Parse(args[0]), args[1]);
		server.Start();
		Console.WriteLine("Game server stand-in on 127.0.0.1:{0}, answering from {1}", server.port, server.folder);
		Thread.Sleep(Timeout.Infinite);
	}
}
