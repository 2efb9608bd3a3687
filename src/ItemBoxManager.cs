using UnityEngine;
using UnityEngine.UI;

// The item box: a button and a count for each Def.ITEM_TYPE, in that order.
public class ItemBoxManager : MonoBehaviour {

	[SerializeField] private Button[] _itemButtons;
	[SerializeField] private Text[] _txtCounts;

	public void reset() {
		PlayerInfo info = PlayerInfo.Instance;
		int[] counts = { info.Item_SizeUp, info.Item_NoGutter, info.Item_BonusPin, info.Item_TwinBall, info.Item_GhostBall };
		for(int i = 0; i < _itemButtons.Length; i++) {
			_itemButtons[i].gameObject.SetActive(true);
			_txtCounts[i].text = counts[i].ToString();
			_itemButtons[i].interactable = counts[i] > 0;
		}
	}

	public void disableItemButton(Def.ITEM_TYPE type) {
		_itemButtons[(int)type].interactable = false;
	}
}
