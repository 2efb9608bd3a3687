/*
 * Tabbed shop popup with diamond, gold, ball and item panels. An index from 0 to 3 picks the
 * single active panel and the highlighted tab, both in setTapSprite. The extra value of the screen
 * and each tab button both lead there. A separate special-offer overlay can sit on top, and the
 * back key closes it before the popup itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPopup : UIScreen {
	
	// 다이아, 골드, 아이템, 볼 등으로
	[SerializeField] private GameObject _diamondPanel;
	[SerializeField] private GameObject _goldPanel;
	[SerializeField] private GameObject _ballPanel;
	[SerializeField] private GameObject _itemPanel;
	
	[SerializeField] private Sprite _sprTapOn;
	[SerializeField] private Sprite _sprTapOff;
	
	[SerializeField] private Image _imgDiamondTap;
	[SerializeField] private Image _imgGoldTap;
	[SerializeField] private Image _imgBallTap;
	[SerializeField] private Image _imgItemTap;
	
	// 이벤트 팝업
	[SerializeField] private GameObject _specialPopup;
	[SerializeField] private Text _specialPrice;
	
	private void OnEnable() {
	}
	
	// extraValue를 0부터 diamond, gold, ball, item 순서로 조정
	public override void setExtraValue(int extraValue) {
		setTapSprite(extraValue);
	}
	
	/// <summary>
	/// The tab images and panels come from the same comparisons, so they can't disagree. A value
	/// outside 0–3 dims every tab and hides every panel.
	/// </summary>
	private void setTapSprite(int extraValue) {
		_imgDiamondTap.sprite = extraValue == 0 ? _sprTapOn : _sprTapOff;
		_imgGoldTap.sprite = extraValue == 1 ? _sprTapOn : _sprTapOff;
		_imgBallTap.sprite = extraValue == 2 ? _sprTapOn : _sprTapOff;
		_imgItemTap.sprite = extraValue == 3 ? _sprTapOn : _sprTapOff;

		_diamondPanel.SetActive(extraValue == 0);
		_goldPanel.SetActive(extraValue == 1);
		_ballPanel.SetActive(extraValue == 2);
		_itemPanel.SetActive(extraValue == 3);
	}

	// 다이아 탭버튼 클릭
	public void showDiamond() {
		SoundManager.PlaySound(_soundButton);
		setTapSprite(0);
	}

	// 골드 탭버튼 클릭
	public void showGold() {
		SoundManager.PlaySound(_soundButton);
		setTapSprite(1);
	}

	// 볼 탭버튼 클릭
	public void showBall() {
		SoundManager.PlaySound(_soundButton);
		setTapSprite(2);
	}

	// 아이템 탭버튼 클릭
	public void showItem() {
		SoundManager.PlaySound(_soundButton);
		setTapSprite(3);
	}
	
	// 스폐셜 팝업 닫기
	public void closeSpecialPopup() {
		SoundManager.PlaySound(_soundButton);
		_specialPopup.SetActive(false);
	}
	
	// 스페셜 팝업 구입
	public void buySpecial() {
		// 팝업 꺼줌
		closeSpecialPopup();
	}
	
	/// <summary>
	/// Returns true to consume the back key while the overlay is visible. Otherwise the base
	/// UIScreen handling decides.
	/// </summary>
	public override bool backkey() {
		if(_specialPopup.activeSelf == true) {
			closeSpecialPopup();
			return true;
		}
		return base.backkey();
	}
}
