/*
 * One stake button. It shows a locked or open sprite depending on whether gold covers the stake.
 * On click it stores the stake and disables the popup's buttons. Both OnEnable branches keep the
 * button clickable, so an unaffordable stake still answers with the lack-of-chips popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BettingButton : MonoBehaviour
{
    [SerializeField]
    private Image _image;

    [SerializeField]
    private Sprite _spriteLock;

    [SerializeField]
    private Sprite _spriteOpen;

    [SerializeField]
    private int _bettingPrice;

    [SerializeField]
    private Text _bettingText;

    [SerializeField]
    private AudioClip _soundButton;

    public BettingPopup _bettingPopup;

    void OnEnable()
    {
        if (PlayerInfo.Instance.Gold < _bettingPrice)
        {
            GetComponent<Button>().enabled = true;
            _image.sprite = _spriteLock;
            _bettingText.enabled = true;
            _bettingText.text = UtilsBowl.getLongNumberUnit(_bettingPrice);
        }
        else
        {
            GetComponent<Button>().enabled = true;
            _image.sprite = _spriteOpen;
            _bettingText.enabled = true;
            _bettingText.text = UtilsBowl.getLongNumberUnit(_bettingPrice);
        }
    }

    public void onClick()
    {
        SoundManager.PlaySound(_soundButton, 1f);
        // The stake is stored before the gold check, so it is set even when the click is refused.
        GameManager.Instance.bettingPrice = _bettingPrice;

        if (PlayerInfo.Instance.Gold < _bettingPrice)
        {
            UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.CHIP_LACK_ALERT, false);
            return;
        }
        else
        {
            // Disabling the buttons also starts the popup's ten-second restore timer.
            if (_bettingPopup != null)
                _bettingPopup.setEnableButtons(false);
        }
    }

    public void setBettingPopup(BettingPopup popup)
    {
        _bettingPopup = popup;
    }
}
