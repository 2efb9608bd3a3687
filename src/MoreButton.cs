using UnityEngine;
using UnityEngine.UI;

// 더보기 화면의 게임 아이콘 하나
public class MoreButton : MonoBehaviour {

	public Image _imgShadow;
	public Image _imgIcon;
	public Image _imgGotIt;
	public string packageInfo;
}
