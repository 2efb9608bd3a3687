/*
 * Shows the next cached cross-promotion banner each time the screen is enabled, using the list
 * CrossManager persisted. checkPopupProcess reads the stored index, looks for the banner file
 * under persistentDataPath, advances the index and turns the on flag off once the index reaches
 * the count. Entries with no file are skipped by calling itself again. The back key and banner
 * clicks call it to move to the next banner and close the screen when it returns false; a failed
 * first check closes the screen at the end of the frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CrossPopup : UIScreen {

    [SerializeField]
    private GameObject _blankPanel;
    [SerializeField]
    private Image _imgButton;

	// Use this for initialization
	void OnEnable () {
        if (!checkPopupProcess()) {
            StartCoroutine(closeCrossPopup());
        }
    }
    /// <summary>
    /// Recursion ends because each step advances the index and turns the flag off at the count,
    /// after which the next call returns false at the first check. With count 3 and index 1, if
    /// file 1 is missing but file 2 exists, the index becomes 2, the recursive call shows banner 2,
    /// sets the index to 3 and turns the flag off.
    /// </summary>
    private bool checkPopupProcess() {
        if (!CrossManager.Instance.getCrossOn()) {
            return false;
        }

        int cnt = CrossManager.Instance.getCrossCnt();
        int idx = CrossManager.Instance.getCrossIndex();
        string url = CrossManager.Instance.getCrossUrl(idx);
        // The +1 drops the slash that the path format adds back. An unset index yields the name
        // "empty".
        string fileName = url.Substring(url.LastIndexOf("/") + 1);
        bool isFile = false;
        
        string path = Application.persistentDataPath;
        path = string.Format("{0}/{1}", path, fileName);
        if (System.IO.File.Exists(path)) {
            isFile = true;
        }

        if (isFile) {
            // Only the non-push path loads the texture and opens the panel; in push mode a found
            // file just advances the index.
            if (!CrossManager.Instance.isCrossPush) {
                //!< 마켓 크로스프로모션
                    if (!UtilsBowl.loadTextureFromFile(ref _imgButton, path)) {
                        return false;
                    }
                    _imgButton.SetNativeSize();

                if (!CrossManager.Instance.isCrossPush)
                {
                    Vector2 referenceResolution = GetReferenceResolution();
                    float scaleWidth = referenceResolution.x / _imgButton.rectTransform.sizeDelta.x;
                    float scaleHeight = referenceResolution.y / _imgButton.rectTransform.sizeDelta.y;
                    // Uses the smaller ratio so the image fits inside the reference size. An image
                    // of 1440x1280 against 720x1280 gives ratios 0.5 and 1.0, so it becomes
                    // 720x640.
                    float scaleRatio = scaleWidth > scaleHeight ? scaleHeight : scaleWidth;

                    Vector2 newSizeDelta = _imgButton.rectTransform.sizeDelta * scaleRatio;
                    _imgButton.rectTransform.sizeDelta = newSizeDelta;    
                }                
                _blankPanel.SetActive(true);
            }

            idx++;
            CrossManager.Instance.setCrossIndex(idx);

            if (idx >= cnt) {
                CrossManager.Instance.setCrossOn(false);
            }

            return true;
        }

        idx++;
        CrossManager.Instance.setCrossIndex(idx);
        if (idx >= cnt) {
            CrossManager.Instance.setCrossOn(false);
        }

        return checkPopupProcess();
    }
    
    /// <summary>
    /// 안드로이드 back키와 벽지모들의 붙이기 버튼을 클릭했을때 처리
    /// </summary>
    public override bool backkey() {
        if (!checkPopupProcess()) {
            close();
        }
        return true;
    }

    /// <summary>
    /// 배너 클릭하면
    /// </summary>
    public void OnClick() {
        // Subtracts one because checkPopupProcess already advanced past the banner now shown, then
        // opens the package through the market URL scheme.
        int idx = CrossManager.Instance.getCrossIndex() - 1;
        string package = CrossManager.Instance.getCrossPackage(idx);
        Application.OpenURL("market://details?id=" + package);

        if (!checkPopupProcess()) {
            close();
        }
    }

    private Vector2 GetReferenceResolution() {
        Vector2 tmpResolution = UISafearea.scaledResolution;

        if (tmpResolution.Equals(Vector2.zero)) {
            // Falls back to 720x1280 when UISafearea.scaledResolution is zero.
            return new Vector2(720f, 1280f);
        }
        else {
            return tmpResolution;
        }
    }
    
    IEnumerator closeCrossPopup()
    {
        yield return new WaitForEndOfFrame();
        close();
    }
}
