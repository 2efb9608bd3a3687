/*
 * Runs one game for one or two players. Start builds the player list and the score lists from the
 * mode, restores a saved game and starts the camera. Each ball goes through readyBall, then
 * endBall (from the pit, the timer or the computer), then setNextRound after the pin notice.
 * endBall reads the standing pins from every PinControl as a bitmask, adds the pins cleared by
 * this ball to the current player's Score and recalculates the totals. Once every frame is used,
 * endGame pays by mode, deletes the save and leaves the scene; stage and offline games can be
 * saved as name=value text and resumed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using bowling;

// One game: camera, throws, scores, turns and frames, and the reward at the end.
public class Game : MonoBehaviour {

	// 1: this device's player (OFFLINE's player 2 is on this device too), 3: the MULTI opponent.
	public enum Player {
		SINGLE = 1,
		MULTI = 3
	}

	// What a ball left.
	public enum SPLIT_TYPE {
		NONE,
		STRIKE,
		SPARE,
		GUTTER
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points here, so an older Game
	/// being destroyed can't wipe a newer one.
	/// </summary>
	public static Game Instance;

	public BallControl _ball;
	public UIIngame ingameUI;

	[SerializeField] private CameraMove _cameraMove;
	[SerializeField] private PinControl[] _pinControls;
	[SerializeField] private PerfectGageManager _perfectGage;
	[SerializeField] private BonusPinStateNoticeManager _bonusPinState;
	[SerializeField] private MultiTimer _multiTimer;

	/// <summary>
	/// Holds one of the values in _players and keys both _scores and the frames property.
	/// </summary>
	public int currentPlayer = (int)Player.SINGLE;
	public bool isTutorial;
	/// <summary>
	/// The frame with index defaultMaxFrame - 1 is built as the final frame.
	/// </summary>
	public int defaultMaxFrame = 10;

	/// <summary>
	/// The turn order, filled in Start from the mode: MULTI gives {1, 3}, OFFLINE gives {1, 2}, and
	/// any other mode gives {1}.
	/// </summary>
	private int[] _players;
	private Dictionary<int, List<Score>> _scores = new Dictionary<int, List<Score>>();
	/// <summary>
	/// A 0-based frame index shared by all players; it advances only when the last player in
	/// _players finishes a frame.
	/// </summary>
	private int _frame;
	// Pins standing now.
	private int _standing;
	/// <summary>
	/// Pins cleared over all one-ball rounds; a bonus stage pays this times bonusRewardChip at the
	/// end.
	/// </summary>
	private int _bonusTotalPin;
	/// <summary>
	/// True from readyBall until endBall, which uses it so that it runs only once per ball.
	/// </summary>
	private bool _isBallReady;
	// Pins marked by the BONUS_PIN item, still standing.
	private int _bonusPinBitmask;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		if(Instance == this) {
			Instance = null;
		}
	}

	void Start() {
		GameManager.GameModeType mode = GameManager.Instance.gameMode;
		if(mode == GameManager.GameModeType.MULTI) {
			_players = new int[] { (int)Player.SINGLE, (int)Player.MULTI };
		} else if(mode == GameManager.GameModeType.OFFLINE) {
			_players = new int[] { (int)Player.SINGLE, 2 };
		} else {
			_players = new int[] { (int)Player.SINGLE };
		}
		foreach(int player in _players) {
			_scores[player] = new List<Score>();
		}
		_multiTimer.gameObject.SetActive(mode == GameManager.GameModeType.MULTI);
		isTutorial = mode == GameManager.GameModeType.STAGE && !GameManager.Instance.isBonusStage && PlayerInfo.Instance.clearLevel == 0;

		// Starts from a full rack; loadTemp may lower this from the saved pin bits.
		_standing = rackSize;
		addFrame();
		ingameUI.reset();
		ingameUI.resetForNextRound();
		// Runs after the score lists and the UI are reset, because it refills both; it may also
		// move on a turn or end the game.
		loadTemp();
		ingameUI.setVisibleFrame(_frame);
		_perfectGage.init();

		if(mode == GameManager.GameModeType.MULTI) {
			UIManager.Instance.showPopup("MultiStartPopup", 0);
		} else {
			if(mode == GameManager.GameModeType.STAGE || mode == GameManager.GameModeType.PIN_100) {
				ingameUI.setStageAlert(true);
			}
			startCamMove();
		}
	}

	// Bonus stages and 100-pin play: one ball a round, with all pins set again.
	private bool isOneBallRound {
		get { return GameManager.Instance.isBonusStage || GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100; }
	}

	// Ten pins in each pin group.
	private int rackSize {
		// For example, two pin groups give 20 pins.
		get { return _pinControls.Length * 10; }
	}

	/// <summary>
	/// Refers to a different list whenever currentPlayer changes.
	/// </summary>
	private List<Score> frames {
		get { return _scores[currentPlayer]; }
	}

	public void startCamMove() {
		_cameraMove.camStart();
	}

	public void skipCamMove() {
		_cameraMove.skip();
	}

	// The frame notice; the ball can be thrown.
	public void setFrameNotice() {
		ingameUI.setFrameNotice(_frame);
		readyBall();
		if(isTutorial) {
			showTutorial();
		}
	}

	public void showTutorial() {
		ingameUI.showTutorial();
	}

	// Before the first ball of a frame, on this device's turn.
	public bool isItemUseable() {
		// No ball has been thrown yet in this frame.
		return currentPlayer != (int)Player.MULTI && frames[_frame].pins.Count == 0;
	}

	/// <summary>
	/// Counts every ball that Score marks "X" in all of the player's frames; a player with no
	/// scores gives 0.
	/// </summary>
	public int getStrikeCount(int player) {
		int count = 0;
		if(_scores.ContainsKey(player)) {
			foreach(Score score in _scores[player]) {
				for(int ball = 0; ball < score.pins.Count; ball++) {
					if(score.getMark(ball) == "X") {
						count++;
					}
				}
			}
		}
		return count;
	}

	public bool isBallReady {
		get { return _isBallReady; }
	}

	public int getBonusTotalPin() {
		return _bonusTotalPin;
	}

	// Time over: the ball ends with the pins as they stand.
	public void skipRound() {
		endBall();
	}

	/// <summary>
	/// Returns the ball to its start and allows a throw; in MULTI it also starts the turn timer
	/// and, on a computer opponent's turn, its throw.
	/// </summary>
	private void readyBall() {
		_ball.reset();
		_isBallReady = true;
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI) {
			_multiTimer.startCheck();
			if(currentPlayer == (int)Player.MULTI && GameManager.Instance.isComputer) {
				StartCoroutine(computerThrow());
			}
		}
	}

	// The computer plays its ball on this device, after a short wait and through the player's throw:
	// the ball meets a random choice of the standing pins, then the pit.
	private IEnumerator computerThrow() {
		yield return new WaitForSeconds(2f);
		// A refused throw (the ball is no longer ready) ends the coroutine with no score.
		if(!_ball.throwBall()) {
			yield break;
		}
		foreach(PinControl pins in _pinControls) {
			foreach(Pin pin in pins.GetComponentsInChildren<Pin>()) {
				// Each pin has a one-in-two chance of being passed to the ball's OnTriggerEnter
				// handlers, as a touch would be.
				if(Random.Range(0, 2) == 1) {
					_ball.gameObject.SendMessage("OnTriggerEnter", pin.GetComponent<Collider>());
				}
			}
		}
		// Scores directly, as a drop into the pit would.
		endBall();
	}

	// An item from the item box, spent on this frame.
	public void useItem(Def.ITEM_TYPE type) {
		PlayerInfo info = PlayerInfo.Instance;
		switch(type) {
			case Def.ITEM_TYPE.SIZE_UP:
				info.Item_SizeUp--;
				foreach(PinControl pins in _pinControls) {
					// The pins stay scaled until resetPins sets them back to 1 at the next new
					// frame.
					pins.setScale(1.5f);
				}
				break;
			case Def.ITEM_TYPE.NO_GUTTER:
				info.Item_NoGutter--;
				break;
			case Def.ITEM_TYPE.BONUS_PIN:
				info.Item_BonusPin--;
				// Three of the standing pins.
				for(int marked = 0; marked < 3;) {
					int pin = 1 << Random.Range(0, rackSize);
					if((_bonusPinBitmask & pin) == 0) {
						_bonusPinBitmask |= pin;
						marked++;
					}
				}
				foreach(PinControl pins in _pinControls) {
					pins.setBonusPin(_bonusPinBitmask);
				}
				ingameUI.setPinVisualizerBonusPin(_bonusPinBitmask);
				break;
			case Def.ITEM_TYPE.TWIN_BALL:
				info.Item_TwinBall--;
				break;
			case Def.ITEM_TYPE.GHOST_BALL:
				info.Item_GhostBall--;
				// Stays on the ghost layer for the rest of the frame; setNextRound restores "Ball"
				// only when the frame is over.
				_ball.gameObject.layer = LayerMask.NameToLayer("GhostBall");
				break;
		}
		ingameUI.disableItemButton(type);
		ingameUI.showBoxSelect();
	}

	// The ball has dropped into the pit: count the pins, score them, show the notice.
	public void endBall() {
		// The pit, the timer and computerThrow can all reach this; only the first call for a ball
		// counts.
		if(!_isBallReady) {
			return;
		}
		_isBallReady = false;
		if(GameManager.Instance.gameMode == GameManager.GameModeType.MULTI) {
			_multiTimer.stopCheck();
		}
		if(ingameUI._tutorialPopup.gameObject.activeSelf) {
			ingameUI.setTutorialStep(TutorialPopup.TUTORIAL_STEP.NONE);
		}
		_ball.stopBall();

		int clearCount = 0;
		// Set bits are pins still standing, merged across all groups; count adds up the pins down
		// since the last reset.
		int pinBitmask = 0;
		foreach(PinControl pins in _pinControls) {
			int count;
			pinBitmask |= pins.organizationPin(out count);
			clearCount += count;
		}
		// Each bonus pin cleared pays its chips.
		int bonusCleared = 0;
		// Each step clears the lowest set bit, so the loop counts bonus pins knocked down; for
		// example, 0b1010 takes 2 steps.
		for(int bonusPins = _bonusPinBitmask & ~pinBitmask; bonusPins != 0; bonusPins &= bonusPins - 1) {
			bonusCleared++;
		}
		if(bonusCleared > 0) {
			PlayerInfo.Instance.Gold += bonusCleared * GameManager.Instance.bonusRewardChip;
		}
		// Keeps only the bonus pins still standing, so no pin pays twice.
		_bonusPinBitmask &= pinBitmask;
		int standing = rackSize - clearCount;
		// For example, with 10 pins, a first ball leaving 3 gives cleared 10 - 3 = 7, and a second
		// leaving 1 gives 3 - 1 = 2.
		int cleared = _standing - standing;
		_standing = standing;
		if(isOneBallRound) {
			_bonusTotalPin += cleared;
		}

		Score score = frames[_frame];
		score.pins.Add(cleared);
		// Every frame is recalculated, because strikes and spares take later balls into account.
		Score.calculate(frames);

		ingameUI.setPinVisualizer(pinBitmask);
		ingameUI.setScore(currentPlayer, frames);
		// The gauge always follows this device's player (1), whoever threw.
		_perfectGage.setPerfectGage(getStrikeCount((int)Player.SINGLE));

		if(GameManager.Instance.isBonusStage) {
			_bonusPinState.setBonusPinstate(_frame, defaultMaxFrame);
		} else {
			// The previous frame is passed so the notice can show its total while this one waits
			// for bonus balls.
			ingameUI.setPinStateNotice(getSplitType(score), _frame > 0 ? frames[_frame - 1] : null, score, pinBitmask, getStrikeCount(currentPlayer));
		}
	}

	/// <summary>
	/// Reads the mark of the frame's last ball; any other mark gives NONE, and the notice then
	/// shows the pin count.
	/// </summary>
	private static SPLIT_TYPE getSplitType(Score score) {
		switch(score.getMark(score.pins.Count - 1)) {
			case "X":
				return SPLIT_TYPE.STRIKE;
			case "/":
				return SPLIT_TYPE.SPARE;
			case "-":
				return SPLIT_TYPE.GUTTER;
		}
		return SPLIT_TYPE.NONE;
	}

	// After the notice: the frame's next ball, else the next turn or frame.
	public void setNextRound() {
		if(!frames[_frame].isOver()) {
			// With all pins down and balls left (as after a strike in the final frame), the rack
			// is set again; otherwise the standing pins stay.
			if(_standing == 0) {
				resetPins();
				ingameUI.resetPinVisualizer();
			}
			ingameUI.showBoxSelect();
			readyBall();
			return;
		}
		if(!nextTurn()) {
			endGame();
			return;
		}
		resetPins();
		// The ghost ball ends with the frame.
		_ball.gameObject.layer = LayerMask.NameToLayer("Ball");
		ingameUI.resetForNextRound();
		ingameUI.resetPinVisualizer();
		ingameUI.setVisibleFrame(_frame);
		// Two-player games show whose turn it is; single games go straight to the frame notice.
		if(_players.Length > 1) {
			ingameUI.setTurnNotice(currentPlayer);
		} else {
			setFrameNotice();
		}
	}

	// The next player, after the last one the next frame; false when no frame is left.
	private bool nextTurn() {
		// Past the last player, the turn wraps to the first and the frame advances; for example,
		// OFFLINE player 2 in frame 3 is followed by player 1 in frame 4.
		int index = System.Array.IndexOf(_players, currentPlayer) + 1;
		if(index >= _players.Length) {
			index = 0;
			_frame++;
		}
		currentPlayer = _players[index];
		// currentPlayer has already changed when this returns false.
		if(_frame >= defaultMaxFrame) {
			return false;
		}
		addFrame();
		return true;
	}

	private void addFrame() {
		// Adds Scores until the list has an entry at _frame.
		while(frames.Count <= _frame) {
			frames.Add(new Score(rackSize, _frame == defaultMaxFrame - 1, isOneBallRound));
		}
	}

	private void resetPins() {
		foreach(PinControl pins in _pinControls) {
			pins.resetPin();
			pins.setScale(1f);
			pins.setBonusPin(0);
		}
		_standing = rackSize;
		_bonusPinBitmask = 0;
	}

	private void endGame() {
		GameManager game = GameManager.Instance;
		PlayerInfo info = PlayerInfo.Instance;
		// Deleting the save first means a finished game can't be continued.
		deleteTemp(game.gameMode);
		int myScore = getTotal((int)Player.SINGLE);

		if(game.gameMode == GameManager.GameModeType.STAGE && game.isBonusStage) {
			info.clearBonusLevel = System.Math.Max(info.clearBonusLevel, info.level);
			info.Gold += _bonusTotalPin * game.bonusRewardChip;
		} else if(game.gameMode == GameManager.GameModeType.STAGE) {
			info.clearLevel = System.Math.Max(info.clearLevel, info.level);
			// One grade for each 100 points, 1 to 4.
			int grade = System.Math.Min(4, myScore / 100 + 1);
			if(grade > info.getClearGrade(info.level)) {
				info.setClearGrade(info.level, grade);
			}
		} else if(game.gameMode == GameManager.GameModeType.MULTI) {
			int enemyScore = getTotal((int)Player.MULTI);
			if(myScore > enemyScore) {
				// A win pays twice the bet, a tie changes nothing, and a loss is counted.
				info.Gold += game.bettingPrice * 2;
			} else if(myScore < enemyScore) {
				info.lose++;
			}
		}
		UIManager.Instance.changeScene(game.gameMode == GameManager.GameModeType.STAGE ? "StageScene" : "MainScene");
	}

	private int getTotal(int player) {
		List<Score> scores = _scores[player];
		// The last frame's total is the game's running total.
		return scores.Count > 0 ? scores[scores.Count - 1].total : 0;
	}

	#region saved game (leaving for the main menu, continuing)
	// Only stage and offline games are saved.
	public static string getTempPath(GameManager.GameModeType mode) {
		if(mode == GameManager.GameModeType.STAGE) {
			return string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
		}
		if(mode == GameManager.GameModeType.OFFLINE) {
			return string.Format("{0}{1}", Application.persistentDataPath, "/temp_offline.dat");
		}
		return null;
	}

	// The mode's saved game is gone (a mode without one has nothing to delete).
	public static void deleteTemp(GameManager.GameModeType mode) {
		string path = getTempPath(mode);
		if(path != null) {
			File.Delete(path);
		}
	}

	// One "name=value" a line.
	public static Dictionary<string, string> readTemp(GameManager.GameModeType mode) {
		Dictionary<string, string> values = new Dictionary<string, string>();
		// The file must exist. Lines with no "=" or a leading "=" are skipped, the value is
		// everything after the first "=", and a repeated name keeps its last value; for example,
		// "balls1=10,7,3" gives balls1 the value "10,7,3".
		foreach(string line in File.ReadAllLines(getTempPath(mode))) {
			int index = line.IndexOf('=');
			if(index > 0) {
				values[line.Substring(0, index)] = line.Substring(index + 1);
			}
		}
		return values;
	}

	public void saveTemp() {
		string path = getTempPath(GameManager.Instance.gameMode);
		if(path == null) {
			return;
		}
		// Four ints of 25 bits each, enough for 100 pins; pin n is bit n % 25 of int n / 25, as
		// loadTemp reads them.
		int[] pinBitmask = new int[4];
		foreach(PinControl pins in _pinControls) {
			pins.getPinBitmaskForTempsave(ref pinBitmask);
		}
		List<string> lines = new List<string>();
		lines.Add("stage=" + PlayerInfo.Instance.level);
		lines.Add("bonus=" + (GameManager.Instance.isBonusStage ? 1 : 0));
		lines.Add("frame=" + _frame);
		lines.Add("player=" + currentPlayer);
		foreach(int player in _players) {
			List<string> balls = new List<string>();
			foreach(Score score in _scores[player]) {
				foreach(int count in score.pins) {
					balls.Add(count.ToString());
				}
			}
			// Only the pins cleared per ball are stored; loadTemp rebuilds the frame boundaries
			// with isOver.
			lines.Add("balls" + player + "=" + string.Join(",", balls.ToArray()));
		}
		lines.Add("pins=" + string.Join(",", System.Array.ConvertAll(pinBitmask, mask => mask.ToString())));
		File.WriteAllLines(path, lines.ToArray());
	}

	// A saved game goes on where it stood.
	private void loadTemp() {
		string path = getTempPath(GameManager.Instance.gameMode);
		if(path == null || !File.Exists(path)) {
			return;
		}
		Dictionary<string, string> values = readTemp(GameManager.Instance.gameMode);
		foreach(int player in _players) {
			// frames follows currentPlayer, so it is set before each player's list is rebuilt.
			currentPlayer = player;
			_frame = 0;
			frames.Clear();
			addFrame();
			foreach(string ball in values["balls" + player].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
				// A new frame starts once the current one takes no more balls.
				if(frames[_frame].isOver()) {
					_frame++;
					addFrame();
				}
				frames[_frame].pins.Add(int.Parse(ball));
				if(isOneBallRound) {
					// Refills the bonus total that endBall would have summed.
					_bonusTotalPin += int.Parse(ball);
				}
			}
			Score.calculate(frames);
			ingameUI.setScore(player, frames);
		}
		currentPlayer = int.Parse(values["player"]);
		_frame = int.Parse(values["frame"]);
		addFrame();

		// A save taken after a frame's last ball moves on to the next turn, or ends the game, and
		// keeps the full rack.
		if(frames[_frame].isOver()) {
			if(!nextTurn()) {
				endGame();
			}
			return;
		}
		int[] pinBitmask = System.Array.ConvertAll(values["pins"].Split(','), int.Parse);
		_standing = 0;
		for(int pin = 0; pin < rackSize; pin++) {
			// For example, pin 30 is bit 5 of int 1.
			_standing += (pinBitmask[pin / 25] >> (pin % 25)) & 1;
		}
		// With nothing standing, the frame goes on with a full rack and the pin objects are left
		// as they are.
		if(_standing == 0) {
			_standing = rackSize;
			return;
		}
		foreach(PinControl pins in _pinControls) {
			pins.setPinBitmaskForTempsave(ref pinBitmask);
		}
		// The visualizer gets only the first int, which covers pins 0 to 24.
		ingameUI.setPinVisualizer(pinBitmask[0]);
	}
	#endregion
}
