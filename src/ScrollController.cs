/*
 * Drives a vertical list that is dragged, keeps sliding after release and springs back at its
 * ends, while reusing a fixed set of ButtonIndexManager row groups. The content never actually
 * moves farther than about one row. Whenever it passes a row height, Update takes that height off
 * the position and shifts _index instead, then gives each group its new number. setScroll must run
 * first: it sets _maxIndex, _maxStage and the starting offset. Pointer handlers and raw mouse
 * polling share _isDrag and _deltaValue, and Update reads both each frame to apply inertia, the
 * limits and the spring.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler {

	// 스크롤 정방향 역방향
	[SerializeField] private bool _isReverse;
	// 스피드링 사용여부
	[SerializeField] private bool _isSpring = true;
	// 스프링거리값
	[SerializeField] private float _springValue = 50;
	// 뷰포트 rectTransform
	[SerializeField] private RectTransform _viewPort;
	// 스크롤 rectTransform
	private RectTransform _rectTransform;
	/// <summary>
	/// Looks up the RectTransform on first use and caches it, so Update and setScroll can use it
	/// without depending on Awake order.
	/// </summary>
	private RectTransform rectTransform {
		get {
			if(_rectTransform == null) {
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	// 옮겨진 거리값
	private float _deltaValue;
	/// <summary>
	/// True while the pointer is held. Update only applies the sliding motion while it is false, so
	/// a spring push set during a drag waits until release.
	/// </summary>
	private bool _isDrag;
	// 조각난 버튼 높이 값
	private float _height;
	
	// index
	[SerializeField] private int _index;
	// index 아직 적용안된 상태
	private int _applyIndex;
	
	// max index
	private int _maxIndex;
	// 스테이지 제일 큰값
	private int _maxStage;
	
	// 스프링 되돌림
	private bool _isSpringBackZero;
	/// <summary>
	/// The two spring flags are set when the content overshoots the lower or upper limit with
	/// springing on. Each is cleared once the motion carries the content back past that limit,
	/// where it is snapped exactly onto the limit.
	/// </summary>
	private bool _isSpringBackMax;
	
	// 버튼 그룹
	[SerializeField] private ButtonIndexManager[] _indexManager;

	/// <summary>
	/// The row step comes from the first group's rect height, so the index math treats every group
	/// as that tall. _indexManager must hold at least one element.
	/// </summary>
	public void Awake() {
		// 이미지 높이
		_height = _indexManager[0].GetComponent<RectTransform>().rect.height;
	}
	
	/// <summary>
	/// Drops any leftover velocity so the list doesn't keep sliding when it is enabled again.
	/// </summary>
	private void OnDisable() {
		_deltaValue = 0;
	}
	
	public void OnPointerClick(PointerEventData eventData) {
	}

	// 드래그 시작
	public void OnPointerDown(PointerEventData eventData) {
		_isDrag = true;
		// Stops a previous fling as soon as a new press starts.
		_deltaValue = 0;
	}
	
	// 드래그 끝
	public void OnPointerUp(PointerEventData eventData) {
		_isDrag = false;
	}
	
	// 드래그하는거를
	public void OnDrag(PointerEventData eventData) {
		// 바뀐 차이값을 저장(계산된 값으로 드레그 끝난 후를 위해 누적값을 다시 초기화)
		rectTransform.anchoredPosition += new Vector2(0, eventData.delta.y);
		// Keeps only the last frame's drag delta rather than a total; after release it becomes the
		// starting velocity of the slide.
		_deltaValue = eventData.delta.y;
	}
	
	void Update() {
		// Input polling is global, so a mouse press anywhere on screen also stops the slide, not
		// only presses on this object.
		if(Input.GetMouseButtonDown(0)) {
			_isDrag = true;
			_deltaValue = 0;
		} else if(Input.GetMouseButtonUp(0)) {
			_isDrag = false;
		}
		
		if(!_isDrag) {
			// 마지막 이동값을 대입해서 흔드는 듯이 이동
			rectTransform.anchoredPosition += new Vector2(0, _deltaValue);
			// The velocity decays by 2% per frame, not per second: 10 becomes 9.8, then 9.604.
			_deltaValue *= 0.98f;
		}
		
		
		// 상하한 리미트값을 벗어났을때 원래 위치로 되돌림
		if(_isSpringBackZero) {
			// In reverse mode the list scrolls toward negative y, so y = 0 is the resting end and
			// a spring back from above zero ends once y drops to 0 or below.
			if(_isReverse) {
				if(rectTransform.anchoredPosition.y <= 0) {
					_isSpringBackZero = false;
					_deltaValue = 0;
					rectTransform.anchoredPosition = Vector2.zero;
				}
			} else {
				if(rectTransform.anchoredPosition.y >= 0) {
					_isSpringBackZero = false;
					_deltaValue = 0;
					rectTransform.anchoredPosition = Vector2.zero;
				}
			}
		}
		if(_isSpringBackMax) {
			if(_isReverse) {
				// The far limit is viewport minus content height in reverse mode and content minus
				// viewport in forward mode. With a viewport of 800 and content of 1200, these are
				// -400 and 400.
				if(rectTransform.anchoredPosition.y >= ((_viewPort.rect.height - rectTransform.rect.height))) {
					_isSpringBackMax = false;
					_deltaValue = 0;
					rectTransform.anchoredPosition = new Vector2(0, (_viewPort.rect.height - rectTransform.rect.height));
				}
			} else {
				if(rectTransform.anchoredPosition.y <= ((rectTransform.rect.height - _viewPort.rect.height))) {
					_isSpringBackMax = false;
					_deltaValue = 0;
					rectTransform.anchoredPosition = new Vector2(0, (rectTransform.rect.height - _viewPort.rect.height));
				}
			}
		}
		
		// 높이값만큼 넘어가면 인덱스를 조정해줌
		float nextAnchoredY = rectTransform.anchoredPosition.y;
		if(_isReverse) {
			// Reverse mode: positive y moves toward earlier rows, and negative y past one row
			// height moves toward later rows.
			while(_index > 0 && nextAnchoredY > 0) {
				nextAnchoredY -= _height;
				_index--;
			}
			while(_index < _maxIndex && nextAnchoredY < -_height) {
				nextAnchoredY += _height;
				_index++;
			}
		} else {
			// Forward mode: negative y gives back a row height for each earlier row, and y above
			// one row height moves on to later rows. At index 0 or _maxIndex the loops stop and
			// the rest stays in y.
			while(_index > 0 && nextAnchoredY < 0) {
				nextAnchoredY += _height;
				_index--;
			}
			while(_index < _maxIndex && nextAnchoredY > _height) {
				nextAnchoredY -= _height;
				_index++;
			}
		}
		// The loops already keep _index in range, but an inspector value or setScroll may not, so
		// it is clamped here as well.
		if(_index <= 0) {
			_index = 0;
		}
		if(_index >= _maxIndex) {
			_index = _maxIndex;
		}
		// 이동 제한 거리값 검사(최대값 보다 더 이동했을시 되돌림)
		if(_isReverse) {
			// This can only happen at index 0. With springing, a constant push of _springValue is
			// set again on every overshooting frame. Starting at -120 with 50, forward mode goes
			// -70, -20, +30, and then the flag check snaps it to 0.
			if(nextAnchoredY > 0) {
				if(_isSpring) {
					_isSpringBackZero = true;
					_deltaValue = -_springValue;
				} else {
					nextAnchoredY = 0;
				}
			}
		} else {
			if(nextAnchoredY < 0) {
				if(_isSpring) {
					_isSpringBackZero = true;
					_deltaValue = _springValue;
				} else {
					nextAnchoredY = 0;
				}
			}
		}
		// 스크롤 뷰포트보다 내가 더 크면 제한 둠
		if(_viewPort.rect.height < rectTransform.rect.height) {
			if(_isReverse) {
				if(nextAnchoredY < (_viewPort.rect.height - rectTransform.rect.height)) {
					if(_isSpring) {
						_isSpringBackMax = true;
						_deltaValue = _springValue;
					} else {
						nextAnchoredY = _viewPort.rect.height - rectTransform.rect.height;
					}
				}
			} else {
				// Beyond the far limit at _maxIndex, the spring pushes back by _springValue per
				// frame until the flag check snaps the content onto the limit.
				if(nextAnchoredY > (rectTransform.rect.height - _viewPort.rect.height)) {
					if(_isSpring) {
						_isSpringBackMax = true;
						_deltaValue = -_springValue;
					} else {
						nextAnchoredY = rectTransform.rect.height - _viewPort.rect.height;
					}
				}
			}
		} else {
			if(_isReverse) {
				if(nextAnchoredY < 0) {
					nextAnchoredY = 0;
				}
			} else {
				if(nextAnchoredY > 0) {
					nextAnchoredY = 0;
				}
			}
		}
		// Writes back the position left after the row steps and the clamping.
		rectTransform.anchoredPosition = new Vector2(0, nextAnchoredY);
		
		// index 변경 됬으면 새로 갱신
		if(_index != _applyIndex) {
			for(int i=0; i<_indexManager.Length; i++) {
				_indexManager[i].setIndex(_index + i, _maxStage);
			}
			_applyIndex = _index;
		}
	}
	
	public void setScroll(int maxStage, int rowCount) {
		// Rounds the row count up: 25 stages at 4 per row gives 6.25 + 0.999 = 7.249, cast to 7.
		// With 5 groups, _maxIndex = 2.
		int roundCount = (int)((float)maxStage / rowCount + 0.999f);
		_maxIndex = roundCount - _indexManager.Length;
		_maxStage = maxStage;
		// 오픈된 레벨을 보여준다.
		_index = PlayerInfo.Instance.clearLevel / _indexManager[0].getButtonCount() - 1;
		if(_index < 0) {
			_index = 0;
		}
		// The groups can't shift past _maxIndex, so the extra rows become a pixel offset instead.
		// Index 5 with max 2 and height 100 gives 300, which is then clamped to the scroll limit,
		// and _index becomes _maxIndex.
		if(_index > _maxIndex) {
			float nextAnchoredY = _index - _maxIndex;
			if(_isReverse) {
				nextAnchoredY = -(nextAnchoredY * _indexManager[0].GetComponent<RectTransform>().rect.height);
				if(nextAnchoredY < (_viewPort.rect.height - rectTransform.rect.height)) {
					nextAnchoredY = _viewPort.rect.height - rectTransform.rect.height;
				}
			} else {
				nextAnchoredY = nextAnchoredY * _indexManager[0].GetComponent<RectTransform>().rect.height;
				if(nextAnchoredY > (rectTransform.rect.height - _viewPort.rect.height)) {
					nextAnchoredY = rectTransform.rect.height - _viewPort.rect.height;
				}
			}
			rectTransform.anchoredPosition = new Vector2(0, nextAnchoredY);
			_index = _maxIndex;
		} else {
			rectTransform.anchoredPosition = Vector2.zero;
		}
		// Called after both _index and the position are final, so the groups show the right stages
		// and Update sees no pending change.
		init();
	}
	
	/// <summary>
	/// Gives each group its stage index and marks it as applied, so Update's change check stays
	/// quiet.
	/// </summary>
	private void init() {
		for(int i=0; i<_indexManager.Length; i++) {
			_indexManager[i].setIndex(_index + i, _maxStage);
		}
		_applyIndex = _index;
	}
}
