// Stand-in for the Unity engine's services that the scripts call: PlayerPrefs (kept in memory for the run),
// Application, Screen, Resources (loads the placeholder images shipped under a Resources folder), Debug,
// Input (fed by EngineHost.KeyDown/KeyUp), WWW (a real fetch of file: and http: URLs) and the inspector
// attributes, which change nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		static T Get<T>(string key, T defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		/// <summary>
		/// Only records the address in EngineHost.LastOpenedUrl; Unity hands it to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.LastOpenedUrl = url; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			// Only sprites stored as .png files load here, and any other type gives null; Unity's
			// Resources.Load loads any asset type found under a Resources folder.
			if (typeof(T) != typeof(Sprite) || !File.Exists(file)) {
				return null;
			}
			Texture2D tex = Texture2DFrom(File.ReadAllBytes(file));
			Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			sprite.name = Path.GetFileName(path);
			return sprite as T;
		}

		// Reads the size from a PNG header; the pixels themselves are not decoded.
		internal static Texture2D Texture2DFrom(byte[] data) {
			bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			int w = png ? (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19] : 8;
			int h = png ? (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23] : 8;
			return new Texture2D(w, h);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, false); }
		public static void LogWarning(object message) { Write(message, false); }
		public static void LogError(object message) { Write(message, true); }
		public static void LogException(Exception exception) { Write(exception, true); }

		static void Write(object message, bool error) {
			string text = message == null ? "Null" : message.ToString();
			EngineHost.Logs.Add(text);
			if (error) {
				EngineHost.Errors.Add(text);
			}
		}
	}

	public enum KeyCode { F, S }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return EngineHost.keysUp.Contains(key); }
	}

	public sealed class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly byte[] data = new byte[0];

		public string error { get; private set; }

		public WWW(string url) {
			try {
				Uri uri = new Uri(url);
				// The fetch finishes inside the constructor, blocking for up to the 10-second
				// timeout, so keepWaiting is always false; Unity's WWW downloads in the background
				// and a coroutine yielding it waits until it is done.
				data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).Result;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		public override bool keepWaiting { get { return false; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		// As the engine does, data that is no image (a failed download too) gives a small 8x8 placeholder.
		public Texture2D texture { get { return Resources.Texture2DFrom(data); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute() { }
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
}
