// Stand-in for the Unity engine's values, input, GUI and web requests: only what src/ calls.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 up = new Vector3(0, 1, 0);
	public static Vector3 right = new Vector3(1, 0, 0);
	public static Vector3 forward = new Vector3(0, 0, 1);

	public float magnitude {
		get { return (float)Math.Sqrt(x * x + y * y + z * z); }
	}

	public static Vector3 operator + (Vector3 a, Vector3 b) {
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator - (Vector3 a, Vector3 b) {
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Vector3 operator - (Vector3 a) {
		return new Vector3(-a.x, -a.y, -a.z);
	}

	public static Vector3 operator * (Vector3 a, float d) {
		return new Vector3(a.x * d, a.y * d, a.z * d);
	}
}

public struct Vector4 {
	public float x, y, z, w;

	public Vector4 (float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}
}

public struct Quaternion {
	internal Vector3 euler;

	public static Quaternion identity = new Quaternion();

	public static Quaternion Euler (float x, float y, float z) {
		return new Quaternion { euler = new Vector3(x, y, z) };
	}
}

public struct Color {
	public float r, g, b, a;

	public Color (float r, float g, float b, float a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static Color blue = new Color(0, 0, 1, 1);

	public static Color operator * (Color c, float d) {
		return new Color(c.r * d, c.g * d, c.b * d, c.a * d);
	}
}

public struct Rect {
	/// <summary>
	/// The arguments are ignored here; Unity's Rect stores position and size.
	/// </summary>
	public Rect (float x, float y, float width, float height) {
	}
}

public struct RaycastHit {
	public Vector3 point;
}

public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }

public static class Input {
	public static bool GetKey (string name) {
		return Engine.keys.Contains(name);
	}

	public static bool GetKey (KeyCode key) {
		return GetKey(Name(key));
	}

	public static bool GetKeyDown (string name) {
		return Engine.keys.Contains(name) && !Engine.lastKeys.Contains(name);
	}

	public static bool GetKeyDown (KeyCode key) {
		return GetKeyDown(Name(key));
	}

	public static bool GetKeyUp (KeyCode key) {
		return Engine.lastKeys.Contains(Name(key)) && !Engine.keys.Contains(Name(key));
	}

	static string Name (KeyCode key) {
		return key.ToString().Replace("Arrow", "").ToLower();
	}
}

public static class GUI {
	/// <summary>
	/// Clicked means the label equals the text set by Engine.Click, not a mouse press inside the
	/// rect as in Unity.
	/// </summary>
	public static bool Button (Rect position, string text) {
		Engine.drawn.Add("[" + text + "]");
		if (text != Engine.click)
			return false;
		Engine.click = null;
		return true;
	}

	public static void Label (Rect position, string text) {
		Engine.drawn.Add(text);
	}
}

public static class Time {
	public static float smoothDeltaTime {
		// This is fixed at 0.02 seconds, where Unity gives a smoothed measured frame time.
		get { return 0.02f; }
	}
}

public static class Mathf {
	public static float Repeat (float t, float length) {
		return t - (float)Math.Floor(t / length) * length;
	}

	public static float Abs (float f) {
		return Math.Abs(f);
	}

	public static float Max (float a, float b) {
		return Math.Max(a, b);
	}
}

public static class Random {
	static System.Random random = new System.Random();

	public static float value {
		get { return random.NextSingle(); }
	}
}

public static class Debug {
	public static void DrawRay (Vector3 start, Vector3 dir, Color color) {
	}
}

public static class Physics {
	/// <summary>
	/// Nothing is ever hit here; Unity tests the ray against colliders.
	/// </summary>
	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
		hitInfo = new RaycastHit();
		return false;
	}

	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
		return Raycast(origin, direction, out hitInfo);
	}
}

public class WaitForSeconds {
	internal float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}

public class WWWForm {
	internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

	public void AddField (string fieldName, string value) {
		fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}
}

public class WWW {
	public string data = "";
	public string error;
	public float progress;

	public WWW (string url) : this(url, null) {
	}

	/// <summary>
	/// The request completes inside the constructor here; Unity's WWW returns at once and loads in
	/// the background.
	/// </summary>
	public WWW (string url, WWWForm form) {
		using HttpClient client = new HttpClient();
		try {
			HttpResponseMessage answer = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
			data = answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
		} catch (Exception e) {
			error = e.GetBaseException().Message;
		}
		progress = 1;
	}
}
