/*
 * Reads a more-games list from moregames.json in persistentDataPath: the layout number, six UI
 * picture files and the icons, each with a package, a picture and an exist flag. Every call
 * reloads the file. isMoreViewOk returns whether the load passed every check, while getIconlist
 * hands out whatever was read, even after a failed load. All file names become absolute paths
 * under persistentDataPath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

// The more-games list: moregames.json in persistentDataPath and the pictures it names.
public class MoreManager {

	public enum MOBI_EXIST {
		_notexist,
		_exist
	}

	public struct IconInfo {
		public string strPackage;
		public string strImgfile;
		public MOBI_EXIST nExist;
	}

	public struct MoreEtcImgInfo {
		public string strBackgroundfile;
		public string strBtnbackfile;
		public string strGotitfile;
		public string strXbtnfile;
		public string strMorebtnfile;
		public string strStartbtnfile;
	}

	private static MoreManager _instance;

	public static MoreManager Instance {
		get {
			if(_instance == null) {
				_instance = new MoreManager();
			}
			return _instance;
		}
	}

	// Layout: 0 (2 x 6) or 1 (4 x 3).
	public int m_cScreen;

	private IconInfo[] _icons;
	private MoreEtcImgInfo _imgInfo;

	// Only when the list and every picture it names are there.
	public bool isMoreViewOk() {
		return load();
	}

	public void getIconlist(out IconInfo[] icons, out MoreEtcImgInfo imgInfo) {
		// The result of the load is ignored; _icons stays null if no load has reached it.
		load();
		icons = _icons;
		imgInfo = _imgInfo;
	}

	private bool load() {
		string path = Path.Combine(Application.persistentDataPath, "moregames.json");
		if(!File.Exists(path)) {
			return false;
		}
		// Bad text becomes an empty object, so the first key lookup below fails and is caught.
		JsonData data = JSONParser.Read(File.ReadAllText(path));
		try {
			m_cScreen = (int)data["screen"];
			_imgInfo.strBackgroundfile = file(data["background"]);
			_imgInfo.strBtnbackfile = file(data["btnback"]);
			_imgInfo.strGotitfile = file(data["gotit"]);
			_imgInfo.strXbtnfile = file(data["xbtn"]);
			_imgInfo.strMorebtnfile = file(data["morebtn"]);
			_imgInfo.strStartbtnfile = file(data["startbtn"]);
			_icons = new IconInfo[data["icons"].Count];
			for(int i = 0; i < _icons.Length; i++) {
				JsonData icon = data["icons"][i];
				_icons[i].strPackage = icon["package"].ToString();
				_icons[i].strImgfile = file(icon["image"]);
				// exist must be a JSON boolean; anything else throws and fails the load.
				_icons[i].nExist = (bool)icon["exist"] ? MOBI_EXIST._exist : MOBI_EXIST._notexist;
			}
		} catch(System.Exception e) when(e is KeyNotFoundException || e is System.InvalidCastException || e is System.InvalidOperationException) {
			return false;
		}
		// Exactly 12 icons are required, which fills either layout: 2 x 6 or 4 x 3.
		if((m_cScreen != 0 && m_cScreen != 1) || _icons.Length != 12) {
			return false;
		}
		foreach(IconInfo icon in _icons) {
			if(!File.Exists(icon.strImgfile)) {
				return false;
			}
		}
		return File.Exists(_imgInfo.strBackgroundfile) && File.Exists(_imgInfo.strBtnbackfile) && File.Exists(_imgInfo.strGotitfile)
			&& File.Exists(_imgInfo.strXbtnfile) && File.Exists(_imgInfo.strMorebtnfile) && File.Exists(_imgInfo.strStartbtnfile);
	}

	// File names in the list are relative to persistentDataPath.
	private static string file(JsonData name) {
		return Path.Combine(Application.persistentDataPath, name.ToString());
	}
}
