/*
 * Caches the texts of one language by integer id and reloads the whole file whenever GameManager's
 * language differs from the cached one. An id with no text gives an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

// Texts from Resources/Localization/<language>.xml (en for a language not there).
public class XmlLocalization {

	private static Dictionary<int, string> _texts;
	private static string _language;

	public static string GetValue(int id) {
		string language = GameManager.Instance.myLanguage;
		if(_texts == null || _language != language) {
			load(language);
		}
		string text;
		return _texts.TryGetValue(id, out text) ? text : string.Empty;
	}

	private static void load(string language) {
		_language = language;
		_texts = new Dictionary<int, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization/" + language) ?? Resources.Load<TextAsset>("Localization/en");
		foreach(XElement text in XDocument.Parse(asset.text).Root.Elements("text")) {
			// A later element with the same id overwrites the earlier one.
			_texts[(int)text.Attribute("id")] = text.Value;
		}
	}
}
