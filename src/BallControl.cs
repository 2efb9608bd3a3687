using UnityEngine;

// 공: 투구마다 제자리로, 트리거 크기는 지금 던지는 플레이어의 공에 맞춘다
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

	// 핀 뒤 구덩이에 떨어지면 투구가 끝난다
	void OnTriggerEnter(Collider other) {
		if(other.name.Equals("Pit")) {
			Game.Instance.endBall();
		}
	}
}
