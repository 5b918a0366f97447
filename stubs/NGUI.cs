// Stand-in for NGUI: the widget fields the scripts set, and NGUITools.AddChild.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public int depth;
	public string spriteName;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UIImageButton : MonoBehaviour {
	public UISprite target;
	public string normalSprite;
}

public static class NGUITools {
	// An instance of the prefab, as a child of the parent.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject child = (GameObject)Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		return child;
	}
}
