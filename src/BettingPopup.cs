/*
 * Stake selection popup that gathers its child BettingButtons and links each back to itself.
 * Picking a stake disables every button. They come back when Update sees GameManager raise
 * isNeedTouchRestore, which it then clears, or after ten seconds, whichever comes first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BettingPopup : UIScreen
{
    [SerializeField]
    private Text _txtTitle;

    [SerializeField]
    private Button[] _btnList;

    void Awake()
    {
        BettingButton[] list = GetComponentsInChildren<BettingButton>();
        _btnList = new Button[list.Length];

        for (int i = 0; i < list.Length; i++)
        {
            list[i].setBettingPopup(this);
            _btnList[i] = list[i].GetComponent<Button>();
        }
    }

    void OnEnable()
    {
        if (GameManager.Instance.isRealKorVer == true)
        {
            _txtTitle.text = "1 VS 1";
        }

        for (int i = 0; i < _btnList.Length; i++)
        {
            _btnList[i].enabled = true;
        }
    }

    void Update()
    {
        if (GameManager.Instance.isNeedTouchRestore == true)
        {
            GameManager.Instance.isNeedTouchRestore = false;
            setEnableButtons(true);
        }
    }

    public override void close()
    {
        SoundManager.PlaySound(_soundButton, 1f);
        base.close();
    }

    public void setEnableButtons(bool isEnable)
    {
        if (isEnable == false)
        {
            // Restarting by name resets the ten-second countdown on every disable.
            StopCoroutine("autoRestoreBtn");
            StartCoroutine("autoRestoreBtn");
        }

        for (int i = 0; i < _btnList.Length; i++)
        {
            _btnList[i].enabled = isEnable;
        }
    }

    private IEnumerator autoRestoreBtn()
    {
        yield return new WaitForSeconds(10f);
        setEnableButtons(true);
    }
}
