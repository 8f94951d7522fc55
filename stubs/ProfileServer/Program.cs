// Plain stand-in for the game's server: the online profile (stars per level) and the stats routes.
// Usage: dotnet run --project stubs/ProfileServer -- PORT [DATAFILE]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

public static class Program
{
	// udid -> world ("1", "2", ...) -> level ("1", "2", ...) -> stars
	private static Dictionary<string, Dictionary<string, Dictionary<string, int>>> profiles =
		new Dictionary<string, Dictionary<string, Dictionary<string, int>>>();
	private static string dataFile;

	public static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: ProfileServer PORT [DATAFILE]");
			return 2;
		}
		dataFile = args.Length > 1 ? args[1] : null;
		if (dataFile != null && File.Exists(dataFile))
		{
			profiles = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, int>>>>(File.ReadAllText(dataFile));
		}

		HttpListener listener = new HttpListener();
		string prefix = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(prefix);
		listener.Start();
		Console.WriteLine("listening on " + prefix);
		Console.Out.Flush();

		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			int code;
			string body = Answer(context.Request, out code);
			Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + code);
			Console.Out.Flush();

			byte[] bytes = Encoding.UTF8.GetBytes(body);
			// an unknown udid is answered with HTTP 200 and "code":401 in the body: the game reads
			// the body only when the request did not fail, and then shows "No account"
			context.Response.StatusCode = code == 401 ? 200 : code;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	// Returns the JSON answer; code is the "code" it carries.
	private static string Answer(HttpListenerRequest request, out int code)
	{
		string path = request.Url.AbsolutePath;
		NameValueCollection query = request.QueryString;
		code = 200;

		if (request.HttpMethod == "GET" && path == "/crazyshuttle/profile")
		{
			Dictionary<string, Dictionary<string, int>> worlds;
			string udid = query["udid"];
			if (udid == null || !profiles.TryGetValue(udid, out worlds))
			{
				code = 401;
				return "{\"code\":401}";
			}
			StringBuilder answer = new StringBuilder("{\"code\":200");
			foreach (KeyValuePair<string, Dictionary<string, int>> world in worlds.OrderBy(w => int.Parse(w.Key)))
			{
				if (world.Value.Count == 0)
				{
					continue;
				}
				int highest = world.Value.Keys.Max(l => int.Parse(l));
				List<string> stars = new List<string>();
				for (int level = 1; level <= highest; level++)
				{
					int n;
					stars.Add(world.Value.TryGetValue(level.ToString(), out n) ? n.ToString() : "0");
				}
				answer.Append(",\"world" + world.Key + "\":\"" + string.Join(",", stars) + "\"");
			}
			return answer.Append("}").ToString();
		}

		if (request.HttpMethod == "GET" && path == "/crazyshuttle/update/profile")
		{
			string udid = query["udid"];
			string[] update = query["update"].Split(',');
			int world = int.Parse(update[0]), level = int.Parse(update[1]), stars = int.Parse(update[2]);
			Dictionary<string, Dictionary<string, int>> worlds;
			if (!profiles.TryGetValue(udid, out worlds))
			{
				worlds = new Dictionary<string, Dictionary<string, int>>();
				profiles[udid] = worlds;
			}
			Dictionary<string, int> levels;
			if (!worlds.TryGetValue(world.ToString(), out levels))
			{
				levels = new Dictionary<string, int>();
				worlds[world.ToString()] = levels;
			}
			levels[level.ToString()] = stars;
			if (dataFile != null)
			{
				File.WriteAllText(dataFile, JsonSerializer.Serialize(profiles, new JsonSerializerOptions { WriteIndented = true }));
			}
			return "{\"code\":200}";
		}

		if (request.HttpMethod == "GET" && (path == "/update/game/level" || path == "/update/application/launch"))
		{
			Console.WriteLine("stats: " + path + request.Url.Query);
			return "{\"code\":200}";
		}

		code = 404;
		return "{\"code\":404}";
	}
}
