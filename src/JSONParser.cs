using LitJson;

public class JSONParser {

	// Text that is empty or not JSON gives an empty object (Count 0).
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
