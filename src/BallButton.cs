/*
 * Shop tile for one ball that shows buy or owned state, buys the ball with gold and equips it. It
 * redraws whenever the equipped ball, the gold total or the opponent's ball changes. It subscribes
 * to those PlayerInfo and GameManager delegates while enabled and unsubscribes on disable. Inside
 * a match, player 2's choice goes to GameManager.enemyBallType instead of the player's own
 * equipped ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallButton : MonoBehaviour
{
    [SerializeField]
    private bool _isIngameButton;

    [SerializeField]
    private GameObject _equip;

    [SerializeField]
    private GameObject _btnBuy, _btnOwned;

    [SerializeField]
    private Text _txtPrice;

    [SerializeField]
    private Text _txtOwned;

    [SerializeField]
    private int _price;

    [SerializeField]
    private int _ballIndex;

    [SerializeField]
    private AudioClip _soundButton;

    void OnEnable()
    {
        refreshButtonStatus();
        PlayerInfo.Instance.ballDelegate += changedBallEquip;
        PlayerInfo.Instance.goldDelegate += changedGold;
        GameManager.Instance.enemyBallChange += changedBallEquip;
    }

    void OnDisable()
    {
        PlayerInfo.Instance.ballDelegate -= changedBallEquip;
        PlayerInfo.Instance.goldDelegate -= changedGold;
        GameManager.Instance.enemyBallChange -= changedBallEquip;
    }

    void refreshButtonStatus()
    {
        bool isOwnedBall = PlayerInfo.Instance.isOwnedBall(_ballIndex);
        bool isEquipBall = false;

        _btnBuy.SetActive(!isOwnedBall);
        _btnOwned.SetActive(isOwnedBall);

        // Only the in-game shop in multiplayer greys out an unaffordable buy button; elsewhere it
        // stays clickable and a click opens the lack-of-chips popup.
        if (_isIngameButton == true && GameManager.Instance.gameMode == GameManager.GameModeType.MULTI &&
            isOwnedBall == false && _price > PlayerInfo.Instance.Gold)
        {
            _btnBuy.GetComponent<Button>().interactable = false;
        }
        else
        {
            _btnBuy.GetComponent<Button>().interactable = true;
        }

        // A non-null Game.Instance means a match is running. In offline mode on player 2's turn,
        // the equip mark follows the opponent's ball; otherwise it follows the local player's.
        if (Game.Instance != null)
        {
            if (GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE && Game.Instance.currentPlayer == 2)
            {
                if (GameManager.Instance.enemyBallType == _ballIndex)
                    isEquipBall = true;
            }
            else if (PlayerInfo.Instance.equipBall == _ballIndex)
            {
                isEquipBall = true;
            }
        }
        else if (PlayerInfo.Instance.equipBall == _ballIndex)
        {
            isEquipBall = true;
        }

        _equip.SetActive(isEquipBall);

        // Owned tiles show one of two localized labels, equipped or not; unowned tiles show the
        // price as formatted by UtilsBowl.
        if (isOwnedBall == true)
        {
            if (isEquipBall == true)
                _txtOwned.text = XmlLocalization.GetValue(29);
            else
                _txtOwned.text = XmlLocalization.GetValue(23);
        }
        else
            _txtPrice.text = UtilsBowl.getCommaNum(_price);
    }

    public void purchaseBall()
    {
        SoundManager.PlaySound(_soundButton, 1f);

        if (PlayerInfo.Instance.Gold < _price)
        {
            // The in-game tile opens a different popup type for the shortfall; no gold is spent.
            if (_isIngameButton == true)
                UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.CHIP_LACK_ALERT_UPGRADABLE, false);
            else
                UIManager.Instance.showPopup("ChoicePopup", (int)ChoicePopup.CHOICE_TYPE.CHIP_LACK_ALERT, false);

            return;
        }
        else
        {
            // Buying only deducts gold and marks ownership; equipping is a separate call.
            PlayerInfo.Instance.Gold -= _price;
            PlayerInfo.Instance.setOwnedBall(_ballIndex);
            refreshButtonStatus();
        }
    }

    public void equipBall()
    {
        SoundManager.PlaySound(_soundButton, 1f);

        if (PlayerInfo.Instance.isOwnedBall(_ballIndex) == false)
        {
            return;
        }

        if (Game.Instance != null)
        {
            // Unlike the equip mark in refreshButtonStatus, this checks only the current player,
            // not the game mode.
            if (Game.Instance.currentPlayer == 2)
                GameManager.Instance.enemyBallType = _ballIndex;
            else
                PlayerInfo.Instance.equipBall = _ballIndex;
        }
        else
            PlayerInfo.Instance.equipBall = _ballIndex;
    }

    public void changedBallEquip(int ballIndex)
    {
        refreshButtonStatus();
    }

    public void changedGold(long gold)
    {
        refreshButtonStatus();
    }
}
