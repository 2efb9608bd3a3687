/*
 * Runs the main menu screen. Awake registers it with UIManager, starts the music and lays out the
 * social buttons. Each OnEnable refreshes the localized title, the alternating social button, the
 * lock state of the multiplayer button and a chain of startup popups: the special shop once, then
 * attendance and cross promotion. Button handlers play the click sound, set GameManager.gameMode,
 * and then either open a popup or change scene; stage and offline modes first look for a saved
 * in-progress file. A static flag keeps the splash panel hidden once it has been dismissed.
 */
using UnityEngine;
using System.Collections;
using bowling;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.IO;
using Random = UnityEngine.Random;

public class UIMain : UIScreen {

	[SerializeField] private GameObject _mainmenu;
	[SerializeField] private GameObject _mainmeni_tizen;

	[SerializeField] private GameObject _btnClose;

	[SerializeField] private RectTransform _btnFacebook;
	[SerializeField] private RectTransform _btnYoutube;
	[SerializeField] private RectTransform _btnShare;
	[SerializeField] private RectTransform _btnReview;

	[SerializeField] private GameObject _btnSlide;

	[SerializeField] private AudioClip _bgm;

	[SerializeField] private Image _imgTitle;

	[SerializeField] private Sprite _sprTitleEn;
	[SerializeField] private Sprite _sprTitleKo;
	[SerializeField] private Sprite _sprTitleJa;

	[SerializeField] private Image _btnMulti;
	[SerializeField] private Image _labelMultiLock;
	[SerializeField] private Sprite _sprMultiLock;
	[SerializeField] private Sprite _sprMultiUnlock;
    [SerializeField] private Button _btnReward;

    public GameObject splash;

	static bool isClickNext = false;

    // Use this for initialization
    void Awake () {
		UIManager.Instance.registScreen("MainMenuUI",this);

		SoundManager.PlayBGM(_bgm);

		_mainmenu.SetActive (true);
		_mainmeni_tizen.SetActive (false);

		_btnShare.anchoredPosition = new Vector2(-100.0f,60.0f);
		_btnFacebook.anchoredPosition = new Vector2(100.0f,60.0f);
		// Facebook and Youtube share one spot, and OnEnable shows only one of them at a time.
		_btnYoutube.anchoredPosition = new Vector2(100.0f,60.0f);
		_btnReview.gameObject.SetActive(false);
	}
	
	void OnEnable(){

		// Only "ko" and "ja" have their own titles; any other language code falls back to English.
		if(GameManager.Instance.myLanguage.CompareTo("ko") == 0){
			_imgTitle.sprite = _sprTitleKo;
		}else if(GameManager.Instance.myLanguage.CompareTo("ja") == 0){
			_imgTitle.sprite = _sprTitleJa;
		}else{
			_imgTitle.sprite = _sprTitleEn;
		}

		_btnFacebook.gameObject.SetActive(!GameManager.Instance.isYoutubeButton);
		_btnYoutube.gameObject.SetActive(GameManager.Instance.isYoutubeButton);
		// Flipping the flag after use alternates the two buttons on each enable: if Youtube was
		// shown this time, Facebook is shown next time.
		GameManager.Instance.isYoutubeButton = !GameManager.Instance.isYoutubeButton;

		// The flag lives on GameManager, so the special shop popup opens only on an enable where
		// that flag is still false, and the flag is then set.
		if(!GameManager.Instance.isCheckSpecialPackage){
			GameManager.Instance.isCheckSpecialPackage = true;
			UIManager.Instance.showPopup("SpecialShopPopup",0,true);
		}
		
		// 출석체크
		DateTime today = DateTime.Today;
		// attendanceDay must be stored on this same scale, days since 0001-01-01. The popup shows
		// while the stored number is below today's.
		int todayNum = (int)(today.Ticks/TimeSpan.TicksPerDay);
		
		if(PlayerInfo.Instance.attendanceDay < todayNum){
			UIManager.Instance.showPopup("AttendancePopup",0,true);
		}

		// 상호 추천배너
		if(CrossManager.Instance.getCrossOn() && !PlayerInfo.Instance.isFirstTime){
			// isFirstTime is cleared at the end of OnEnable, so the first menu visit skips this
			// popup and disables the cross CDN instead, while later visits can show it.
			UIManager.Instance.showPopup("CrossPopup",0,true);
		}else{
			CrossManager.Instance.setCrossCDNEnable(false);
		}

		// A clearLevel below 1 shows the locked sprite; setMulti checks the same condition before
		// starting multiplayer.
		if(PlayerInfo.Instance.clearLevel < 1){
			_btnMulti.sprite = _sprMultiLock;
		}else{
			_btnMulti.sprite = _sprMultiUnlock;
		}

		PlayerInfo.Instance.isFirstTime = false;
    }

    public void Update() {
        // isClickNext is static, so once any UIMain has been dismissed, a later one hides its
        // splash on its first Update.
        if (isClickNext && splash.activeSelf)
        {
            splash.SetActive(false);
        }
    }
    /// <summary>
    /// Inserts a comma every three digits from the right. Each insert lengthens the string by one,
    /// so the step is 4. For example, 1234567 gives "1234,567" at i = 3, then "1,234,567" at i = 7,
    /// and stops at i = 11.
    /// </summary>
    private string getNumberWithComma(int num){
		string ret = string.Format("{0}", num );
		for( int i = 3; i < ret.Length; i+=4 ){
			ret = ret.Insert( ret.Length - i, "," );
		}
		return ret;
	}
	
	public override bool backkey(){
		showQuit();
		return true;
	}
	
	public void showQuit(){

		SoundManager.PlaySound(_soundButton);

		UIManager.Instance.showPopup("QuitPopup",0,true);
	}
	
	public void showSetting(){

		SoundManager.PlaySound(_soundButton);

		UIManager.Instance.showPopup("SettingPopup",0,true);
	}
	
	public void setMulti(){

		SoundManager.PlaySound(_soundButton);

		// The mode is set even when multiplayer is locked; in that case the lock label blinks
		// instead of a match starting.
		GameManager.Instance.gameMode = GameManager.GameModeType.MULTI;
       
        if(PlayerInfo.Instance.clearLevel < 1){
			StopCoroutine("multiLockEffect");
			StartCoroutine("multiLockEffect");
		}else{
            startMulti();
		}
	}

    /// <summary>
    /// Starts the multi.
    /// </summary>
    public void startMulti()
    {
        if (GameManager.Instance.isKorVer)
        {
            if (GameManager.Instance.isSignin)
            {
            }
        }
        else
        {
            UIManager.Instance.showPopup("BettingPopup",0,true);
        }
    }

    /// <summary>
    /// 奖励
    /// </summary>
    /// <param name="btn"></param>
    public void showRewardAd(Button btn)
    {
		CytarenPlayVedioAddDiamond();
    }

	public void CytarenPlayVedioAddDiamond(){
		print ("进来了！");
		// AddDiamond runs as the callback passed to PlayVideo and adds 2 diamonds to PlayerInfo.
		CytarenSdk.PlayVideo(()=>{AddDiamond();});
	}
	
	public void AddDiamond ()
	{
		PlayerInfo.Instance.Diamond += 2;
    }

	private IEnumerator multiLockEffect()
	{
		
		int i = 0;

		// Blinks the lock label three times, 0.2 s on and 0.2 s off. setMulti restarts it by name,
		// so repeated taps begin a fresh blink.
		while(i < 3){
			_labelMultiLock.enabled = true;
			yield return new WaitForSeconds(0.2f);
			
			_labelMultiLock.enabled = false;
			yield return new WaitForSeconds(0.2f);

			i++;
		}
	}
	
	public void setStage(){

		SoundManager.PlaySound(_soundButton);

		// gameMode is set before either branch so that the next popup or scene reads STAGE.
		GameManager.Instance.gameMode = GameManager.GameModeType.STAGE;

		// stage 진행 중인지 체크
		string path = string.Format ("{0}{1}", Application.persistentDataPath, "/temp_stage.dat"); //ios case
		// A temp_stage.dat in persistentDataPath means a stage in progress, which ChoicePopup offers
		// to continue.
		if(File.Exists(path)){
			UIManager.Instance.showPopup("ChoicePopup",(int)ChoicePopup.CHOICE_TYPE.CONTINUE_STAGE,false);
		}else{
			UIManager.Instance.changeScene ("StageScene");
		}
	}
	
	
	public void setOffline(){

		SoundManager.PlaySound(_soundButton);

		// Clearing isBonusStage makes UIIngame show the normal score panel rather than the bonus
		// one.
		GameManager.Instance.isBonusStage = false;

		// The opponent uses the same ball type as the player's equipped ball.
		GameManager.Instance.enemyBallType = PlayerInfo.Instance.equipBall;

		GameManager.Instance.gameMode = GameManager.GameModeType.OFFLINE;

		// stage 진행 중인지 체크
		string path = string.Format ("{0}{1}", Application.persistentDataPath, "/temp_offline.dat"); //ios case
		if(File.Exists(path)){
			UIManager.Instance.showPopup("ChoicePopup",(int)ChoicePopup.CHOICE_TYPE.CONTINUE_OFFLINE,false);
		}else{
			UIManager.Instance.changeScene ("GameScene");
		}

	}

    public void set100Pin()
    {

		SoundManager.PlaySound(_soundButton);

		// With isBonusStage false and PIN_100 set, UIIngame shows _100PinUI and hides the item box
		// button.
		GameManager.Instance.isBonusStage = false;

		GameManager.Instance.gameMode = GameManager.GameModeType.PIN_100;

        UIManager.Instance.changeScene("BonusScene");
   
    }

	public void showShop(){

		SoundManager.PlaySound(_soundButton);

		UIManager.Instance.showPopup("ShopPopup",2,true);

	}

    public void showNextMainUI() {
        splash.SetActive(false);
        // Sets the static flag so that Update hides the splash whenever it becomes active again.
        isClickNext = true;
    }

    public void showProfile(){

		SoundManager.PlaySound(_soundButton);

		UIManager.Instance.showScreen("ProfileUI",0);
	}
	
	public void showAchievements(){

		SoundManager.PlaySound(_soundButton);

		if(GameManager.Instance.isSignin){
		}
	}
	
	public void showLeaderboards(){

		SoundManager.PlaySound(_soundButton);

		if(GameManager.Instance.isSignin){
		}
	}

	public void showMoregames(){

		SoundManager.PlaySound(_soundButton);

		if(MoreManager.Instance.isMoreViewOk()){
			UIManager.Instance.changeScene("MoreScene");
		}else{
		}
	}
	
	public void showShare(){

		SoundManager.PlaySound(_soundButton);

	}

	public void showFacebook(){

		SoundManager.PlaySound(_soundButton);

	}

	public void showYoutube(){

		SoundManager.PlaySound(_soundButton);

	}

	public void showReview(){

		SoundManager.PlaySound(_soundButton);

	}

	public void showSlide(){

		SoundManager.PlaySound(_soundButton);

		UIManager.Instance.showPopup("SlidePopup",0,true);
	}

	//iap
	public void purchaseSpecial1(){
	}
	public void purchaseSpecial2(){
	}
	public void purchaseSpecial3(){
	}
}
