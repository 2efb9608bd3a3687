/*
 * Shows a localized yes/no question and acts on the answer. setExtraValue sets both the question
 * text and the stored type, so it must run before ok or cancel. Each answer plays the button sound
 * and closes the popup first. Then the stored type picks what happens: opening the shop on a tab,
 * changing scene, or resuming or deleting a saved game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

// A yes/no choice: each type has its message and what OK does.
public class ChoicePopup : UIScreen {

	public enum CHOICE_TYPE {
		NONE,
		DIAMOND_LACK_ALERT,
		CHIP_LACK_ALERT,
		DIAMOND_LACK_ALERT_INGAME,
		CHIP_LACK_ALERT_UPGRADABLE,
		MULTI_EXIT,
		CONTINUE_STAGE,
		CONTINUE_OFFLINE,
		GOTO_MAIN,
		RETRY
	}

	[SerializeField] private Text _text;

	private CHOICE_TYPE _type;

	public override void setExtraValue(int extraValue) {
		_type = (CHOICE_TYPE)extraValue;
		// Text ids follow the enum order from 100; for example, CHIP_LACK_ALERT (2) reads text
		// 102.
		_text.text = XmlLocalization.GetValue(100 + extraValue);
	}

	public void ok() {
		SoundManager.PlaySound(_soundButton);
		close();

		switch(_type) {
			case CHOICE_TYPE.DIAMOND_LACK_ALERT:
			case CHOICE_TYPE.DIAMOND_LACK_ALERT_INGAME:
				UIManager.Instance.showPopup("ShopPopup", 0);
				break;
			case CHOICE_TYPE.CHIP_LACK_ALERT:
			case CHOICE_TYPE.CHIP_LACK_ALERT_UPGRADABLE:
				UIManager.Instance.showPopup("ShopPopup", 1);
				break;
			// Leaving a multiplayer game is counted as a loss before going back to the main scene.
			case CHOICE_TYPE.MULTI_EXIT:
				PlayerInfo.Instance.lose++;
				UIManager.Instance.changeScene("MainScene");
				break;
			case CHOICE_TYPE.CONTINUE_STAGE:
				// The stage and bonus flag come from the stage save written by Game.saveTemp; in
				// the next scene, Game.Start loads the rest of that save.
				Dictionary<string, string> temp = Game.readTemp(GameManager.GameModeType.STAGE);
				PlayerInfo.Instance.level = int.Parse(temp["stage"]);
				GameManager.Instance.isBonusStage = temp["bonus"] == "1";
				UIManager.Instance.changeScene(GameManager.Instance.isBonusStage ? "BonusScene" : "GameScene");
				break;
			case CHOICE_TYPE.CONTINUE_OFFLINE:
				UIManager.Instance.changeScene("GameScene");
				break;
			case CHOICE_TYPE.GOTO_MAIN:
				Game.Instance.saveTemp();
				UIManager.Instance.changeScene("MainScene");
				break;
			// The save is deleted before the active scene reloads, so Game.Start finds nothing to
			// load and play starts over from the first frame.
			case CHOICE_TYPE.RETRY:
				Game.deleteTemp(GameManager.Instance.gameMode);
				UIManager.Instance.changeScene(SceneManager.GetActiveScene().name);
				break;
		}
	}

	// Declining to continue deletes the saved game and starts a new one.
	public void cancel() {
		SoundManager.PlaySound(_soundButton);
		close();

		if(_type == CHOICE_TYPE.CONTINUE_STAGE) {
			Game.deleteTemp(GameManager.GameModeType.STAGE);
			UIManager.Instance.changeScene("StageScene");
		} else if(_type == CHOICE_TYPE.CONTINUE_OFFLINE) {
			Game.deleteTemp(GameManager.GameModeType.OFFLINE);
			UIManager.Instance.changeScene("GameScene");
		}
	}
}
