using UnityEngine;
using UnityEngine.UI;

// One game's icon on the more-games screen.
public class MoreButton : MonoBehaviour {

	public Image _imgShadow;
	public Image _imgIcon;
	public Image _imgGotIt;
	public string packageInfo;

	// The game's store page.
	public void OnClick() {
		Application.OpenURL("market://details?id=" + packageInfo);
	}
}
