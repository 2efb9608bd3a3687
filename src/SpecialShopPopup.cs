/*
 * Shows one of two special packages. Players below clear level 50 see _package1 and in-app product
 * 6; from level 50 on they see _package3 and product 8. Clicking only closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialShopPopup : UIScreen {
	
	[SerializeField] private GameObject _package1;
	[SerializeField] private GameObject _package3;
	
	[SerializeField] private Text _txtPrice;
	
	private void OnEnable() {
		bool isPackage1 = PlayerInfo.Instance.clearLevel < 50;
		
		_package1.SetActive(isPackage1);
		_package3.SetActive(!isPackage1);
		
		// Level 49 shows the price of product 6, and level 50 shows product 8.
		_txtPrice.text = !isPackage1 ? GameManager.Instance.getInappPrice(8) : GameManager.Instance.getInappPrice(6);
	}
	
	public void OnClick() {
		close();
	}
}
