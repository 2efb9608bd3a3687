/*
 * Stage intro banner. PIN_100 mode takes priority over a bonus stage, and otherwise the numbered
 * stage banner is shown. Each setter turns on exactly one of the three alert objects and hides the
 * other two. The stage text is only enabled for the numbered banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageAlert : MonoBehaviour {
	[SerializeField] private Text _stageText;
	
	[SerializeField] private GameObject _stageAlert;
	[SerializeField] private GameObject _bonusAlert;
	[SerializeField] private GameObject _100PinAlert;
	
	public void setStageAlert() {
		if(GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100) {
			set100PinAlert();
		} else if(GameManager.Instance.isBonusStage) {
			setBonusAlert();
		} else {
			setStageNum();
		}
	}
	
	private void setStageNum() {
		_stageText.enabled = true;
		_stageAlert.SetActive(true);
		_bonusAlert.SetActive(false);
		_100PinAlert.SetActive(false);
		int stage = PlayerInfo.Instance.level;
		// The number is the player's current level, so level 7 shows "7 STAGE".
		_stageText.text = string.Format("{0} STAGE", stage);
	}
	
	private void setBonusAlert() {
		_stageText.enabled = false;
		_stageAlert.SetActive(false);
		_bonusAlert.SetActive(true);
		_100PinAlert.SetActive(false);
	}
	
	private void set100PinAlert() {
		_stageText.enabled = false;
		_stageAlert.SetActive(false);
		_bonusAlert.SetActive(false);
		_100PinAlert.SetActive(true);
	}
}
