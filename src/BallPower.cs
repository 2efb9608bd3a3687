/*
 * Trigger around the ball. On first touching each pin, it halts the ball and blasts the pin with
 * the explosion force from the ball's tuning data.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallPower : MonoBehaviour
{
    List<GameObject> _contactList = new List<GameObject>();
    int _ballType;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Pin"))
            return;

        // Each pin is pushed only once until reset clears the list.
        if (_contactList.Contains(other.gameObject))
            return;

        Game.Instance._ball.stopBall();

        float power = Ball.data[_ballType].force;

        // The blast originates 2 units above the trigger, with a radius of 10.
        other.gameObject.GetComponent<Rigidbody>().AddExplosionForce(power, transform.position + new Vector3(0, 2, 0), 10.0f);

        _contactList.Add(other.gameObject);
    }

    public void reset()
    {
        _contactList.Clear();
    }

    public void onChangeBall(int ballType)
    {
        _ballType = ballType;
        // Bonus stages and the 100-pin mode use the separate bonus trigger radius.
        if (GameManager.Instance.isBonusStage || GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
            GetComponent<SphereCollider>().radius = Ball.data[ballType].bonusTriggerSize;
        else
            GetComponent<SphereCollider>().radius = Ball.data[ballType].triggerSize;
    }
}
