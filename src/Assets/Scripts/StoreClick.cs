/*
 * Opens the store panel in place of the title screen and its menu buttons, then writes
 * MainManager's coin total into the label named Label - Coin3.
 */
using UnityEngine;

public class StoreClick : MonoBehaviour
{
	private MainManager m_MainManager;

	// Use this for initialization
	void  Start ()
	{
		m_MainManager = MainManager.Instance;
	}

	void OnClick()
	{
		Debug.Log ("Store Click");
		m_MainManager.m_Store.SetActive (true);
		m_MainManager.m_Title.SetActive (false);
		m_MainManager.m_Penguin.SetActive (false);
		m_MainManager.m_Infopopup.SetActive (false);
		m_MainManager.btnStart.SetActive (false);
		m_MainManager.btnMore.SetActive (false);
		m_MainManager.btnSettings.SetActive (false);
		m_MainManager.btnStore.SetActive (false);
		// Find matches by name among active objects, so this label must exist and be active here.
		GameObject.Find ("Label - Coin3").GetComponent<UILabel>().text = "" + m_MainManager.iTotalCoin;
	}
}
