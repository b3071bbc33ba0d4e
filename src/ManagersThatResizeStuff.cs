using UnityEngine;

public class ManagersThatResizeStuff : MonoBehaviour {

	// Snaps a panel's size to whole 32 pixel tiles of its artwork, drawn at the given zoom factor.
	public void makeRectfit32(GameObject panel, int factor) {
		RectTransform rect = panel.GetComponent<RectTransform>();
		int unit = 32 * factor;
		rect.sizeDelta = new Vector2(Mathf.Max(1, Mathf.FloorToInt(rect.sizeDelta.x / unit)) * unit, Mathf.Max(1, Mathf.FloorToInt(rect.sizeDelta.y / unit)) * unit);
	}
}
