/*
 * Coordinates the in-game HUD for whichever game mode is running. OnEnable picks one ScoreUI per
 * mode, or a bonus panel instead. Score, frame and pin-visualizer calls from elsewhere are
 * forwarded to that ScoreUI only while it is active. A single _uiState records which overlay is up
 * (item box, message box or a notice). The show and set methods update it, and pause, also reached
 * through the back key, reads it to decide whether to open the pause popup or just close the
 * overlay. The class also toggles the camera-skip, item, ball and macro buttons and the tutorial
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using bowling;
using UnityEngine.SocialPlatforms;


public class UIIngame : UIScreen {
	
	public enum INGAME_UI_STAGE{
		BASE,
		ITEMBOX,
		MESSAGEBOX,
		TURN_NOTICE,
		FRAME_NOTICE,
		PINSTATE_NOTICE,
	};
	
	/// <summary>
	/// Set by the notice and box methods below and reset to BASE by showBoxSelect. pause switches
	/// on it, and FRAME_NOTICE and PINSTATE_NOTICE fall through with no action.
	/// </summary>
	INGAME_UI_STAGE _uiState;
	
	[SerializeField]private ScoreUI _multiUI;

	[SerializeField]private ScoreUI _stageUI;

	[SerializeField]private GameObject _bonusUI;

	[SerializeField]private ScoreUI _offlineUI;

    [SerializeField]
    private ScoreUI _100PinUI;

	/// <summary>
	/// Chosen in OnEnable. In a bonus stage it is left inactive, which is why the forwarding
	/// methods check activeSelf before calling it.
	/// </summary>
	ScoreUI _currentUI;
	
	[SerializeField]
	private FrameNoticeManager _frameNotice;
	
	[SerializeField]
	private PinStateNoticeManager _pinStateNotice;
	
	[SerializeField]
	private TurnNoticeManager _turnNotice;
	
	[SerializeField]
	private GameObject _itemBoxButon;

	[SerializeField]
	private GameObject _ballSelectButton;

	[SerializeField]
	private GameObject _macroButton;
	
	[SerializeField]
	private GameObject _itemBox;
	
	[SerializeField]
	private GameObject _messageBox;

	[SerializeField]
	private StageAlert _stageAlert;

	[SerializeField] private GameObject _btnCamSkip;
	[SerializeField] private GameObject _btnPause;

	public TutorialPopup _tutorialPopup;

	[SerializeField] private Image _imgControlDisabled;

	[SerializeField] private AudioClip _bgm;
	
	// Use this for initialization
	void Start () {
		SoundManager.PlayBGM(_bgm);
		UIManager.Instance.registScreen("IngameUI",this);
	}

	void OnEnable(){

		// A mode outside these four leaves _currentUI as it was.
		switch (GameManager.Instance.gameMode) {
		case GameManager.GameModeType.STAGE:
			_currentUI = _stageUI;
			break;
		case GameManager.GameModeType.OFFLINE:
			_currentUI = _offlineUI;
			break;
		case GameManager.GameModeType.MULTI:
			_currentUI = _multiUI;
			break;
		case GameManager.GameModeType.PIN_100:
			_currentUI = _100PinUI;
			break;
		}

		// In a bonus stage only the bonus panel is activated. PIN_100 is entered with isBonusStage
		// false, so it uses _100PinUI.
		if(GameManager.Instance.isBonusStage){
			_bonusUI.SetActive(true);
		}else{
			_currentUI.gameObject.SetActive(true);
		}
	}

	public void pause(){

		SoundManager.PlaySound(_soundButton);

		// Only in BASE does the pause popup open, after an interstitial. With a box open, the
		// press closes it back to BASE, and a turn notice is dismissed as if it were clicked.
		switch(_uiState){
		case INGAME_UI_STAGE.BASE:
			CytarenSdk.Instance.ShowInterstitial();    //You visit the options page to trigger the insert action
            UIManager.Instance.showPopup("PausePopup",0,true);
			break;
		case INGAME_UI_STAGE.ITEMBOX:
			showBoxSelect();
			break;
		case INGAME_UI_STAGE.MESSAGEBOX:
			showBoxSelect();
			break;
		case INGAME_UI_STAGE.TURN_NOTICE:
			_turnNotice.OnClick();
			break;
		}
	}
	
	public override bool backkey(){
		pause();
		return true;
	}
	
	/// <summary>
	/// In multiplayer, leaving the app shows a network-disconnect alert instead of the pause popup.
	/// </summary>
	void OnApplicationPause(bool isPause){
		// 공지사항 등의 팝업 표시 중에는 팝업 표시 막음.
		if(isPause && !UIManager.Instance.isAlreadyPopup() ){
			// 일시정지
			if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI){
				UIManager.Instance.showPopup("AlertPopup",(int)AlertPopup.ALERT_TYPE.NETWORK_DISCONNECT,false);
			}else{
				UIManager.Instance.showPopup("PausePopup",0,true);
			}
			
		}
	}

	public void setUIState(INGAME_UI_STAGE state){
		_uiState = state;
	}

	public void setScore(int player, List<Score> score){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.setScore(player,score);
	}
	
	public void reset(){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.reset();
		// Also restores the bottom buttons and returns _uiState to BASE.
		showBoxSelect();
	}

	public void addFrameBox(){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.addFrameBox();	
	}

	public void setVisibleFrame(int frame){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.setVisibleFrame(frame);
	}
	
	/// <summary>
	/// Passing false keeps _uiState unchanged, so a notice that is showing still decides what pause
	/// does.
	/// </summary>
	public void resetForNextRound(){
		// 아이템 박스, 메시지 박스 초기화
		showBoxSelect(false);
		
		_itemBox.GetComponent<ItemBoxManager>().reset();
	}
	
	// pinstate notice
	public void setPinStateNotice(Game.SPLIT_TYPE pinState, Score lastScore, Score score, int pinbitmask, int strikeCount){
		_pinStateNotice.setPinState(pinState,lastScore,score,pinbitmask,strikeCount);
		_uiState = INGAME_UI_STAGE.PINSTATE_NOTICE;
	}
	
	public void setFrameNotice(int frame){
		_frameNotice.setFrameNotice(frame);
		_uiState = INGAME_UI_STAGE.FRAME_NOTICE;
	}
	
	public void setTurnNotice(int player){
		_turnNotice.setTurnNotice(player);
		_uiState = INGAME_UI_STAGE.TURN_NOTICE;
	}

	public void showItemBox(){

		SoundManager.PlaySound(_soundButton);

		// The click sound plays even when items cannot be used. In that case the box stays closed
		// and _uiState is unchanged.
		if(!Game.Instance.isItemUseable())
			return;
		_itemBox.SetActive(true);
		_uiState = INGAME_UI_STAGE.ITEMBOX;
	}
	
	public void showBoxSelectWithSound(){
		SoundManager.PlaySound(_soundButton);

		showBoxSelect();
	}

    /// <summary>
    /// Rebuilds the bottom buttons from the current mode. For example, in PIN_100 with items
    /// usable, the ball button shows but the item box button stays hidden. The macro button appears
    /// only in MULTI, and both boxes are closed.
    /// </summary>
    public void showBoxSelect(bool isStateChange = true)
    {
		//bonus stage or pin100 stage 에서는 비활성화
        _itemBoxButon.SetActive(Game.Instance.isItemUseable() && !GameManager.Instance.isBonusStage && !(GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100));

        _ballSelectButton.SetActive(Game.Instance.isItemUseable());

        _macroButton.SetActive(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI);
		
		_itemBox.SetActive(false);

		_messageBox.SetActive(false);

		if(isStateChange)
			_uiState = INGAME_UI_STAGE.BASE;
	}
	
	public void showMessageBox(){

		SoundManager.PlaySound(_soundButton);
		
		// Hides all three bottom buttons while the message box is open; showBoxSelect brings them
		// back.
		_ballSelectButton.SetActive(false);
		
		_itemBoxButon.SetActive(false);

		_macroButton.SetActive(false);
		
		_messageBox.SetActive(true);
		
		_uiState = INGAME_UI_STAGE.MESSAGEBOX;
	}
	
    public void disableItemButton(Def.ITEM_TYPE type){

		_itemBox.GetComponent<ItemBoxManager>().disableItemButton(type);

	}

	public void resetPinVisualizer(){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.resetPinVisualizer();
	}

	public void setPinVisualizer(int pinBitmask){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.setPinvisualizer(pinBitmask);
	}

	public void setPinVisualizerBonusPin(int pinBitmask){
		if(_currentUI.gameObject.activeSelf)
			_currentUI.setPinVisualizerBonusPin(pinBitmask);
	}

	public void setStageAlert(bool isEnable){
		// The alert object is turned on before setStageAlert is called on it, and turned off with
		// no further call.
		_stageAlert.gameObject.SetActive(isEnable);

		if(isEnable){
			_stageAlert.setStageAlert();
		}
	}

	public void showCamSkipButton(){
		// The skip and pause buttons swap so that only one of them is visible during a camera
		// move; hideCamSkipButton swaps them back.
		_btnCamSkip.SetActive(true);
		_btnPause.SetActive(false);
	}

    public void hideCamSkipButton(){
		_btnCamSkip.SetActive(false);
		_btnPause.SetActive(true);
	}

	public void skipCamMove(){
		hideCamSkipButton();
		Game.Instance.skipCamMove();
	}

	public void showTutorial(){

		Game.Instance.isTutorial = false;

		// The popup is activated before setStep because setStep starts a coroutine on it, and an
		// inactive GameObject cannot run one.
		_tutorialPopup.gameObject.SetActive(true);

		setTutorialStep(TutorialPopup.TUTORIAL_STEP.TOUCH);
	}

	public void setTutorialStep(TutorialPopup.TUTORIAL_STEP step){
		_tutorialPopup.setStep(step);
	}

	public void showBallChange(){
		SoundManager.PlaySound(_soundButton);
		UIManager.Instance.showPopup("BallPopup", 0, true);
	}

	public void controlDisableAlert(){
		// Both calls use the method name because StopCoroutine by string stops only coroutines
		// started by string. Restarting makes a new alert replace a blink that is already running.
		StopCoroutine("controlDisabled");
		StartCoroutine("controlDisabled");
	}

	private IEnumerator controlDisabled()
	{

		int i = 0;

		// Blinks the image three times, 0.2 s on and 0.2 s off, for 1.2 s of scaled time in total.
		while(i < 3){
			_imgControlDisabled.enabled = true;
			yield return new WaitForSeconds(0.2f);

			_imgControlDisabled.enabled = false;
			yield return new WaitForSeconds(0.2f);

			i++;
		}
	}
}
