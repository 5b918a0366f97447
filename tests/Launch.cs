using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The engine's static state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh install's first launch.
public abstract class Launch {
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "scripts-tests-" + Environment.ProcessId);

	protected Launch() {
		if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
		Relaunch();
	}

	// A new launch: the statics of the scripts and the engine start over; saved preferences stay.
	protected static void Relaunch() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);
		Type[] types = typeof(UserPrefs).Assembly.GetTypes().Where(t => !t.Name.StartsWith("<")).ToArray();
		foreach (FieldInfo field in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)) {
			field.SetValue(null, null);
		}
		foreach (Type type in types.Where(t => t.TypeInitializer != null)) rerun(type.TypeInitializer);
	}

	// Reflection runs a type initializer only once, so the call is emitted.
	static void rerun(ConstructorInfo initializer) {
		DynamicMethod method = new DynamicMethod("rerun", null, Type.EmptyTypes, initializer.Module, true);
		ILGenerator il = method.GetILGenerator();
		il.Emit(OpCodes.Call, initializer);
		il.Emit(OpCodes.Ret);
		method.Invoke(null, null);
	}

	protected static GameObject Make(string name, string tag = "Untagged", GameObject parent = null) {
		GameObject obj = new GameObject(name) { tag = tag };
		if (parent != null) obj.transform.parent = parent.transform;
		return obj;
	}

	protected static T Make<T>(string name, string tag = "Untagged", GameObject parent = null) where T : Component, new() {
		return Make(name, tag, parent).AddComponent<T>();
	}

	protected static void Click(string name) { GameObject.Find(name).SendMessage("OnClick"); }

	protected static void Press(KeyCode key) {
		Input.keyDown = key;
		Engine.Frame();
	}

	protected static bool Live(string name) { return GameObject.Find(name) != null; }
}
