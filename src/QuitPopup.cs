using UnityEngine;

// Leaving the game from the main menu: OK quits; cancel and the back key close the popup.
public class QuitPopup : UIScreen {

	public void ok() {
		SoundManager.PlaySound(_soundButton);
		Application.Quit();
	}

	public void cancel() {
		SoundManager.PlaySound(_soundButton);
		close();
	}
}
