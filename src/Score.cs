using System.Collections.Generic;

namespace bowling {

	// One frame's balls and the running total up to it.
	public class Score {

		// Pins knocked down by each ball.
		public List<int> pins = new List<int>();
		// Running total; -1 while its bonus balls are to come.
		public int total = -1;

		// Pins in a full rack.
		private readonly int _rack;
		// The last frame: no bonus, extra balls after a strike or spare.
		private readonly bool _isLast;
		// One ball a frame (bonus stages, 100-pin play).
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

		// Whether the frame has all its balls.
		public bool isOver() {
			if(_isOneBall) {
				return pins.Count == 1;
			}
			if(!_isLast) {
				return isStrike || pins.Count == 2;
			}
			return pins.Count == 3 || (pins.Count == 2 && !isStrike && !isSpare);
		}

		// X for a fresh rack's first ball clearing it, / for a later ball clearing the rest, - for none, else the count.
		public string getMark(int ball) {
			int standing = _rack;
			bool isFreshRack = true;
			string mark = string.Empty;
			for(int i = 0; i <= ball; i++) {
				int count = pins[i];
				if(count == standing) {
					mark = isFreshRack ? "X" : "/";
				} else {
					mark = count == 0 ? "-" : count.ToString();
				}
				standing -= count;
				isFreshRack = standing == 0;
				if(isFreshRack) {
					standing = _rack;
				}
			}
			return mark;
		}

		// Running totals: a strike adds the next two balls, a spare the next one.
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
