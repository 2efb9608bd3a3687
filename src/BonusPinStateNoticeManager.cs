/*
 * Shows a two-second bonus-stage summary of pins knocked, chips earned and balls used, then hides
 * it and tells the game to start the next round.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BonusPinStateNoticeManager : MonoBehaviour {
    [SerializeField]
    private Text _txtPinCount;

    [SerializeField]
    private Text _txtRewardChip;

    [SerializeField]
    private Text _txtBallCount;

    [SerializeField]
    private GameObject _panel;

    public void setBonusPinstate(int frame, int defaultFrame)
    {
        _panel.SetActive(true);
        // frame arrives zero-based. After the increment, balls beyond the default count are added
        // in red; frame 10 with default 10 shows 11/10+1.
        frame++;
        int pinCount = Game.Instance.getBonusTotalPin();
        _txtPinCount.text = pinCount.ToString();
        _txtRewardChip.text = (pinCount * GameManager.Instance.bonusRewardChip).ToString();

        if (frame > defaultFrame)
        {
            _txtBallCount.text = string.Format("{0}/{1}<color=#F8504C>+{2}</color>", frame, defaultFrame, frame - defaultFrame);
        }
        else
        {
            _txtBallCount.text = string.Format("{0}/{1}", frame, defaultFrame);
        }

        StartCoroutine(noticeClose());
    }

    private IEnumerator noticeClose()
    {
        yield return new WaitForSeconds(2f);
        _panel.SetActive(false);
        Game.Instance.setNextRound();
    }
}
