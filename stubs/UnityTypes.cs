// Stand-in for the rest of the Unity engine (not Unity) that the scripts call: values, the camera,
// physics and audio components, input, the application, resources and the log. What a host sets
// or reads (the screen size, one frame's input, the loaded level, the URLs opened) is public.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
		public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }
		public override bool Equals(object o) { return o is Rect && ((Rect)o).x == x && ((Rect)o).y == y && ((Rect)o).width == width && ((Rect)o).height == height; }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public enum KeyCode { None, Escape }

	// The host sets one frame's input; the engine clears it after the frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static KeyCode keyDown = KeyCode.None;
		public static int mouseButtonDown = -1, mouseButtonUp = -1;

		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
		public static bool GetMouseButtonDown(int button) { return button == mouseButtonDown; }
		public static bool GetMouseButtonUp(int button) { return button == mouseButtonUp; }
	}

	public class Camera : Component {
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float orthographicSize = 5f;

		public static Camera main {
			get { GameObject camera = GameObject.FindGameObjectWithTag("MainCamera"); return camera ? camera.GetComponent<Camera>() : null; }
		}

		// Orthographic: the camera's position is the screen's centre, and orthographicSize half
		// the screen's height in world units.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 d = position - transform.position;
			float height = 2f * orthographicSize, width = height * Screen.width / Screen.height;
			return new Vector3((d.x / width + 0.5f) * Screen.width, (d.y / height + 0.5f) * Screen.height, d.z);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		public List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) {
			played.Add(clip);
			Debug.Log("Sound played: " + (clip ? clip.name : "none"));
		}
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		// The current scene's objects go at the end of the frame; the scene itself is an engine asset.
		public static void LoadLevel(string name) {
			foreach (GameObject obj in GameObject.scene) Object.Destroy(obj);
			loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
		}

		public static void LoadLevelAsync(string name) { LoadLevel(name); }

		public static void OpenURL(string url) {
			openedURLs.Add(url);
			Debug.Log("URL opened: " + url);
		}

		public static void Quit() {
			quitRequested = true;
			Debug.Log("Quit");
		}
	}

	// Prefabs are engine assets: Load gives a blank one named after the path's last part.
	public static class Resources {
		public static Object Load(string path) { return new GameObject(path.Substring(path.LastIndexOf('/') + 1), false); }

		public static void UnloadUnusedAssets() {}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class ExecuteInEditMode : Attribute {}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {}
	}
}
