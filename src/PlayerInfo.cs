/*
 * Keeps the player's money, items, ball, progress and settings in PlayerPrefs under fixed keys.
 * Each get reads PlayerPrefs and each set writes and saves at once, so the object caches nothing.
 * Setting Gold or equipBall also fires goldDelegate or ballDelegate with the new value. The single
 * instance is made on first use, and making it applies the saved sound setting to SoundManager.
 */
using UnityEngine;

// The player's data, all saved in PlayerPrefs.
public class PlayerInfo {

	private static PlayerInfo _instance;

	public static PlayerInfo Instance {
		get {
			if(_instance == null) {
				_instance = new PlayerInfo();
			}
			return _instance;
		}
	}

	public System.Action<long> goldDelegate;
	public System.Action<int> ballDelegate;

	private PlayerInfo() {
		SoundManager.SetMute(!IsSound);
	}

	/// <summary>
	/// A missing key gives defaultValue, which is 0 unless another value is passed.
	/// </summary>
	private static int getInt(string key, int defaultValue = 0) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	private static void setInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		// Saved on every set, so a value survives even if the app is killed.
		PlayerPrefs.Save();
	}

	public long Gold {
		// Kept as a string because PlayerPrefs has no long type; for example, "1500" reads as
		// 1500.
		get { return long.Parse(PlayerPrefs.GetString("Gold", "0")); }
		set {
			PlayerPrefs.SetString("Gold", value.ToString());
			PlayerPrefs.Save();
			if(goldDelegate != null) {
				goldDelegate(value);
			}
		}
	}

	public int Diamond {
		get { return getInt("Diamond"); }
		set { setInt("Diamond", value); }
	}

	public bool IsSound {
		// Sound is on until it is turned off.
		get { return getInt("IsSound", 1) == 1; }
		set {
			setInt("IsSound", value ? 1 : 0);
			SoundManager.SetMute(!value);
		}
	}

	public int Item_SizeUp {
		get { return getInt("Item_SizeUp"); }
		set { setInt("Item_SizeUp", value); }
	}

	public int Item_NoGutter {
		get { return getInt("Item_NoGutter"); }
		set { setInt("Item_NoGutter", value); }
	}

	public int Item_BonusPin {
		get { return getInt("Item_BonusPin"); }
		set { setInt("Item_BonusPin", value); }
	}

	public int Item_TwinBall {
		get { return getInt("Item_TwinBall"); }
		set { setInt("Item_TwinBall", value); }
	}

	public int Item_GhostBall {
		get { return getInt("Item_GhostBall"); }
		set { setInt("Item_GhostBall", value); }
	}

	public int equipBall {
		get { return getInt("EquipBall"); }
		set {
			setInt("EquipBall", value);
			if(ballDelegate != null) {
				// BallControl subscribes while it is enabled, to fit the ball to the new type.
				ballDelegate(value);
			}
		}
	}

	// Ball 0 is owned from the start.
	public bool isOwnedBall(int ballIndex) {
		return ballIndex == 0 || getInt("OwnedBall" + ballIndex) == 1;
	}

	public void setOwnedBall(int ballIndex) {
		setInt("OwnedBall" + ballIndex, 1);
	}

	public int clearLevel {
		get { return getInt("ClearLevel"); }
		set { setInt("ClearLevel", value); }
	}

	public int clearBonusLevel {
		get { return getInt("ClearBonusLevel"); }
		set { setInt("ClearBonusLevel", value); }
	}

	// 0: not cleared, 1 to 4: the grade.
	public int getClearGrade(int stage) {
		// Each stage has its own key; for example, stage 7 uses "ClearGrade7".
		return getInt("ClearGrade" + stage);
	}

	public void setClearGrade(int stage, int grade) {
		setInt("ClearGrade" + stage, grade);
	}

	public int attendanceDay {
		get { return getInt("AttendanceDay"); }
		set { setInt("AttendanceDay", value); }
	}

	public bool isFirstTime {
		// Stays true until it is set to false.
		get { return getInt("IsFirstTime", 1) == 1; }
		set { setInt("IsFirstTime", value ? 1 : 0); }
	}

	public bool isAgreeInfo {
		get { return getInt("IsAgreeInfo") == 1; }
		set { setInt("IsAgreeInfo", value ? 1 : 0); }
	}

	// The stage being played.
	public int level {
		// Defaults to stage 1.
		get { return getInt("Level", 1); }
		set { setInt("Level", value); }
	}

	public int lose {
		get { return getInt("Lose"); }
		set { setInt("Lose", value); }
	}

	public string UUID {
		// A new AndroidManager is made on every read.
		get { return new AndroidManager().getUUID(); }
	}

	// This build has no store, so no cooldown.
	public System.DateTime getInappCooldown(int index) {
		return System.DateTime.MinValue;
	}
}
