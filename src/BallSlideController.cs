/*
 * Scrolls the ball list so the equipped ball sits two rows below the top, clamped to the content
 * range. With rows 100 high, ball 5 gives 300, and ball 1 gives -100, which clamps to 0.
 */
using UnityEngine;

public class BallSlideController : MonoBehaviour {
    [SerializeField]
    private RectTransform _viewPort;

    [SerializeField]
    private float _height;

    void OnEnable()
    {
        float position = (PlayerInfo.Instance.equipBall - 2) * _height;
        

        if (position < 0)
            position = 0;

        float maxPosition = GetComponent<RectTransform>().sizeDelta.y - _viewPort.sizeDelta.y;

        if (position > maxPosition)
        {
            position = maxPosition;
        }

        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, position);
    }
}
