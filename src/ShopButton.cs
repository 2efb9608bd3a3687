/*
 * Single shop entry. When enabled, it shows its localized name and its price: an in-app price
 * string, or a comma-formatted gold or diamond amount with the matching icon. On click, non-in-app
 * entries check the balance in PlayerInfo, deduct the price and add _reward to the field chosen by
 * _buttonType. In-app entries only play the click sound here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour {
	
	public enum ButtonType {
		DIAMOND,
		GOLD,
		SIZE_UP,
		GUTTER,
		BONUS_POINT_PIN,
		TWIN_BALL,
		GHOST_BALL
	}
	
	/// <summary>
	/// Chooses which shortage alert type is passed to ChoicePopup when the player can't afford the
	/// item.
	/// </summary>
	[SerializeField] private bool _isIngameButton;
	
	[SerializeField] private Text _txtName;
	[SerializeField] private int _nameId;
	
	[SerializeField] private Text _txtPrice;
	
	[SerializeField] private Sprite _spriteDiamond;
	[SerializeField] private Sprite _spriteGold;
	
	[SerializeField] private Image _payIcon;
	
	[SerializeField] private ButtonType _buttonType;
	/// <summary>
	/// Any pay type other than INAPP and DIAMOND is charged in gold.
	/// </summary>
	[SerializeField] private Def.PAY_TYPE _payType = Def.PAY_TYPE.GOLD;
	[SerializeField] private int _reward;
	[SerializeField] private int _price;
	
	[SerializeField] private AudioClip _soundButton;
	
	private void OnEnable() {
		if(_txtName != null) {
			_txtName.text = XmlLocalization.GetValue(_nameId);
		}
		
		setPrice();
	}
	
	public void OnClick() {
		SoundManager.PlaySound(_soundButton);
		// In-app entries skip the whole currency and reward path.
		if(_payType != Def.PAY_TYPE.INAPP) {
			if(_payType == Def.PAY_TYPE.DIAMOND) {
				// Buying is refused only when the price is above the balance, so a price of 100
				// with exactly 100 diamonds succeeds and leaves 0.
				if(_price > PlayerInfo.Instance.Diamond) {
					if(_isIngameButton) {
						UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.DIAMOND_LACK_ALERT_INGAME);
					} else {
						UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.DIAMOND_LACK_ALERT);
					}
					return;
				}
				
				// The price is deducted before the reward is added, so a gold-for-gold entry nets
				// _reward minus _price.
				PlayerInfo.Instance.Diamond -= _price;
			} else {
				if(_price > PlayerInfo.Instance.Gold) {
					if(_isIngameButton) {
						UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.CHIP_LACK_ALERT_UPGRADABLE);
					} else {
						UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.CHIP_LACK_ALERT);
					}
					return;
				}
				
				PlayerInfo.Instance.Gold -= _price;
			}
			
			switch(_buttonType) {
				case ButtonType.GOLD:
					PlayerInfo.Instance.Gold += _reward;
					break;
				case ButtonType.SIZE_UP:
					PlayerInfo.Instance.Item_SizeUp += _reward;
					break;
				case ButtonType.GUTTER:
					PlayerInfo.Instance.Item_NoGutter += _reward;
					break;
				case ButtonType.BONUS_POINT_PIN:
					PlayerInfo.Instance.Item_BonusPin += _reward;
					break;
				case ButtonType.TWIN_BALL:
					PlayerInfo.Instance.Item_TwinBall += _reward;
					break;
				case ButtonType.GHOST_BALL:
					PlayerInfo.Instance.Item_GhostBall += _reward;
					break;
			}
		}
	}
	
	/// <summary>
	/// For in-app entries _price is a product key passed to getInappPrice, not an amount. A null or
	/// empty result falls back to "BUY".
	/// </summary>
	private void setPrice() {
		if(_payType == Def.PAY_TYPE.INAPP) {
			_payIcon.enabled = false;
			string itemPrice = GameManager.Instance.getInappPrice(_price);
			if(string.IsNullOrEmpty(itemPrice)) {
				itemPrice = "BUY";
			}
			_txtPrice.text = itemPrice;
		} else {
			_payIcon.enabled = true;
			if(_payType == Def.PAY_TYPE.GOLD) {
				_payIcon.sprite = _spriteGold;
			} else {
				_payIcon.sprite = _spriteDiamond;
			}
			
			_txtPrice.text = UtilsBowl.getCommaNum(_price);
		}
	}
	
	void Update() {
	}
	
	// 인앱 쿨타임 계산
	private void setTizenInappCooldownTime() {
		// Shows "BUY" once the local clock reaches the cooldown for this product key. Otherwise it
		// shows the time left, so 1 h 5 m 9 s is shown as "01:05:09".
		if(_payType != Def.PAY_TYPE.INAPP) {
			return;
		}
		System.DateTime cooldown = PlayerInfo.Instance.getInappCooldown(_price);
		string buy = "BUY";
		if(System.DateTime.Compare(System.DateTime.Now, cooldown) >= 0) {
			_txtPrice.text = buy;
		} else {
			System.TimeSpan s = cooldown.Subtract(System.DateTime.Now);
			_txtPrice.text = string.Format("{0:00}:{1:00}:{2:00}", s.Hours, s.Minutes, s.Seconds);
		}
	}
}
