using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using System.IO;

public class UtilsBowl {

	// 1234567 -> "1,234,567"
	public static string getCommaNum(long num) {
		return num.ToString("#,0", CultureInfo.InvariantCulture);
	}

	// 1000 -> "1K", 1500 -> "1.5K", 2000000 -> "2M"
	public static string getLongNumberUnit(long num) {
		if(num >= 1000000) {
			return string.Format(CultureInfo.InvariantCulture, "{0:0.#}M", System.Math.Floor(num / 100000.0) / 10);
		}
		if(num >= 1000) {
			return string.Format(CultureInfo.InvariantCulture, "{0:0.#}K", System.Math.Floor(num / 100.0) / 10);
		}
		return num.ToString(CultureInfo.InvariantCulture);
	}

	public static float CLAMP_NUM(float min, float max, float value) {
		return value < min ? min : value > max ? max : value;
	}

	// Fast at first, slow at the end, on 0..1.
	public static float EaseOut(float t) {
		t = CLAMP_NUM(0f, 1f, t);
		return 1f - (1f - t) * (1f - t);
	}

	// The file's picture as image's sprite; false when the file is missing or not a picture.
	public static bool loadTextureFromFile(ref Image image, string path) {
		if(!File.Exists(path)) {
			return false;
		}
		Texture2D texture = new Texture2D(2, 2);
		if(!texture.LoadImage(File.ReadAllBytes(path))) {
			return false;
		}
		image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		image.sprite.name = Path.GetFileNameWithoutExtension(path);
		return true;
	}
}
