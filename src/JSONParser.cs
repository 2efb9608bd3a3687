using LitJson;

public class JSONParser {

	// 비었거나 JSON 객체가 아닌 글은 빈 객체(Count 0)
	public static JsonData Read(string json) {
		try {
			JsonData data = JsonMapper.ToObject(json);
			if(data != null && data.IsObject) {
				return data;
			}
		} catch(JsonException) {
		}
		JsonData empty = new JsonData();
		empty.SetJsonType(JsonType.Object);
		return empty;
	}
}
