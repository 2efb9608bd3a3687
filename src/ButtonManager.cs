/*
 * Configures one stage button from its stage number and the player's progress. It picks a bonus,
 * locked or graded open sprite, and shows or hides itself and its guide line. On click it starts
 * the matching scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    [SerializeField]
    private Image _buttonImage;

    [SerializeField]
    private Sprite[] _spriteOpen = new Sprite[5];

    [SerializeField]
    private Text _stageNumber;

    [SerializeField]
    private RectTransform _guideLine;

    [SerializeField]
    private Sprite _spriteBonus;

    [SerializeField]
    private Sprite _spriteBonusLock;

    [SerializeField]
    private Sprite _spriteLock;

    [SerializeField]
    private AudioClip _soundButton;

    private int _number;
    private bool _isBonus;

    private Vector2 _guideDistance = Vector2.zero;

	void Awake () {
        if (_guideLine != null)
        {
            _guideDistance = GetComponent<RectTransform>().anchoredPosition - _guideLine.GetComponent<RectTransform>().anchoredPosition;
            _guideDistance.x = Mathf.Abs(_guideDistance.x);
            _guideDistance.y = Mathf.Abs(_guideDistance.y);
        }
	}

    public void setButton(int number, int maxStage)
    {
        _number = number;
        _stageNumber.text = number.ToString();
        string bonusPath = string.Format("BMap/{0}", number);
        bool isOpendBonus = false;

        // Bonus unlock rules: stage 20 and above opens once clearLevel reaches number minus 10, so
        // stage 25 needs 15. Stage 6 needs 2 and stage 10 needs 6; other numbers are never bonus.
        if (number >= 20)
        {
            isOpendBonus = PlayerInfo.Instance.clearLevel >= number - 10;
        }
        else if (number == 6)
        {
            isOpendBonus = PlayerInfo.Instance.clearLevel >= 2;
        }
        else if (number == 10)
        {
            isOpendBonus = PlayerInfo.Instance.clearLevel >= 6;
        }

        bool isClearBonus = PlayerInfo.Instance.clearBonusLevel >= number;

        // A bonus also requires that it is not yet cleared and that a map resource exists at
        // BMap/number.
        if ((isOpendBonus == true) && (isClearBonus == false) && Resources.Load(bonusPath) != null)
        {
            _isBonus = true;
        }
        else
        {
            _isBonus = false;
        }

        if(_isBonus == true)
        {
            _stageNumber.enabled = false;

            // A stage is locked while it is more than one past clearLevel; clearLevel 4 unlocks up
            // to stage 5.
            if(PlayerInfo.Instance.clearLevel + 1 < number)
            {
                _buttonImage.sprite = _spriteBonusLock;
            }
            else
            {
                _buttonImage.sprite = _spriteBonus;
            }
        }
        else
        {
            _stageNumber.enabled = true;
        }

        // Numbers below 1 or above maxStage hide the button, as happens on a last, partly filled
        // page.
        if (number <= 0)
        {
            gameObject.SetActive(false);
        }
        else if (number > maxStage)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        if (_guideLine != null)
        {
            // Stage 1 has no guide line leading into it.
            if (number <= 1)
            {
                _guideLine.gameObject.SetActive(false);
            }
            else if (number > maxStage)
            {
                _guideLine.gameObject.SetActive(false);
            }
            else
            {
                _guideLine.gameObject.SetActive(true);
            }
        }

        if ((PlayerInfo.Instance.clearLevel + 1) < number)    //locked
        {
            GetComponent<Button>().enabled = false;
            if (_isBonus == false)
            {
                _buttonImage.sprite = _spriteLock;
                _stageNumber.enabled = false;
            }

        }
        else  //unlocked
        {
            GetComponent<Button>().enabled = true;
            if (_isBonus == false)
            {
                // The clear grade indexes _spriteOpen, so it must stay below the array length.
                _buttonImage.sprite = _spriteOpen[PlayerInfo.Instance.getClearGrade(number)];
                _stageNumber.enabled = true;
            }
        }

        // Resizes the image to whichever sprite was chosen, because lock, bonus and open sprites
        // may differ in size.
        _buttonImage.SetNativeSize();
    }

    public void setGuideLine(Vector2 position)
    {
        if (_guideLine != null)
            _guideLine.anchoredPosition = position;
    }

    public void startGame()
    {
        SoundManager.PlaySound(_soundButton, 1f);
        // Stores the level and bonus flag in shared state before loading the bonus or normal game
        // scene.
        PlayerInfo.Instance.level = _number;
        GameManager.Instance.isBonusStage = _isBonus;

        if (_isBonus == true)
            UIManager.Instance.changeScene("BonusScene");
        else
            UIManager.Instance.changeScene("GameScene");
    }
}
