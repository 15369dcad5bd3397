// Stand-in of the game's online lap server (not the real one): a small HttpListener on 127.0.0.1
// that answers the game's three calls, told apart by the path's last segment whatever host the
// proxied URL names, and keeps the laps in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class Lap {
	public int id;
	public string nombre;
	public int moto;
	public int circuito;
	public int tiempo;
	public string data;
	public int android;
}

public class LapServer {
	public List<Lap> laps = new List<Lap>();
	private HttpListener listener = new HttpListener();

	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new LapServer().Start(port);
		Console.WriteLine("lap server on 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(int port) {
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	public void Stop() {
		listener.Close();
	}

	private void Serve() {
		while(true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch(Exception) {
				return;
			}
			int status = 200;
			string body;
			lock(laps) {
				body = Answer(context.Request, ref status);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private string Answer(HttpListenerRequest request, ref int status) {
		string path = request.Url.AbsolutePath;
		string call = path.Substring(path.LastIndexOf('/') + 1);
		if(call == "ServletStoreLap" && request.HttpMethod == "POST") {
			Dictionary<string, string> form = new Dictionary<string, string>();
			string content = new StreamReader(request.InputStream).ReadToEnd();
			foreach(string pair in content.Split('&')) {
				string[] parts = pair.Split('=');
				if(parts.Length == 2) {
					form[WebUtility.UrlDecode(parts[0])] = WebUtility.UrlDecode(parts[1]);
				}
			}
			Lap lap = new Lap();
			lap.id = laps.Count + 1;
			lap.nombre = Field(form, "nombre");
			int.TryParse(Field(form, "moto"), out lap.moto);
			int.TryParse(Field(form, "circuito"), out lap.circuito);
			int.TryParse(Field(form, "tiempo"), out lap.tiempo);
			lap.data = Field(form, "data");
			int.TryParse(Field(form, "android"), out lap.android);
			laps.Add(lap);
			return "" + lap.id;
		}
		if(call == "ServletScoresByCircuit") {
			int circuit;
			int.TryParse(request.QueryString["circuito"], out circuit);
			List<Lap> best = laps.FindAll(l => l.circuito == circuit);
			best.Sort((a, b) => a.tiempo.CompareTo(b.tiempo));
			StringBuilder rows = new StringBuilder();
			for(int i = 0; i < best.Count && i < 5; i++) {
				Lap lap = best[i];
				rows.Append(lap.id + "\t" + lap.tiempo + "\t" + lap.nombre + "\t" + lap.moto + "\tnone\t" + Platform(lap) + "\n");
			}
			return rows.ToString();
		}
		if(call == "ServletDataById") {
			int id;
			int.TryParse(request.QueryString["id"], out id);
			if(id >= 1 && id <= laps.Count) {
				Lap lap = laps[id - 1];
				return lap.nombre + "\n" + lap.moto + "\n" + lap.circuito + "\nUnknown\n" + Platform(lap) + "\n" + lap.tiempo + "\n" + lap.data;
			}
		}
		status = 404;
		return "";
	}

	private static string Field(Dictionary<string, string> form, string name) {
		string value;
		return form.TryGetValue(name, out value) ? value : "";
	}

	private static int Platform(Lap lap) {
		return lap.android == 1 ? 0 : 1;
	}
}
