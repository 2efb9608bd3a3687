/*
 * Builds the more-games screen each time it is enabled. It turns off the cross-promotion CDN,
 * fetches the icon list and image file names from MoreManager, and loads each texture through
 * UtilsBowl.loadTextureFromFile. The layout arrays hold two variants selected by
 * MoreManager.m_cScreen, and the icon buttons are filled row by row from the icon list. Installed
 * apps are dimmed and badged, and the Escape key returns to MainScene.
 */
using UnityEngine;
using bowling;
using UnityEngine.UI;

public class UIMoregames : MonoBehaviour {
	
	[SerializeField]
	private Image _imgBg;
	
	[SerializeField]
	private Image _imgClose;
	
	[SerializeField]
	private Image _imgMore;
	
	[SerializeField]
	private Image _imgStart;
	
	[SerializeField]
	private MoreButton[] _moreBtns;
	
	void OnEnable(){
		
		CrossManager.Instance.setCrossCDNEnable(false);
		
		MoreManager.IconInfo[] icons;
		
		MoreManager.MoreEtcImgInfo imginfo;
		
		Vector2 scrSize = new Vector2( Screen.width, Screen.height );

		
		// 수직 여백
		float[] marginH = { 0.03f, 0.047f }; //S5 size
		
		float[] marginV = { 0.03f, 0.047f };//S5 size
		
		float[] margin_top = { 0.25f, 0.164f };//S5 size

		float[] margin_bottom = { 0.027f, 0.02f };//S5 size

		// buttonmargin
		float[] marginBtn_h = new float[2];//S5 size
		
		float[] marginBtn_v = new float[2];//S5 size
		
		// 버튼 사이 간격
		float[] sepBtn_h = {0.159f, 0.328f};//S5 size
		float[] sepBtn_v = {0.285f, 0.179f};//S5 size
		
		float[] btnSize_h = {0.14f, 0.25f};//S5 size
		float[] btnSize_v = {0.25f, 0.14f};//S5 size
		
		int[] nBtncounth = {2,4};//S5 size
		int[] nBtncountv = {6,3};//S5 size
		
		
		// nScre indexes the two-entry layout arrays, so it must be 0 or 1. Both layouts have 12
		// cells (2×6 or 4×3), so _moreBtns and icons need at least 12 entries.
		int nScre = MoreManager.Instance.m_cScreen;
		
		//응용프로그램 정보 load
		MoreManager.Instance.getIconlist(out icons,out imginfo);
		
		// background
		UtilsBowl.loadTextureFromFile(ref _imgBg, imginfo.strBackgroundfile);
		
		float ratew = scrSize.x/_imgBg.mainTexture.width;
		float rateh = scrSize.y/_imgBg.mainTexture.height;
		float ratio = ratew>=rateh?rateh:ratew;
		
		Vector2 iconSize = Vector2.zero;
		
		// num walks the buttons and the icons together, row by row. For example, with layout 1 (3
		// columns), the cell at row 1, column 2 uses index 1×3+2 = 5.
		int num = 0;
		for( int i = 0 ; i < nBtncounth[nScre]; i++ ){
			for( int j = 0 ; j < nBtncountv[nScre]; j++ ){
				float posX = scrSize.x * marginH[nScre] + scrSize.x * marginBtn_h[nScre] + scrSize.x * sepBtn_h[nScre] * j + scrSize.x * btnSize_v[nScre] * 0.5f;
				float posY = scrSize.y * margin_top[nScre] + scrSize.y * marginBtn_v[nScre] + scrSize.y * sepBtn_v[nScre] * i + scrSize.x * btnSize_h[nScre] * 0.5f;
				
				UtilsBowl.loadTextureFromFile(ref _moreBtns[num]._imgShadow, imginfo.strBtnbackfile);
				_moreBtns[num]._imgShadow.SetNativeSize();
				
				_moreBtns[num].packageInfo = icons[num].strPackage;
				
				UtilsBowl.loadTextureFromFile(ref _moreBtns[num]._imgIcon , icons[num].strImgfile);
				_moreBtns[num]._imgIcon.SetNativeSize();
				
				
				// An icon whose nExist is _exist is drawn faded and gets the GotIt badge. Any
				// other value shows it at full color with the badge hidden.
				if(icons[num].nExist == MoreManager.MOBI_EXIST._exist){
					_moreBtns[num]._imgIcon.color = new Color(1, 1, 1, 0.2941f);//S5의 71/241
				}else{
					_moreBtns[num]._imgIcon.color = Color.white;
				}
				
				if(icons[num].nExist == MoreManager.MOBI_EXIST._exist){
					_moreBtns[num]._imgGotIt.enabled = true;
					UtilsBowl.loadTextureFromFile(ref _moreBtns[num]._imgGotIt, imginfo.strGotitfile);
					_moreBtns[num]._imgGotIt.SetNativeSize();
				}else{
					_moreBtns[num]._imgGotIt.enabled = false;
				}
				
				num++;

			} //for
		}//for
		
		
//		 btn & logo -------------------------------------------------------------
		
		UtilsBowl.loadTextureFromFile(ref _imgClose, imginfo.strXbtnfile);
		UtilsBowl.loadTextureFromFile(ref _imgMore, imginfo.strMorebtnfile);
		
		Vector2 pos = new Vector2(scrSize.x * marginH[nScre] , scrSize.y * margin_bottom[nScre]);
		
		
		UtilsBowl.loadTextureFromFile(ref _imgStart, imginfo.strStartbtnfile);
		
		pos = new Vector2(scrSize.x - scrSize.x*marginV[nScre] - _imgStart.rectTransform.sizeDelta.x*0.5f, 
		                  scrSize.y * margin_bottom[nScre] + _imgStart.rectTransform.sizeDelta.y*0.5f);
	}
	
	void Update(){
		
		// Escape, which Unity also reports for the Android back key, leaves straight to MainScene.
		if(Input.GetKeyDown(KeyCode.Escape)){
			UIManager.Instance.changeScene("MainScene");
		}
		
	}
}
