/*
 * Lays out one page of stage buttons. Page index i numbers its buttons from i*count+1, so page 2
 * with five buttons shows stages 11 to 15, and each ButtonManager hides itself past maxStage. When
 * _isRequireReverse is set, odd pages mirror the x positions of buttons and guide lines.
 */
using UnityEngine;

public class ButtonIndexManager : MonoBehaviour
{
    private int _index;

    [SerializeField]
    private bool _isRequireReverse;

    [SerializeField]
    private ButtonManager[] _buttons;

    [SerializeField]
    private Vector2[] _buttonPositions;

    [SerializeField]
    private Vector2[] _guideLinePositions;

    [SerializeField]
    private RectTransform _guideLine;

    public void setIndex(int index, int maxStage)
    {
        _index = index;
        bool isReverse = _isRequireReverse && _index % 2 != 0;

        if (_guideLine != null)
        {
            if (isReverse)
                _guideLine.anchoredPosition = new Vector2(Mathf.Abs(_guideLine.anchoredPosition.x), _guideLine.anchoredPosition.y);
            else
                _guideLine.anchoredPosition = new Vector2(-Mathf.Abs(_guideLine.anchoredPosition.x), _guideLine.anchoredPosition.y);

            // The first page has no incoming guide line.
            if (_index == 0)
                _guideLine.gameObject.SetActive(false);
            else
                _guideLine.gameObject.SetActive(true);
        }

        for (int i = 0; i < _buttons.Length; i++)
        {
            // Null slots are skipped but still use up a stage number.
            if (_buttons[i] == null)
                continue;

            _buttons[i].setButton(_index * _buttons.Length + i + 1, maxStage);

            if (isReverse == true)
            {
                _buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-_buttonPositions[i].x, _buttonPositions[i].y);
                _buttons[i].setGuideLine(new Vector2(-_guideLinePositions[i].x, _guideLinePositions[i].y));
            }
            else
            {
                _buttons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(_buttonPositions[i].x, _buttonPositions[i].y);
                _buttons[i].setGuideLine(new Vector2(_guideLinePositions[i].x, _guideLinePositions[i].y));
            }
        }
    }

    public int getButtonCount()
    {
        return _buttons.Length;
    }
}
