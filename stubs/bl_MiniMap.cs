// Stand-in for the minimap asset: the map follows m_Target, and each item's icon can be hidden or removed.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour {
	public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour {
	public bool hidden, removed;

	public void HideItem () { hidden = true; }

	public void DestroyItem (bool immediate) { hidden = removed = true; }
}
