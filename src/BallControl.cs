using UnityEngine;

// The ball: back in place for each throw, its trigger sized for the ball of the player throwing.
public class BallControl : MonoBehaviour {

	[SerializeField] private SubCameraController _subCamera;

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
		_subCamera.reset();
	}

	// The throw that the ball's touch input makes: refused, with the control-disabled image blinking,
	// while the ball can't be thrown; else the sub camera follows the ball.
	public bool throwBall() {
		if(!Game.Instance.isBallReady) {
			Game.Instance.ingameUI.controlDisableAlert();
			return false;
		}
		_subCamera.setLookAt(true);
		return true;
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
