/*
 * Drives a tutorial overlay through a set of steps. setStep shows one of three child visuals
 * (hand, arrow or tilting phone) and starts the looping coroutine that animates it, or hides the
 * whole popup for NONE. Every call to setStep first stops any running animation, so only one loop
 * runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialPopup : MonoBehaviour
{
	public enum TUTORIAL_STEP{
		NONE,
		TOUCH,
		BALL_POSITION,
		TILT,
	}
	
	TUTORIAL_STEP _tutorialStep;
	
	[SerializeField]private Image _imgHand;

	[SerializeField]private GameObject _arrow;

	[SerializeField]private GameObject _tilt;
	[SerializeField]private Image _imgPhone;
	
	private const float TOUCH_TIME = 0.3f;
	private const float TILT_TIME = 0.5f;

	[SerializeField]private Vector3[] _tiltRotate = new Vector3[2];

	/// <summary>
	/// The popup's GameObject must be active before a TOUCH or TILT step, because the coroutine is
	/// started on this component. BALL_POSITION only shows the arrow and starts no animation.
	/// </summary>
	public void setStep(TUTORIAL_STEP step){
		
		StopAllCoroutines();

		_tutorialStep = step;

		_imgHand.gameObject.SetActive(_tutorialStep == TUTORIAL_STEP.TOUCH);

		_arrow.SetActive(_tutorialStep == TUTORIAL_STEP.BALL_POSITION);

		_tilt.SetActive(_tutorialStep == TUTORIAL_STEP.TILT);
	
		switch(_tutorialStep){
		case TUTORIAL_STEP.NONE:
			gameObject.SetActive(false);
			break;
		case TUTORIAL_STEP.TOUCH:
			StartCoroutine(touchAnimation());
			break;
		case TUTORIAL_STEP.TILT:
			StartCoroutine(tiltAnimation());
			break;
		}
	}
	
	public IEnumerator touchAnimation()
	{

		float time = 0.0f;
		float percent = 0.0f;
		bool reverse = false;

		while (true) {
			
			time += Time.deltaTime;
			percent = time/TOUCH_TIME;
			
			if(percent > 1.0f){
				percent = 1.0f;
			}

			// The hand blinks: it is hidden for the first 0.3 s, then shown for 0.3 s, and so on,
			// because reverse flips each time time passes TOUCH_TIME.
			_imgHand.enabled = reverse;

			if(time > TOUCH_TIME){
				time = 0.0f;
				reverse = !reverse;
			}

			yield return null;
		}
	}

	IEnumerator tiltAnimation()
	{
		
		float time = 0.0f;
		float percent = 0.0f;
		bool reverse = false;

		Vector3 rotate = Vector3.zero;

		while (true) {
			
			time += Time.deltaTime;
			// For example, 0.25 s into a leg gives percent 0.5, halfway between the two angles.
			// The clamp holds the end angle if a frame overshoots.
			percent = time/TILT_TIME;
			
			if(percent > 1.0f){
				percent = 1.0f;
			}

			if(!reverse){
				rotate = Vector3.Lerp(_tiltRotate[0], _tiltRotate[1], percent);
			}else{
				rotate = Vector3.Lerp(_tiltRotate[1], _tiltRotate[0], percent);
			}

			_imgPhone.rectTransform.localEulerAngles = rotate;

			// Resetting time to zero and swapping the Lerp ends makes the phone rock back and
			// forth, one direction per TILT_TIME.
			if(time > TILT_TIME){
				time = 0.0f;
				reverse = !reverse;
			}
			
			yield return null;
		}
	}
}
