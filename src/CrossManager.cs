/*
 * Persists cross-promotion banner state in PlayerPrefs and fills it from JSON fetched over HTTP. A
 * native caller passes a pipe-separated string to NativeCrossSet, which forwards it to
 * setCrossKind. That method stores OS, image extension, size, app id and orientation, then
 * requests a URL through HttpManager, and OnHttpResponse routes the reply by kind to setCrossJson
 * or setCrossCDNJson. Both parsers filter entries, store each accepted banner URL and package
 * under consecutive indices, start a coroutine to cache images not yet under
 * Application.persistentDataPath, and finish by writing the count and resetting the index to 0.
 * Separate helpers pick a push topic from the stored device language and record notification
 * consent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 크로스 프로모션 매니저
/// </summary>
public class CrossManager : MonoBehaviour {
    /// <summary>
    /// Gates banner storing in both parsers. It stays false until init or setCrossCDNEnable(true)
    /// sets it, so an instance found in the scene rather than created by Instance keeps downloads
    /// off until that call.
    /// </summary>
    private bool bDownLoadOn = false;   // ON:다운로드,OFF 다운로드 중지
    private bool noticeOn = false;      //푸시 수신여부
    private bool noticeRcved = false;      //!< 공지 수신 조회 완료
    public bool isKor = false;   // ON: 공지 수신조건 (푸시 수신시 한국어만)
    public bool isKorLan = false;   // ON:한국어 디바이스
    public bool isCrossPush = false;    // ON:푸시수신,OFF일반배너수신

    /// <summary>
    /// Stored in PlayerPrefs as its integer value, 0 for horizontal and 1 for vertical, cast
    /// straight from the orient argument of setCrossKind.
    /// </summary>
    private enum Orientation { oriental_horizontal, oriental_vertical }; //!< 전면배너(Cross Promotion) 방향

	private static CrossManager _instance;
	/// <summary>
	/// Lazily resolves the singleton: it first reuses any CrossManager in the scene, and only when
	/// none exists creates a new GameObject and runs init on it, so init runs only for instances
	/// made here.
	/// </summary>
	public static CrossManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<CrossManager>();
			}
			
			if (_instance == null)
			{
				_instance = (new GameObject("CrossManager")).AddComponent<CrossManager>();
				_instance.init();
			}
			return _instance;
		}

	}

	private void Awake()
	{
    }

	/// <summary>
	/// Clears the cached reference so the next Instance access searches the scene or creates a new
	/// object again.
	/// </summary>
	private void purgeCrossManager()
	{
		_instance = null;
	}

	/// <summary>
	/// Reads country and language from the Android plugin into PlayerPrefs and enables banner
	/// downloading. The device calls go through AndroidJavaClass, so they expect the Java class to
	/// be present.
	/// </summary>
	private bool init()
	{
        setCountry(cross_getDeviceCountry());
        setLanguage(cross_getDeviceLanguage());
        setCrossCDNEnable(true);
        return true;
	}

	private void Start()
	{

	}

    ////////////////////////////////////////////////////////////////////////////// plugin function
    #region 플러그인에서 사용
    // 국가 정보
    private void setCountry(string value) {
        // Each setter in these regions writes one PlayerPrefs key and calls Save right away, so
        // values persist across launches.
        PlayerPrefs.SetString("CDN_CROSS_COUNTRY", value);
        PlayerPrefs.Save();
    }
    private string getCountry() {
        return PlayerPrefs.GetString("CDN_CROSS_COUNTRY", string.Empty);
    }

    // 언어 정보
    private void setLanguage(string value) {
        PlayerPrefs.SetString("CDN_CROSS_LANG", value);
        PlayerPrefs.Save();
    }
    private string getLanguage() {
        return PlayerPrefs.GetString("CDN_CROSS_LANG", string.Empty);
    }

    // 앱 아이디 정보
    private void setAID(string value) {
        PlayerPrefs.SetString("CDN_CROSS_APPID", value);
        PlayerPrefs.Save();
    }
    private string getAID() {
        return PlayerPrefs.GetString("CDN_CROSS_APPID", string.Empty);
    }

    // 실행횟수 카운트
    public int getPlayCnt() {
        return PlayerPrefs.GetInt("CDN_CROSS_PLCNT", 0);
    }
    private void setPlayCnt(int val) {
        PlayerPrefs.SetInt("CDN_CROSS_PLCNT", val);
        PlayerPrefs.Save();
    }

    // 베너 이미지 url 정보
    public string getCrossUrl(int index) {
        string key = string.Format("CDN_CROSS_URL{0}", index);
        // An index that was never written returns the literal "empty", not an empty string.
        return PlayerPrefs.GetString(key, "empty");
    }
    private void setCrossUrl(int index, string url) {
        string key = string.Format("CDN_CROSS_URL{0}", index);
        PlayerPrefs.SetString(key, url);
        PlayerPrefs.Save();
    }

    // 베너 이미지 package 정보(링크 이동을 위한 정보)
    public string getCrossPackage(int index) {
        string key = string.Format("CDN_CROSS_PACKAGE{0}", index);
        return PlayerPrefs.GetString(key, "empty");
    }
    private void setCrossPackage(int index, string url) {
        string key = string.Format("CDN_CROSS_PACKAGE{0}", index);
        PlayerPrefs.SetString(key, url);
        PlayerPrefs.Save();
    }

    // 베너 노출을 위한 제어
    public bool getCrossOn() {
        // Stored as 1 or 0; any other stored integer reads as false.
        return (PlayerPrefs.GetInt("CDN_CROSS_ON", 0) == 1) ? true : false;
    }
    public void setCrossOn(bool val) {
        PlayerPrefs.SetInt("CDN_CROSS_ON", val == true ? 1 : 0);
        PlayerPrefs.Save();
    }

    // 베너 이미지 총 갯수
    public int getCrossCnt() {
        return PlayerPrefs.GetInt("CDN_CROSS_CNT", 0);
    }
    private void setCrossCnt(int val) {
        PlayerPrefs.SetInt("CDN_CROSS_CNT", val);
        PlayerPrefs.Save();
    }

    // 베너 노출 index
    public int getCrossIndex() {
        // Index of the next banner to show. The parsers reset it to 0 and readers advance it, so
        // it can run up to and past getCrossCnt.
        return PlayerPrefs.GetInt("CDN_CROSS_IDX", 0);
    }
    public void setCrossIndex(int val) {
        PlayerPrefs.SetInt("CDN_CROSS_IDX", val);
        PlayerPrefs.Save();
    }

#endregion

////////////////////////////////////////////////////////////////////////////////
    #region 플러그인 에서 주고 받을수 있는 냅두기
    /// <summary>
    /// 푸시 수신여부: 수신 설정 - true, 수신 거부 설정 - false
    /// </summary>
    private bool getNotiOn() {
        // Defaults to 1, so consent reads as on before anything has been stored.
        return (PlayerPrefs.GetInt("CDN_CROSS_NOTION", 1) == 1) ? true : false;
    }
    private void setNotiOn(bool val) {
        PlayerPrefs.SetInt("CDN_CROSS_NOTION", val == true ? 1 : 0);
        PlayerPrefs.Save();
    }

    // 배너 노출된 os 정보
    private string getCrossOs() {
        return PlayerPrefs.GetString("CDN_CROSS_OS", string.Empty);
    }
    private void setCrossOs(string val) {
        PlayerPrefs.SetString("CDN_CROSS_OS", val);
        PlayerPrefs.Save();
    }

    // 배너 노출된 size 정보
    private string getCrossSize() {
        return PlayerPrefs.GetString("CDN_CROSS_SIZE", string.Empty);
    }
    private void setCrossSize(string val) {
        PlayerPrefs.SetString("CDN_CROSS_SIZE", val);
        PlayerPrefs.Save();
    }

    // 배너 노출된 image ext 정보
    private string getCrossImgExt() {
        return PlayerPrefs.GetString("CDN_CROSS_IMGEXT", string.Empty);
    }
    private void setCrossImgExt(string val) {
        PlayerPrefs.SetString("CDN_CROSS_IMGEXT", val);
        PlayerPrefs.Save();
    }

    // 푸시 신청 언어
    private string getNotiOnLang() {
        return PlayerPrefs.GetString("CDN_CROSS_NOTION_LANG", string.Empty);
    }
    private void setNotiOnLang(string val) {
        PlayerPrefs.SetString("CDN_CROSS_NOTION_LANG", val);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Marks that the first-run topic registration in checkPushTopic has happened; the default 0
    /// means it has not.
    /// </summary>
    private bool getNotiRegEnd() {
        return (PlayerPrefs.GetInt("CDN_CROSS_NOTIREGEND", 0) == 1) ? true : false;
    }
    private void setNotiRegEnd(bool val) {
        PlayerPrefs.SetInt("CDN_CROSS_NOTIREGEND", val == true ? 1 : 0);
        PlayerPrefs.Save();
    }

    // 크로스 프로모션 노출을 시작하는 횟수
    private int getCDNCrossStartPlayCnt() {
        // Written from START_PLAY_COUNT in setCrossJson. The gating there compares against the
        // JSON value directly rather than rereading this key.
        return PlayerPrefs.GetInt("CDN_CROSS_START_CNT", 0);
    }
    private void setCDNCrossStartPlayCnt(int val) {
        PlayerPrefs.SetInt("CDN_CROSS_START_CNT", val);
        PlayerPrefs.Save();
    }

    // 크로스 프로모션 시작 단계 On/Off
    private bool getCDNCrossStartOn() {
        return (PlayerPrefs.GetInt("CDN_CROSS_START_ON", 0) == 1) ? true : false;
    }
    private void setCDNCrossStartOn(bool val) {
        PlayerPrefs.SetInt("CDN_CROSS_START_ON", val == true ? 1 : 0);
        PlayerPrefs.Save();
    }

    // 크로스 프로모션 노출을 시작한 이후 배너 노출을 지연하는 횟수
    private int getCDNCrossDelayPlayCnt() {
        return PlayerPrefs.GetInt("CDN_CROSS_DELAY_CNT", 0);
    }
    private void setCDNCrossDelayPlayCnt(int val) {
        PlayerPrefs.SetInt("CDN_CROSS_DELAY_CNT", val);
        PlayerPrefs.Save();
    }

    // 크로스 프로모션 차단구간 스킵수 저장
    private int getCDNCrossSkipPlayCnt() {
        // Counter advanced once per eligible setCrossJson call and compared with EXEC_PLAY_COUNT
        // to space out banner rounds.
        return PlayerPrefs.GetInt("CDN_CROSS_SKIP_CNT", 0);
    }
    private void setCDNCrossSkipPlayCnt(int val) {
        PlayerPrefs.SetInt("CDN_CROSS_SKIP_CNT", val);
        PlayerPrefs.Save();
    }

    // 한국어 앱 이름
    private string getNotiOnKoreanAppname() {
        return PlayerPrefs.GetString("CDN_CROSS_NOTION_KOAPPNAME", string.Empty);
    }
    private void setNotiOnKoreanAppname(string val) {
        PlayerPrefs.SetString("CDN_CROSS_NOTION_KOAPPNAME", val);
        PlayerPrefs.Save();
    }
    #endregion

    #region 수정 CDN 크로스 프로모션 자동화
    /// <summary>
    /// CDN 크로스 프로모션 자동화(2016_04080 추가)
    /// </summary>
    public void setCrossKind(string str_osname, string str_imgextname, string str_sizename, int kind, string str_aid, string str_url, int orient) {
        // Settings are stored before the request so that the response handlers read this call's
        // OS, size, extension and app id through the getters.
        setCrossOs(str_osname);
        setCrossImgExt(str_imgextname);
        setCrossSize(str_sizename);
        setAID(str_aid);
        setCrossCDNOrientation((Orientation)orient);

        // 피렌즈 크로스 프로모션 & 받기
        if (kind == 0) {
            isCrossPush = true;
            if (!string.IsNullOrEmpty(str_url)) {
                // The kind is passed as the request id so OnHttpResponse can route the reply to
                // the matching parser.
                HttpManager.Instance.Get(0, str_url, OnHttpResponse);
                
            }
        }
        // 마켓 크로스 프로모션 & 받기
        else if (kind == 1) {
            if (!string.IsNullOrEmpty(str_url)) {
                HttpManager.Instance.Get(1, str_url, OnHttpResponse);
            }
        }
    }
    private void OnHttpResponse(int kind, WWW www) {
        // This only logs the error; the text is still handed to a parser, which returns early when
        // the parsed data has no entries.
        if (www.error != null)
        {
            Debug.LogError("[Error] " + www.error);
        }
        // Kind 0 expects the PACKAGE format and any other kind expects the notilist format.
        if (kind == 0) {
            setCrossJson(www.text);
        }
        else {
            setCrossCDNJson(www.text);
        }
    }

    void setCrossJson(string str_json) {
        LitJson.JsonData values = JSONParser.Read(str_json);
        // An empty parse result stops here and leaves previously stored banners untouched.
        if (values.Count <= 0) {
            Debug.LogError("json parse failed");
            return;
        }
        
        //!< 대상앱 판단
        string str_denyAppid = values["DENY_APPID"].ToString();
        string[] arrDenyAppid = str_denyAppid.Split('|');
        if (!str_denyAppid.Equals("empty") || !string.IsNullOrEmpty(str_denyAppid)) {
            foreach (string value in arrDenyAppid) {
                if (value.Equals(getAID())) {
                    return;       //  예외앱 리턴
                    }
            }
        }
        
        // Only non-push responses are rate-limited. With START_PLAY_COUNT 3 and EXEC_PLAY_COUNT 2,
        // it returns below 3 plays. On the first eligible call the skip count is seeded to 2 and
        // incremented to 3, so banners are stored. If crossOn is set at the end, the count resets
        // to 0, so the next call reaches 1 and returns, and the one after reaches 2 and proceeds.
        if (!isCrossPush) {
            // Convert.ToInt32 throws on a non-numeric value, which aborts the whole parse.
            int tmpStartPlayCnt = Convert.ToInt32(values["START_PLAY_COUNT"].ToString());
            int tmpExecPlayCnt = Convert.ToInt32(values["EXEC_PLAY_COUNT"].ToString());

            setCDNCrossStartPlayCnt(tmpStartPlayCnt);
            setCDNCrossDelayPlayCnt(tmpExecPlayCnt);

            if (getPlayCnt() < tmpStartPlayCnt){
                return;
            }

            if (!getCDNCrossStartOn()) {
                setCDNCrossStartOn(true);
                setCDNCrossSkipPlayCnt(tmpExecPlayCnt);
            }

            setCDNCrossSkipPlayCnt(getCDNCrossSkipPlayCnt() + 1);
            if (getCDNCrossSkipPlayCnt() < tmpExecPlayCnt) {
                return;
            }
        }

        // crosscnt counts only accepted entries, so stored indices stay contiguous from 0 even
        // when PACKAGE entries are filtered out.
        int crosscnt = 0;
        int totalcnt = values["PACKAGE"].Count;

        for (int i = 0; i < totalcnt; i++) {
            LitJson.JsonData tmpValues = values["PACKAGE"][i];

            string str_contryAllow = tmpValues["ALLOW_CONTRY_CODE"].ToString();
            string[] arrContryAllow = str_contryAllow.Split('|');
            string str_contryDeny = tmpValues["DENY_CONTRY_CODE"].ToString();
            string[] arrContryDeny = str_contryDeny.Split('|');

            // The banner URL is read from the field named by the stored size, and the package from
            // the field named by the stored OS, so one entry can serve several platforms and
            // sizes.
            string str_bannerUrl = tmpValues[getCrossSize()].ToString();
            if (string.IsNullOrEmpty(str_bannerUrl)) {
                str_bannerUrl = string.Format("empty");
            }

            string str_package = tmpValues[getCrossOs()].ToString();
            if (string.IsNullOrEmpty(str_package)) {
                str_package = string.Format("empty");
            }

            //@1 국가 배너 노출 대상 결정(exist 또는 all)
            bool blAllow = (!(str_contryAllow.Equals("empty") || string.IsNullOrEmpty(str_contryAllow)) && !str_contryAllow.Equals("all"));
            bool blDeny = (!(str_contryDeny.Equals("empty") || string.IsNullOrEmpty(str_contryDeny)) && !str_contryDeny.Equals("all"));

            // An entry is processed when the stored country is known or when neither list is
            // active. With an unknown country and an active list, the entry is dropped.
            if (!(getCountry().Equals("null") || string.IsNullOrEmpty(getCountry())) || !(blAllow || blDeny)) {
                //@2 배너  package 맞지 않으면
                if (!getAID().Equals(str_package)) {
                    // isCountryOk true means the entry is excluded. An allow list starts it true
                    // and clears it on a match, and a deny list starts it false and sets it on a
                    // match. Matching compares only the first two characters, case-sensitively, so
                    // country KR matches list item KR.
                    bool isCountryOk = false;
                    //@3_1 국가 허용 리스트 에 포함 되어 있는지 체크
                    if (blAllow) {
                        isCountryOk = true;
                        foreach (string value in arrContryAllow) {
                            if (string.Compare(getCountry(), 0, value, 0, 2) == 0) {
                                isCountryOk = false;
                            }
                        }
                    }
                    //@3_2 국가 비허용 리스트 에 포함 되어 있는지 체크
                    else if (blDeny) {
                        isCountryOk = false;
                        foreach (string value in arrContryDeny) {
                            if (string.Compare(getCountry(), 0, value, 0, 2) == 0) {
                                isCountryOk = true;
                            }
                        }
                    }
                    //@4 국가 배너 노출 대상
                    if (!isCountryOk && getCrossCDNEnable()) {
                        // An entry needs both a URL and a package. The image extension is appended
                        // so that the URL names the file to cache.
                        if (!str_bannerUrl.Equals("empty") && !str_package.Equals("empty")) {
                            str_bannerUrl += ".";
                            str_bannerUrl += getCrossImgExt();
                            setCrossOn(true);
                            setCrossUrl(crosscnt, str_bannerUrl);
                            setCrossPackage(crosscnt, str_package);

                            // fileName keeps the leading slash, so a/b/banner1.png gives
                            // /banner1.png. Joining it to persistentDataPath yields the same path
                            // CrossPopup builds.
                            string fileName = str_bannerUrl.Substring(str_bannerUrl.LastIndexOf("/"));
                            bool isFile = false;

                            string path = Application.persistentDataPath;
                            path = string.Format("{0}{1}", path, fileName);
                            if (System.IO.File.Exists(path)) {
                                isFile = true;
                            }
                            
                            // Only images not already cached are downloaded. The entry is counted
                            // either way, so a banner whose download is still running is stored
                            // but may lack a file when the popup looks for it.
                            if (!isFile) {
                                StartCoroutine(LoadImage(str_bannerUrl));
                            }
                            crosscnt++;  
                        }
                    }
                }
            }
        }

        // Count and index are rewritten even when no entry was accepted, which leaves readers with
        // an empty list.
        setCrossCnt(crosscnt);
        setCrossIndex(0);

        // Resets the spacing counter only after a round that leaves banners on, so the next round
        // waits EXEC_PLAY_COUNT calls.
        if (getCrossOn() && !isCrossPush) {
            setCDNCrossSkipPlayCnt(0);
        }
        return;
    }

    /// <summary>
    /// Fetches the image and writes it under persistentDataPath using the URL's last segment. An
    /// empty response writes nothing, and the finally block disposes the request on both paths,
    /// including yield break.
    /// </summary>
    private IEnumerator LoadImage(string url) {

        WWW www = new WWW(url);
        yield return www;
        try {
            if (www.size == 0)
            {
                yield break;
            }
            byte[] imgbytes = www.bytes;

            File.WriteAllBytes(Application.persistentDataPath + url.Substring(url.LastIndexOf('/')), imgbytes);
        }
        finally {
            www.Dispose();
        }
        www = null;

        yield return null;
    }

        private string getCrossCDNOrientation() {
        // Defaults to vertical, so with nothing stored it returns col; every other stored value
        // gives row.
        int dirnum = PlayerPrefs.GetInt("CDN_CROSS_SCREEN_ORIENTAL", (int)Orientation.oriental_vertical);
        if (dirnum == (int)Orientation.oriental_vertical) {
            return "col";
        }
        return "row";
    }
    private void setCrossCDNOrientation(Orientation dir) {
        PlayerPrefs.SetInt("CDN_CROSS_SCREEN_ORIENTAL", (int)dir);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Parses the notilist format. A notilistcnt of 0 or less returns without touching stored
    /// banners. Otherwise each entry with both url and id is stored in order with the image
    /// extension appended, and missing images are downloaded. Unlike setCrossJson, there is no app,
    /// country or play-count filtering.
    /// </summary>
    private void setCrossCDNJson(string str_json) {
        LitJson.JsonData values = JSONParser.Read(str_json);
        if (values.Count <= 0) {
            Debug.LogError("json parse error");
            return;
        }

        // int.Parse throws if notilistcnt is not numeric.
        if (int.Parse(values["notilistcnt"].ToString()) <= 0)
        {
            return;
        }

        LitJson.JsonData tmpValues = values["notilist"];
        int crosscnt = 0;
        int totalcnt = tmpValues.Count;

        for (int i = 0; i < totalcnt; i++) {
            LitJson.JsonData Values = tmpValues[i];

            string str_bannerUrl = Values["url"].ToString();
            if (string.IsNullOrEmpty(str_bannerUrl)) {
                str_bannerUrl = string.Format("empty");
            }

            string str_packageID = Values["id"].ToString();
            if (string.IsNullOrEmpty(str_packageID)) {
                str_packageID = string.Format("empty");
            }

            if (getCrossCDNEnable() && !str_bannerUrl.Equals("empty") && !str_packageID.Equals("empty")) {
                str_bannerUrl = string.Format("{0}.{1}", str_bannerUrl, getCrossImgExt());
                setCrossOn(true);
                setCrossUrl(crosscnt, str_bannerUrl);
                setCrossPackage(crosscnt, str_packageID);

                string fileName = str_bannerUrl.Substring(str_bannerUrl.LastIndexOf("/"));
                string path = string.Format("{0}{1}", Application.persistentDataPath, fileName);
                // Uses the same caching rule as setCrossJson: persistentDataPath joined with the
                // slash-prefixed last segment.
                if (!System.IO.File.Exists(path)) {
                    StartCoroutine(LoadImage(str_bannerUrl));
                }
                crosscnt++;
            }
        }

        setCrossCnt(crosscnt);
        setCrossIndex(0);
    }

    private bool getCrossCDNEnable() {
        return bDownLoadOn;
    }
    /// <summary>
    /// Turning downloads off also clears the on flag, count and index, so readers see no banners.
    /// Turning them on only affects later parses.
    /// </summary>
    public void setCrossCDNEnable(bool val) {
        bDownLoadOn = val;
        if (!val) {
            setCrossOn(false);
            setCrossCnt(0);
            setCrossIndex(0);
        }
    }
    #endregion

    //***********< 푸시메시지를 받을수 있는 주제(태그) 설정
    #region 푸시 설정 관련 jason 추가
    /// <summary>
    /// 앱 실행 후 언어 체크 해서 해당 언어의 공지 받도록 주제 설정
    /// </summary>
    private void checkPushTopic() {
        // Maps the stored language to a notion_ topic by matching prefixes in order and falls back
        // to notion_en; Korean also enables the consent toast.
        bool isKorean = false;
        string topic;

        if (string.Compare(getLanguage(), 0, "ko", 0, 2) == 0) {              // kor
            topic = string.Format("notion_{0}", "ko");
            isKorean = true;    // 한국어 제외 다들 토스트로 처리
        }
        else if (string.Compare(getLanguage(), 0, "ja", 0, 2) == 0) {         // japanese
            topic = string.Format("notion_{0}", "ja");
        }
        else if (string.Compare(getLanguage(), 0, "zh", 0, 2) == 0) {         // chinese
            // Chinese variants zh_TW, zh_HK, zh-hant and zh-hk map to zh_tw, while zh_CN, zh-hans
            // and any other zh map to zh_cn. The comparisons are case-sensitive, so a lower-case
            // zh_tw falls through to zh_cn.
            if (string.Compare(getLanguage(), 0, "zh_CN", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_cn");
            }
            else if (string.Compare(getLanguage(), 0, "zh_TW", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh_HK", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh-hant", 0, 7) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh-hk", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh-hans", 0, 7) == 0) {
                topic = string.Format("notion_{0}", "zh_cn");
            }
            else {
                topic = string.Format("notion_{0}", "zh_cn");
            }
        }
        else if (string.Compare(getLanguage(), 0, "es", 0, 2) == 0) {     // spanish
            topic = string.Format("notion_{0}", "es");
        }
        else if (string.Compare(getLanguage(), 0, "ru", 0, 2) == 0) {          // russian
            topic = string.Format("notion_{0}", "ru");
        }
        else if (string.Compare(getLanguage(), 0, "pt", 0, 2) == 0) {         // portuguese
            topic = string.Format("notion_{0}", "pt");
        }
        else if (string.Compare(getLanguage(), 0, "de", 0, 2) == 0) {         // german
            topic = string.Format("notion_{0}", "de");
        }
        else if (string.Compare(getLanguage(), 0, "fr", 0, 2) == 0) {         // french
            topic = string.Format("notion_{0}", "fr");
        }
        else if (string.Compare(getLanguage(), 0, "it", 0, 2) == 0) {         // italian
            topic = string.Format("notion_{0}", "it");
        }
        else if (string.Compare(getLanguage(), 0, "th", 0, 2) == 0) {         // thai
            topic = string.Format("notion_{0}", "th");
        }
        else if (string.Compare(getLanguage(), 0, "in", 0, 2) == 0 ||
            string.Compare(getLanguage(), 0, "id", 0, 2) == 0)
        {        // indonesian
            topic = string.Format("notion_{0}", "in");
        }
        else if (string.Compare(getLanguage(), 0, "vi", 0, 2) == 0) {         // vietnamese
            topic = string.Format("notion_{0}", "vi");
        }
        else if (string.Compare(getLanguage(), 0, "hi", 0, 2) == 0) {         // hindi
            topic = string.Format("notion_{0}", "hi");
        }
        else if (string.Compare(getLanguage(), 0, "tr", 0, 2) == 0) {         // turkish
            topic = string.Format("notion_{0}", "tr");
        }
        else {
            topic = string.Format("notion_{0}", "en");
        }

        // On the first run only, this marks registration done, turns consent on, stores the topic
        // and shows the Korean consent toast. Later runs only replace the stored topic when the
        // language maps to a different one.
        if (!getNotiRegEnd()) { // 최초 실행 시 주제 신청 처리

            setNotiRegEnd(true);
            setNotiOn(true);

            setNotiOnLang(topic);

            if (isKorean) {
                // 푸쉬 수신동의 토스트
                DateTime dt = DateTime.Now;
                // Month and day are formatted without zero padding.
                string str_setnoti = string.Format("[{0}] {1} ({2}-{3}-{4})", getNotiOnKoreanAppname(), pushonmsg, dt.Year, dt.Month, dt.Day);
                cross_toast(str_setnoti);
            }
        }
        else if (getNotiRegEnd() && !topic.Equals(getNotiOnLang())) {

            // 현재 언어의 토픽으로만 공지 받아야 할 경우

            setNotiOnLang(topic);
        }
    }

    /// <summary>
    /// 푸시 주제 설정 처리 하기
    /// </summary>
    private void setPushTopic(bool bPushOn) {
        // Stores the given consent and, for Korean only, builds a dated toast with the on or off
        // message.
        string topic = string.Empty;
        bool isKorean = false;

        if (string.Compare(getLanguage(), 0, "ko", 0, 2) == 0) {              // kor
            topic = string.Format("notion_{0}", "ko");
            isKorean = true;    // 한국어 제외 다들 토스트로 처리
        }
        else if (string.Compare(getLanguage(), 0, "ja", 0, 2) == 0) {         // japanese
            topic = string.Format("notion_{0}", "ja");
        }
        else if (string.Compare(getLanguage(), 0, "zh", 0, 2) == 0) {         // chinese
            if (string.Compare(getLanguage(), 0, "zh_CN", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_cn");
            }
            else if (string.Compare(getLanguage(), 0, "zh_TW", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh_HK", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh-hant", 0, 7) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh-hk", 0, 5) == 0) {
                topic = string.Format("notion_{0}", "zh_tw");
            }
            else if (string.Compare(getLanguage(), 0, "zh-hans", 0, 7) == 0) {
                topic = string.Format("notion_{0}", "zh_cn");
            }
            else {
                topic = string.Format("notion_{0}", "zh_cn");
            }
        }
        else if (string.Compare(getLanguage(), 0, "es", 0, 2) == 0) {     // spanish
            topic = string.Format("notion_{0}", "es");
        }
        else if (string.Compare(getLanguage(), 0, "ru", 0, 2) == 0) {          // russian
            topic = string.Format("notion_{0}", "ru");
        }
        else if (string.Compare(getLanguage(), 0, "pt", 0, 2) == 0) {         // portuguese
            topic = string.Format("notion_{0}", "pt");
        }
        else if (string.Compare(getLanguage(), 0, "de", 0, 2) == 0) {         // german
            topic = string.Format("notion_{0}", "de");
        }
        else if (string.Compare(getLanguage(), 0, "fr", 0, 2) == 0) {         // french
            topic = string.Format("notion_{0}", "fr");
        }
        else if (string.Compare(getLanguage(), 0, "it", 0, 2) == 0) {         // italian
            topic = string.Format("notion_{0}", "it");
        }
        else if (string.Compare(getLanguage(), 0, "th", 0, 2) == 0) {         // thai
            topic = string.Format("notion_{0}", "th");
        }
        else if (string.Compare(getLanguage(), 0, "in", 0, 2) == 0 ||
            string.Compare(getLanguage(), 0, "id", 0, 2) == 0)
        {        // indonesian
            topic = string.Format("notion_{0}", "in");
        }
        else if (string.Compare(getLanguage(), 0, "vi", 0, 2) == 0) {         // vietnamese
            topic = string.Format("notion_{0}", "vi");
        }
        else if (string.Compare(getLanguage(), 0, "hi", 0, 2) == 0) {         // hindi
            topic = string.Format("notion_{0}", "hi");
        }
        else if (string.Compare(getLanguage(), 0, "tr", 0, 2) == 0) {         // turkish
            topic = string.Format("notion_{0}", "tr");
        }
        else {
            topic = string.Format("notion_{0}", "en");
        }

        setNotiOn(bPushOn);

        if (isKorean) {
            // 푸쉬 수신거부 토스트
            DateTime dt = DateTime.Now;
            string str_setnoti;
            if (bPushOn)
            {
                str_setnoti = string.Format("[{0}] {1} ({2}-{3}-{4})", getNotiOnKoreanAppname(), pushonmsg, dt.Year, dt.Month, dt.Day);
            }
            else
            {
                str_setnoti = string.Format("[{0}] {1} ({2}-{3}-{4})", getNotiOnKoreanAppname(), pushoffmsg, dt.Year, dt.Month, dt.Day);
            }
            cross_toast(str_setnoti);
        }
    }
    #endregion
    //***********

    #region 수정 UnityPlugin 추가
    private void cross_toast(string message) {
    }

    /// <summary>
    /// Fully qualified Java class whose static methods supply the device country and language.
    /// </summary>
    private const string className = "com.velrovo.util.CrossManager";

    private string pushonmsg = "푸시 수신동의가 처리되었습니다.";
    private string pushoffmsg = "푸시 수신거부가 처리되었습니다.";

    /// <summary>
    /// 국가 정보 얻기 (KR, US, CN, JP)
    /// </summary>
    private string cross_getDeviceCountry() {
        string result;
        // The using block disposes the Java class reference after the static call.
        using (AndroidJavaClass ajc = new AndroidJavaClass(className)) {
            result = ajc.CallStatic<string>("cross_getCountry");
        }
        return result;
    }

    /// <summary>
    /// 사용언어 정보 얻기 (ko, en, zh, ja)
    /// </summary>
    private string cross_getDeviceLanguage() {
        string result;
        using (AndroidJavaClass ajc = new AndroidJavaClass(className)) {
            result = ajc.CallStatic<string>("cross_getLanguage");
        }
        return result;
    }
    #endregion

    #region 수정 UnityJava 에서 UnityPlugin 으로 돌아오는 함수 MainActivity 에서 쓰는 function
    /// <summary>
    /// Expects exactly seven pipe-separated fields in setCrossKind order: OS, image extension,
    /// size, kind, app id, URL, orientation. Any other count is ignored, and a non-numeric kind or
    /// orientation makes int.Parse throw.
    /// </summary>
    private void NativeCrossSet(string value) {
        string[] sep = value.Split('|');
        if(sep.Length == 7) {            
            setCrossKind(sep[0], sep[1], sep[2], int.Parse(sep[3]), sep[4], sep[5], int.Parse(sep[6]));
        }
    }
    #endregion
}
