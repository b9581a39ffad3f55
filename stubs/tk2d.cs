// Stand-in for 2D Toolkit (tk2d), a sprite and text renderer: each component only keeps what it would show.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}

public class tk2dSprite : MonoBehaviour {
	public string spriteName;
	public void SetSprite (string name) { spriteName = name; }
}

public class tk2dClippedSprite : tk2dSprite {
	public Rect ClipRect;
}

public class tk2dUIItem : MonoBehaviour {
}

public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
}
