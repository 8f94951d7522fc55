// Stand-in for Unity 4: time, screen, input, application, log, saved preferences, web requests,
// resources and the immediate-mode GUI, all driven by the Player's frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		internal static double scaledTime;
		internal static double realTime;

		public static float deltaTime { get { return Player.FrameStep * timeScale; } }
		public static float realtimeSinceStartup { get { return (float)realTime; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static KeyCode keyUp = KeyCode.None;

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Fixed at Android here, whereas Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(string name) { Player.pendingLoad = name; }
	}

	public static class Debug
	{
		/// <summary>
		/// A null message throws here, since ToString is called on it, whereas Unity logs it as
		/// Null.
		/// </summary>
		public static void Log(object message) { Player.Print(message.ToString()); }
		public static void LogWarning(object message) { Player.Print("Warning: " + message); }
		public static void LogError(object message) { Player.Print("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		internal static Dictionary<string, string> strings = new Dictionary<string, string>();
		internal static string file;

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { ints[key] = value; Save(); }
		public static string GetString(string key) { string v; return strings.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { strings[key] = value; Save(); }

		internal static void Load(string path)
		{
			file = path;
			ints.Clear();
			strings.Clear();
			if (path != null && File.Exists(path))
			{
				JsonElement root = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
				foreach (JsonProperty p in root.GetProperty("ints").EnumerateObject())
				{
					ints[p.Name] = p.Value.GetInt32();
				}
				foreach (JsonProperty p in root.GetProperty("strings").EnumerateObject())
				{
					strings[p.Name] = p.Value.GetString();
				}
			}
		}

		private static void Save()
		{
			if (file != null)
			{
				File.WriteAllText(file, JsonSerializer.Serialize(new { ints = ints, strings = strings }));
			}
		}
	}

	public class WWW
	{
		private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private Task<string[]> request;

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			Uri uri = new Uri(url);
			// With UNITY_WWW_HOST set, only the url's path and query are kept and sent to that
			// host, whereas Unity's WWW always fetches the url as given.
			if (!string.IsNullOrEmpty(host))
			{
				uri = new Uri(new Uri(host), uri.PathAndQuery);
			}
			request = Fetch(uri);
		}

		private static async Task<string[]> Fetch(Uri uri)
		{
			try
			{
				HttpResponseMessage answer = await client.GetAsync(uri);
				string body = await answer.Content.ReadAsStringAsync();
				return new string[] { body, answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase };
			}
			catch (HttpRequestException e) when (e.HttpRequestError == HttpRequestError.NameResolutionError)
			{
				return new string[] { string.Empty, "java.net.UnknownHostException: Unable to resolve host \"" + uri.Host + "\"" };
			}
			catch (Exception e)
			{
				return new string[] { string.Empty, e.Message };
			}
		}

		internal void Wait() { request.Wait(); }

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Result[0]; } }
		public string error { get { return request.Result[1]; } }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			name = string.Empty;
		}

		public Color[] GetPixels() { return pixels != null ? (Color[])pixels.Clone() : new Color[width * height]; }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() {}
	}

	public static class Resources
	{
		private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if (type == typeof(GUISkin))
			{
				return File.Exists(file + ".guiskin") ? GUISkin.Read(file + ".guiskin") : null;
			}
			return File.Exists(file + ".png") ? ReadPng(file + ".png") : null;
		}

		public static Object[] LoadAll(string folder, Type type)
		{
			string dir = Path.Combine(Root, folder);
			if (!Directory.Exists(dir))
			{
				return new Object[0];
			}
			string[] files = Directory.GetFiles(dir, "*.png");
			Array.Sort(files, StringComparer.Ordinal);
			return Array.ConvertAll(files, f => (Object)ReadPng(f));
		}

		/// <summary>
		/// Only the width and height are read, as big-endian ints at bytes 16 and 20 of the PNG
		/// header; unlike Unity, no pixels are loaded.
		/// </summary>
		private static Texture2D ReadPng(string file)
		{
			byte[] header = new byte[24];
			using (FileStream s = File.OpenRead(file))
			{
				s.ReadExactly(header, 0, 24);
			}
			Texture2D texture = new Texture2D(ReadInt(header, 16), ReadInt(header, 20));
			texture.name = Path.GetFileNameWithoutExtension(file);
			return texture;
		}

		private static int ReadInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ScaleMode { StretchToFill, ScaleAndCrop }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		private Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		internal static GUISkin Read(string file)
		{
			GUISkin skin = new GUISkin();
			skin.name = Path.GetFileNameWithoutExtension(file);
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2)
				{
					skin.styles[parts[0]] = new GUIStyle { name = parts[0], fontSize = int.Parse(parts[1]) };
				}
			}
			return skin;
		}

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (styleName != null && styles.TryGetValue(styleName, out style))
			{
				return style;
			}
			Debug.LogError("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return new GUIStyle();
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Player.Record("texture", image == null ? "(none)" : image.name, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Player.Record("label", "\"" + text + "\"", position); }
		public static void Box(Rect position, string text) { Player.Record("box", "\"" + text + "\"", position); }

		public static bool Button(Rect position, string text)
		{
			Rect placed = Player.Record("button", "\"" + text + "\"", position);
			// Any touch that ends inside the button this frame presses it, whereas Unity reacts to
			// the GUI's mouse events. Touch y counts from the bottom of the screen and GUI y from
			// the top, hence Screen.height minus y.
			foreach (Touch t in Input.current)
			{
				if (t.phase == TouchPhase.Ended && placed.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
				{
					return true;
				}
			}
			return false;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			if (angle == 0f)
			{
				return;
			}
			float half = angle * Mathf.PI / 360f;
			Quaternion q = new Quaternion(0f, 0f, (float)Math.Sin(half), (float)Math.Cos(half));
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, q, Vector3.one)
				* Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
