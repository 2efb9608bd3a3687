using UnityEngine;

// The ball: back in place for each throw, its trigger sized for the ball of the player throwing.
public class BallControl : MonoBehaviour {

	private Vector3 _startPosition;

	void Awake() {
		_startPosition = transform.localPosition;
	}

	void OnEnable() {
		PlayerInfo.Instance.ballDelegate += changedBall;
		GameManager.Instance.enemyBallChange += changedBall;
	}

	void OnDisable() {
		PlayerInfo.Instance.ballDelegate -= changedBall;
		GameManager.Instance.enemyBallChange -= changedBall;
	}

	public void reset() {
		stopBall();
		transform.localPosition = _startPosition;
		GetComponent<BallPower>().reset();
		changedBall(0);
	}

	public void stopBall() {
		Rigidbody body = GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}

	private void changedBall(int ballType) {
		bool isMine = Game.Instance == null || Game.Instance.currentPlayer == (int)Game.Player.SINGLE;
		GetComponent<BallPower>().onChangeBall(isMine ? PlayerInfo.Instance.equipBall : GameManager.Instance.enemyBallType);
	}

	// The throw ends when the ball drops into the pit behind the pins.
	void OnTriggerEnter(Collider other) {
		if(other.name.Equals("Pit")) {
			Game.Instance.endBall();
		}
	}
}
