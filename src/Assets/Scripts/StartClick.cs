/*
 * Leaves the title screen for play: a click hides the overlay, title elements and menu buttons,
 * shows the pause button and the score and coin displays, then tells the game controller to
 * unpause.
 */
using UnityEngine;

public class StartClick : MonoBehaviour
{
	private MainManager m_MainManager;

	// Use this for initialization
	void  Start ()
	{
		m_MainManager = MainManager.Instance;
	}

	void OnClick()
	{
		Debug.Log ("Start Click");
		m_MainManager.m_Black.SetActive (false);
		m_MainManager.m_Title.SetActive (false);
		m_MainManager.m_Penguin.SetActive (false);
		m_MainManager.m_Infopopup.SetActive (false);
		m_MainManager.btnStart.SetActive (false);
		m_MainManager.btnMore.SetActive (false);
		m_MainManager.btnSettings.SetActive (false);
		m_MainManager.btnStore.SetActive (false);
		m_MainManager.btnItems.SetActive (false);
		m_MainManager.btnPause.SetActive (true);
		m_MainManager.m_ScoreObject.SetActive (true);
		m_MainManager.m_CoinObject.SetActive (true);
		// SendMessage looks up a method named Unpause on the controller at runtime.
		m_MainManager.m_GameController.SendMessage ("Unpause");
	}
}
