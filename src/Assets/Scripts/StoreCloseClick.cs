/*
 * Closes the store panel and brings back the title, penguin, info popup and four menu buttons,
 * reaching them through the MainManager instance cached in Start.
 */
using UnityEngine;

public class StoreCloseClick : MonoBehaviour
{
	private MainManager m_MainManager;

	// Use this for initialization
	void  Start ()
	{
		m_MainManager = MainManager.Instance;
	}

	void OnClick()
	{
		Debug.Log ("Store Close Click");
		m_MainManager.m_Store.SetActive (false);
		m_MainManager.m_Title.SetActive (true);
		m_MainManager.m_Penguin.SetActive (true);
		m_MainManager.m_Infopopup.SetActive (true);
		m_MainManager.btnStart.SetActive (true);
		m_MainManager.btnMore.SetActive (true);
		m_MainManager.btnSettings.SetActive (true);
		m_MainManager.btnStore.SetActive (true);
	}
}
