/*
 * Plays an alert sound on each enable, then pulses an Image's alpha between 0 and 0.7 forever, one
 * second each way. Update advances _percent while it is inside its range. tweenComplete then snaps
 * it to 0 or 1, applies that end value and flips direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertTween : MonoBehaviour
{
    [SerializeField]
    private AudioClip _soundAlert;

    private Color _color;
    private Image _image;

    private float _time;
    private const float DURATION = 1f;

    private bool _isReverse;
    private float _percent;

    private void Start()
    {
    }

    private void OnEnable()
    {
        SoundManager.PlaySound(_soundAlert, 1f);

        _image = GetComponent<Image>();
        _color = _image.color;
        _time = 0f;

        _color.a = 0f;
        _image.color = _color;
    }

    private void Update()
    {
        // _isReverse true means fading in, with percent rising to 1; false means fading out. On
        // the first enable _percent is 0 and not reversed, so the first frame goes straight to
        // tweenComplete and turns towards fading in.
        if (_isReverse)
        {
            if (_percent < 1f)
                tweenUpdate();
            else
                tweenComplete();
        }
        else
        {
            if (_percent > 0f)
                tweenUpdate();
            else
                tweenComplete();
        }
    }

    private void tweenUpdate()
    {
        tweenApply();
        tweenPercentUpdate();
    }

    private void tweenApply()
    {
        _color.a = Mathf.Lerp(0f, 0.7f, _percent);
        _image.color = _color;
    }

    private void tweenPercentUpdate()
    {
        _time += Time.deltaTime;

        if (_isReverse)
            _percent = _time / DURATION;
        else
            _percent = 1f - (_time / DURATION);
    }

    private void tweenComplete()
    {
        // Snapping to the nearest end removes overshoot; after a long frame, 1.02 becomes 1 and
        // -0.03 becomes 0.
        if (_percent >= 0.5f)
            _percent = 1f;
        else
            _percent = 0f;

        tweenApply();
        tweenLoop();
    }

    private void tweenLoop()
    {
        _isReverse = !_isReverse;
        _time = 0f;
    }
}
