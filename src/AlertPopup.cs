/*
 * Modal alert whose text and dismiss behaviour depend on the alert type, passed in as an integer
 * extra value and cast to the enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPopup : UIScreen
{
    public enum ALERT_TYPE
    {
        NETWORK_DISCONNECT, GAMECENTER_REQUIRED
    }

    [SerializeField]
    private Text _text;

    private ALERT_TYPE _type;

    public override void setExtraValue(int extraValue)
    {
        _type = (ALERT_TYPE)extraValue;

        switch (_type)
        {
            case ALERT_TYPE.NETWORK_DISCONNECT:
                _text.text = XmlLocalization.GetValue(35);
                // A network drop freezes game time until the alert is dismissed.
                Time.timeScale = 0;
                break;

            case ALERT_TYPE.GAMECENTER_REQUIRED:
                _text.text = XmlLocalization.GetValue(38);
                break;
        }
    }

    public void cancel()
    {
        backkey();
    }

    public override bool backkey()
    {
        SoundManager.PlaySound(_soundButton, 1f);

        // Dismissing a network alert unfreezes time, counts the match as a loss and returns to the
        // main scene; a Game Center alert only closes itself. Always returns true.
        switch (_type)
        {
            case ALERT_TYPE.NETWORK_DISCONNECT:
                Time.timeScale = 1;
                PlayerInfo.Instance.lose++;
                UIManager.Instance.changeScene("MainScene");
                break;

            case ALERT_TYPE.GAMECENTER_REQUIRED:
                close();
                break;
        }

        return true;
    }
}
