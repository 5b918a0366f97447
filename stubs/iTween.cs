// Stand-in for iTween: MoveTo and MoveFrom with "position", "islocal" and "time". Each adds a
// tween to the object that moves it evenly over that time as the engine's frames pass.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	bool islocal;
	float time, elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = launch(target, args);
		tween.to = (Vector3)args["position"];
	}

	// Puts the object at the position and moves it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args) {
		iTween tween = launch(target, args);
		tween.to = tween.from;
		tween.from = (Vector3)args["position"];
		tween.place(tween.from);
	}

	static iTween launch(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.islocal = Equals(args["islocal"], true);
		tween.time = Convert.ToSingle(args["time"]);
		tween.from = tween.islocal ? target.transform.localPosition : target.transform.position;
		return tween;
	}

	void place(Vector3 position) {
		if (islocal) transform.localPosition = position;
		else transform.position = position;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float done = Math.Min(1f, elapsed / time);
		place(from + (to - from) * done);
		if (done >= 1f) Destroy(this);
	}
}
