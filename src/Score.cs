using System.Collections.Generic;

namespace bowling {

	// 한 프레임의 투구들과 그 프레임까지의 누계
	public class Score {

		// 투구마다 쓰러뜨린 핀 수
		public List<int> pins = new List<int>();
		// 누계: 보너스 투구가 아직이면 -1
		public int total = -1;

		// 한 번에 세우는 핀 수
		private readonly int _rack;
		// 마지막 프레임: 보너스 없이 스트라이크/스페어 뒤 추가 투구
		private readonly bool _isLast;
		// 한 프레임 한 번 투구(보너스 스테이지, 100핀)
		private readonly bool _isOneBall;

		public Score(int rack, bool isLast, bool isOneBall) {
			_rack = rack;
			_isLast = isLast;
			_isOneBall = isOneBall;
		}

		private bool isStrike {
			get { return pins.Count > 0 && pins[0] == _rack; }
		}

		private bool isSpare {
			get { return !isStrike && pins.Count > 1 && pins[0] + pins[1] == _rack; }
		}

		// 프레임의 투구가 다 끝났는지
		public bool isOver() {
			if(_isOneBall) {
				return pins.Count == 1;
			}
			if(!_isLast) {
				return isStrike || pins.Count == 2;
			}
			return pins.Count == 3 || (pins.Count == 2 && !isStrike && !isSpare);
		}

		// 다 쓰러뜨리면 X(새로 세운 핀) 또는 /, 하나도 못 쓰러뜨리면 -, 아니면 수
		public string getMark(int ball) {
			int standing = _rack;
			string mark = string.Empty;
			for(int i = 0; i <= ball; i++) {
				int count = pins[i];
				if(count == standing) {
					mark = standing == _rack ? "X" : "/";
				} else {
					mark = count == 0 ? "-" : count.ToString();
				}
				standing -= count;
				if(standing == 0) {
					standing = _rack;
				}
			}
			return mark;
		}

		// 프레임마다 누계: 스트라이크는 다음 두 투구, 스페어는 다음 한 투구를 더한다
		public static void calculate(List<Score> frames) {
			List<int> balls = new List<int>();
			foreach(Score frame in frames) {
				balls.AddRange(frame.pins);
			}
			int index = 0;
			int total = 0;
			foreach(Score frame in frames) {
				frame.total = -1;
				if(!frame.isOver()) {
					break;
				}
				int count = frame.pins.Count;
				if(!frame._isLast && !frame._isOneBall && (frame.isStrike || frame.isSpare)) {
					count = 3;
				}
				if(index + count > balls.Count) {
					break;
				}
				for(int i = 0; i < count; i++) {
					total += balls[index + i];
				}
				frame.total = total;
				index += frame.pins.Count;
			}
		}
	}
}
