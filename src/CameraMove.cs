/*
 * Plays the intro camera flight along a Bézier path through the given points, blending position
 * and Euler angles alike over three seconds. After a one-second hold at the first point, player 4
 * skips at once and other players get a skip button. skip jumps time to the end, so the next frame
 * places the camera on the final point and stops. Afterwards, stage and 100-pin modes show the
 * frame notice and other modes show the turn notice.
 */
using UnityEngine;
using System.Collections;

public class CameraMove : MonoBehaviour
{
    public GameObject[] _bezierPoint;

    [SerializeField]
    private Camera _moveCam;

    private float _time;
    private float TOTAL_TIME = 3f;

    public void camStart()
    {
        StartCoroutine(cameraWork());
    }

    IEnumerator cameraWork()
    {
        _time = 0;

        // At least three points are needed; otherwise the camera does not move.
        if (_bezierPoint.Length < 3)
            yield break;

        _moveCam.transform.position = _bezierPoint[0].transform.position;
        _moveCam.transform.localEulerAngles = _bezierPoint[0].transform.localEulerAngles;

        yield return new WaitForSeconds(1f);

        if (Game.Instance.currentPlayer == 4)
            skip();
        else
            Game.Instance.ingameUI.showCamSkipButton();

        if (GameManager.Instance.gameMode == GameManager.GameModeType.STAGE || GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
            Game.Instance.ingameUI.setStageAlert(false);

        while (true)
        {
            _time += Time.deltaTime;

            // Points are read every frame, so moving them during the flight changes the path.
            Vector3[] position = new Vector3[_bezierPoint.Length];
            Vector3[] rotation = new Vector3[_bezierPoint.Length];

            for (int i = 0; i < position.Length; i++)
            {
                position[i] = _bezierPoint[i].transform.position;
                rotation[i] = _bezierPoint[i].transform.localEulerAngles;
            }

            Vector3 currentPosition = Bezier.GetPosition(position, _time / TOTAL_TIME);
            Vector3 currentRotation = Bezier.GetPosition(rotation, _time / TOTAL_TIME);

            _moveCam.transform.position = currentPosition;
            _moveCam.transform.localEulerAngles = currentRotation;

            if (_time >= TOTAL_TIME)
                break;

            yield return new WaitForEndOfFrame();
        }

        if (GameManager.Instance.gameMode == GameManager.GameModeType.STAGE || GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
            Game.Instance.setFrameNotice();
        else
            Game.Instance.ingameUI.setTurnNotice(Game.Instance.currentPlayer);

        Game.Instance.ingameUI.hideCamSkipButton();
    }

    public void skip()
    {
        _time = TOTAL_TIME;
    }
}
