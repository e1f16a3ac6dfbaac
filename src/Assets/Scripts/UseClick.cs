/*
 * Selects one of six cars, buying it first if needed. The button's tag gives a car index and
 * price. A locked car is paid for from the coin total when affordable; otherwise the store opens
 * instead. The chosen car is saved, the panel closes, the penguin sprite shows it, and the player
 * is set up again.
 */
using UnityEngine;

public class UseClick : MonoBehaviour
{
	private MainManager m_MainManager;

	// Use this for initialization
	void  Start ()
	{
		m_MainManager = MainManager.Instance;
	}

	void OnClick()
	{
		Debug.Log ("Use Click: " + this.tag);

		int iCarIndex = 0;
		int iPrice = 0;

		// A tag matching none of these keeps index 0 and price 0, the same as Use1.
		if (this.tag == "Use1") {
			iCarIndex = 0;
			iPrice = 0;
		}
		else if (this.tag == "Use2") {
			iCarIndex = 1;
			iPrice = 500;
		}
		else if (this.tag == "Use3") {
			iCarIndex = 2;
			iPrice = 1000;
		}
		else if (this.tag == "Use4") {
			iCarIndex = 3;
			iPrice = 2000;
		}
		else if (this.tag == "Use5") {
			iCarIndex = 4;
			iPrice = 5000;
		}
		else if (this.tag == "Use6") {
			iCarIndex = 5;
			iPrice = 10000;
		}

		int bCarUnlocked = m_MainManager.CarArray [iCarIndex];

		Debug.Log ("Selected Car: " + iCarIndex + " " + iPrice + " " + m_MainManager.iTotalCoin + " " + bCarUnlocked);

		// A value of 0 means locked. For example, Use3 with 1200 coins leaves 200 coins and sets
		// index 2 to 1, saving both.
		if (bCarUnlocked == 0) {

			if (m_MainManager.iTotalCoin >= iPrice) {

				m_MainManager.iTotalCoin -= iPrice;
				ES2.Save (m_MainManager.iTotalCoin, "TOTAL_COIN");

				m_MainManager.CarArray [iCarIndex] = 1;
				ES2.Save (1, "CAR_ARRAY" + iCarIndex);

			} else {
				m_MainManager.m_Items.SetActive (false);
				m_MainManager.m_Store.SetActive (true);
				GameObject.Find ("Label - Coin3").GetComponent<UILabel>().text = "" + m_MainManager.iTotalCoin;
				return;
			}
		}

		m_MainManager.iSelectedCar = iCarIndex;
		ES2.Save (m_MainManager.iSelectedCar, "SELECTED_CAR");

		HidePopup ();
		m_MainManager.UpdateItems ();
	}

	private void HidePopup()
	{
		m_MainManager.m_Items.SetActive (false);
		m_MainManager.m_Title.SetActive (true);
		m_MainManager.m_Penguin.SetActive (true);
		m_MainManager.m_Infopopup.SetActive (true);
		m_MainManager.btnStart.SetActive (true);
		m_MainManager.btnMore.SetActive (true);
		m_MainManager.btnSettings.SetActive (true);
		m_MainManager.btnStore.SetActive (true);
		
		UISprite body = m_MainManager.m_Penguin.GetComponent<UISprite> ();
		// Sprite names count from one, so car index 2 shows car3.
		body.spriteName = "car" + (m_MainManager.iSelectedCar + 1);
		
		m_MainManager.m_GameController.SendMessage ("SetupPlayer");
	}
}
