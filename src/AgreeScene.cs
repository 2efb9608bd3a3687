/*
 * Runs the agreement screen's two consent checkboxes. Each toggle flips its flag, shows or hides
 * its check image, and restarts a coroutine that polls both flags once a second. When both are
 * set, it records consent and picks the next scene. That scene is the GDPR screen while
 * GdprManager is checking or prompting. Otherwise it is the main scene on first run or when
 * MoreManager refuses the view, else the more scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AgreeScene : MonoBehaviour
{
    private bool _agreeUse = false;
    private bool _agreeInfo = false;

    [SerializeField]
    private Image _imgAgreeUse;
    [SerializeField]
    private Image _imgAgreeInfo;

    public void agreeUse()
    {
        _agreeUse = !_agreeUse;
        _imgAgreeUse.enabled = _agreeUse;

        // Stopping by name first keeps a single polling loop alive, because a coroutine started by
        // string can only be stopped by the same string.
        StopCoroutine("checkAgree");
        StartCoroutine("checkAgree");
    }

    public void agreeInfo()
    {
        _agreeInfo = !_agreeInfo;
        _imgAgreeInfo.enabled = _agreeInfo;

        StopCoroutine("checkAgree");
        StartCoroutine("checkAgree");
    }

    private IEnumerator checkAgree()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (_agreeUse && _agreeInfo)
            {
                PlayerInfo.Instance.isAgreeInfo = true;

                if (GdprManager.Instance.isGdprIpChecking)
                    UIManager.Instance.changeScene("GdprScene");
                else if (GdprManager.Instance.isGdprPopOn)
                    UIManager.Instance.changeScene("GdprScene");
                else
                {
                    bool isFirstTime = PlayerInfo.Instance.isFirstTime;
                    bool viewOk = MoreManager.Instance.isMoreViewOk();
                    if ((isFirstTime == true) || (viewOk == false))
                        UIManager.Instance.changeScene("MainScene");
                    else
                        UIManager.Instance.changeScene("MoreScene");
                }
            }
        }
    }

    private void Update()
    {
        // Escape quits the app only while at least one box is still unticked.
        if (_agreeUse == false || _agreeInfo == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
