/*
 * Drives a lane obstacle each physics step according to _action: sliding between its start and a
 * target point, tilting up and down, spinning, or closing and reopening shutter parts. The timed
 * modes share one cycle: _time runs for _extraValue seconds of motion, then _isStop holds the
 * obstacle for _stopTime seconds, and _pingPong flips direction for the next leg. Its trigger also
 * pushes any collider named Ball along the obstacle's forward axis. Setters let callers replace
 * timing, target and origin after OnEnable has captured them.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	
	public enum ObstacleType { 
		JUMP_2,
		JUMP_4,
		LADDER_1,
		LADDER_2,
		PILLAR_1,
		PILLAR_2,
		PILLAR_3,
		PILLAR_4,
		PILLAR_V,
		SPIN_1,
		SPIN_2,
		SPIN_3,
		SPEED_1,
		SPEED_2,
		SHUTTER_1,
		SHUTTER_2,
		SHUTTER_3
	};

	public enum ObstacleActionType { 
		NONE,
		MOVE,
		WAKEUP_DOWN,
		ROTATE,
		SHUTTER,
		SHUTTER2,
	};

	public ObstacleType _type;
	public ObstacleActionType _action;

	[SerializeField] private Transform _body;
	[SerializeField] private Transform _target;
	[SerializeField] private Transform[] _shutter;
	/// <summary>
	/// Motion duration in seconds for MOVE, WAKEUP_DOWN and the shutter modes; ROTATE reads it as
	/// seconds per full turn, and OnTriggerStay uses it as the push speed.
	/// </summary>
	[SerializeField] private float _extraValue = 1f;
	[SerializeField] private float _stopTime = 1f;
	private Vector3 _axis = Vector3.zero;
	private bool _isStop = false;
	private float _time = 0f;
	private Vector3 _originPosition = Vector3.zero;
	private Vector3 _targetPosition = Vector3.zero;
	private int _shutterCount = 0;
	private int _maxShutterCount = 0;
	private bool _pingPong = false;

	void Start () {
	}

	void OnEnable () {
		// Captured on enable, so the slide runs between where the obstacle sits now and where the
		// target is at this moment.
		_originPosition = transform.position;
		if (_target != null) {
			_targetPosition = _target.position;
		}
		_maxShutterCount = _shutter.Length;
	}

	void FixedUpdate () {
		switch (_action) {
			case ObstacleActionType.MOVE :
				_time += Time.deltaTime;
				// Hold phase: _time keeps counting through the hold and is zeroed once it reaches
				// _stopTime, so the next leg starts from zero.
				if (_isStop) {
					if (_time < _stopTime) {
						break;
					}
					_time = 0f;
					_isStop = false;
				}

				if (_pingPong) {
					transform.position = Vector3.Lerp(_targetPosition, _originPosition, _time/_extraValue);
				} else {
					transform.position = Vector3.Lerp(_originPosition, _targetPosition, _time/_extraValue);
				}

				// Lerp clamps its factor, so a frame past _extraValue lands exactly on the end
				// point before the direction flips and a hold begins.
				if (_time >= _extraValue) {
					_pingPong = !_pingPong;
					_isStop = true;
					_time = 0f;
				}

				// Rewrites the visible target's position each step so it stays at the stored point
				// while the obstacle moves.
				if (_target.gameObject.activeSelf) {
					_target.position = _targetPosition;
				}
				break;
			case ObstacleActionType.WAKEUP_DOWN:
				_time += Time.deltaTime;
				if (_isStop) {
					if (_time < _stopTime) {
						break;
					}
					_time = 0f;
					_isStop = false;
				}

				if (_pingPong) {
					// With _extraValue 2, going down x is -45 at 1 s and -90 at 2 s; coming back
					// it is -45 at 1 s and 0 at 2 s, where the hold begins.
					_axis.x = (1f - _time/_extraValue)*-90f;
					if (_axis.x >= 0f) {
						_axis.x = 0f;
						_pingPong = !_pingPong;
						_isStop = true;
						_time = 0f;
					}
				} else {
					_axis.x = (_time/_extraValue)*-90f;
					if (_axis.x <= -90f) {
						_axis.x = -90f;
						_pingPong = !_pingPong;
						_isStop = true;
						_time = 0f;
					}
				}
				transform.rotation = Quaternion.Euler(_axis);
				break;
			case ObstacleActionType.ROTATE :
				// Degrees for this step: with _extraValue 4 the obstacle turns 90 degrees per
				// second around its local y axis.
				_axis.y = (360f/_extraValue)*Time.deltaTime;
				transform.Rotate(_axis);
				break;
			case ObstacleActionType.SHUTTER :
				_time += Time.deltaTime;
				if (_isStop) {
					if (_time < _stopTime) {
						break;
					}
					_time = 0f;
					_isStop = false;
				}

				// Clamped so an overshooting frame still gives a scale between 0 and 1.
				float shuttertime = _time/_extraValue;
				if (shuttertime >= 1f) {
					shuttertime = 1f;
				}

				if (_pingPong) {
					// In this mode only the shutter at _shutterCount moves: it shrinks to zero
					// height, holds, then grows back to full height.
					_shutter[_shutterCount].localScale = new Vector3(1f, shuttertime, 1f);
				} else {
					_shutter[_shutterCount].localScale = new Vector3(1f, 1f - shuttertime, 1f);
				}

				if (_time >= _extraValue) {
					_pingPong = !_pingPong;
					_isStop = true;
					_time = 0f;
				}
				break;
			case ObstacleActionType.SHUTTER2:
				_time += Time.deltaTime;
				if (_isStop) {
					if (_time < _stopTime) {
						break;
					}
					_time = 0f;
					_isStop = false;
				}

				float shutter2time = _time/_extraValue;
				if (shutter2time >= 1f) {
					shutter2time = 1f;
				}
				// Each cycle shrinks the current shutter while growing the previous one, wrapping
				// to the last when the index is 0; with three shutters the index runs 0, 1, 2, 0.
				_shutter[_shutterCount].localScale = new Vector3(1f, 1f - shutter2time, 1f);
				if (_shutterCount > 0) {
					_shutter[_shutterCount - 1].localScale = new Vector3(1f, shutter2time, 1f);
				} else {
					_shutter[_maxShutterCount - 1].localScale = new Vector3(1f, shutter2time, 1f);
				}

				if (_time >= _extraValue) {
					_time = 0f;
					_isStop = true;
					_shutterCount++;
					if (_shutterCount >= _maxShutterCount) {
						_shutterCount = 0;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Works on _body, separate from the transform that the action modes move and rotate.
	/// </summary>
	public Vector3 obstacleRotation {
		get {
			return _body.localEulerAngles;
		}
		set {
			_body.localEulerAngles = value;
		}
	}

	public Vector3 obstacleScale {
		get {
			return _body.localScale;
		}
		set {
			_body.localScale = value;
		}
	}

	public Vector3 getTargetPosition() {
		if (_target == null) {
			// Without an assigned target this reports the zero vector.
			return Vector3.zero;
		} else {
			return _target.position;
		}
	}

	public void setTargetPosition(Vector3 position) {
		if (_target != null) {
			// Both copies are set because MOVE reads only _targetPosition while the marker shows
			// _target.
			_target.position = position;
			_targetPosition = position;
		}
	}

	public float getStopTime() {
		return _stopTime;
	}

	public void setStopTime(float stopTime) {
		_stopTime = stopTime;
	}

	public float getExtraValue() {
		return _extraValue;
	}

	public void setExtraValue(float actionTime) {
		_extraValue = actionTime;
	}

	/// <summary>
	/// Replaces the start point captured in OnEnable; the next enable captures it again.
	/// </summary>
	public void setOriginPosition(Vector3 origin) {
		_originPosition = origin;
	}

	void OnCollisionEnter(Collision other) {
	}

	void OnTriggerStay(Collider other) {
		// Matches by object name, not layer; VelocityChange ignores the ball's mass and adds
		// _extraValue of forward velocity on every physics step the ball stays inside.
		if (other.name.Equals ("Ball")) {
			other.GetComponent<Rigidbody>().AddForceAtPosition(transform.forward * _extraValue, transform.position, ForceMode.VelocityChange);
		}
	}
}
