using UnityEngine;
using UnityEngine.UI;

// The item box: a button and a count for each Def.ITEM_TYPE, in that order.
public class ItemBoxManager : MonoBehaviour {

	[SerializeField] private Button[] _itemButtons;
	[SerializeField] private Text[] _txtCounts;

	private static int[] getCounts() {
		PlayerInfo info = PlayerInfo.Instance;
		return new int[] { info.Item_SizeUp, info.Item_NoGutter, info.Item_BonusPin, info.Item_TwinBall, info.Item_GhostBall };
	}

	public void reset() {
		int[] counts = getCounts();
		for(int i = 0; i < _itemButtons.Length; i++) {
			_itemButtons[i].gameObject.SetActive(true);
			_txtCounts[i].text = counts[i].ToString();
			_itemButtons[i].interactable = counts[i] > 0;
		}
	}

	// An item button's click: the button says which item.
	public void useItem(Button button) {
		int index = System.Array.IndexOf(_itemButtons, button);
		Game.Instance.useItem((Def.ITEM_TYPE)index);
		_txtCounts[index].text = getCounts()[index].ToString();
	}

	public void disableItemButton(Def.ITEM_TYPE type) {
		_itemButtons[(int)type].interactable = false;
	}
}
