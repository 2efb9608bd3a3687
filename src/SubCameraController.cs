/*
 * Secondary camera. When tracking is on, it aims at a point that rises with the target's z
 * position and narrows its field of view as the target moves forward. reset turns tracking off and
 * restores the rotation and field of view saved in Awake.
 */
using UnityEngine;

public class SubCameraController : MonoBehaviour {
	[SerializeField] private Transform _target;
	
	/// <summary>
	/// Static, so it is shared by every SubCameraController: setLookAt on one instance turns
	/// tracking on or off for all of them.
	/// </summary>
	[SerializeField] private static bool _lookAt;
	
	public Camera _camera;
	
	private Vector3 _originRotate = Vector3.zero;
	private float _originFov = 60.0F;
	
	private void Awake() {
		_originRotate = transform.localEulerAngles;
		_originFov = GetComponent<Camera>().fieldOfView;
	}
	
	public void reset() {
		_lookAt = false;
		transform.localEulerAngles = _originRotate;
		GetComponent<Camera>().fieldOfView = _originFov;
	}
	
	public void setLookAt(bool isLookAt) {
		_lookAt = isLookAt;
	}
	
	void Update () {
		if(_lookAt == false) {
			return;
		}
		// The target's z divided by 60 is the blend factor. At z = 30 the aim height is 2.25, and
		// past z = 60 Mathf.Lerp clamps it to 4.
		transform.LookAt(new Vector3(0, Mathf.Lerp(0.5F, 4, _target.position.z / 60), _target.position.z));
		GetComponent<Camera>().fieldOfView = Mathf.Lerp(_originFov, 7.0F, UtilsBowl.EaseOut(_target.position.z / 60));
	}
}
