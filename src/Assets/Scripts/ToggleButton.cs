/*
 * Settings switch: the object named toggle_on flips MainManager's music flag and any other name
 * flips its sound flag; the new value is saved as 1 or 0, applied to the matching source's volume,
 * and shown as the toggle_on or toggle_off sprite.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour
{
	private MainManager m_MainManager;
	private bool bMusicButton;

	// GameScript sends UpdateButton in its Start, so this is set up before any Start runs
	void  Awake ()
	{
		m_MainManager = MainManager.Instance;
		bMusicButton = (name == "toggle_on");
	}

	void OnClick()
	{
		Debug.Log ("Toggle Click: " + name);

		if (bMusicButton) {
			m_MainManager.bMusic = !m_MainManager.bMusic;
			ES2.Save (m_MainManager.bMusic ? 1 : 0, "MUSIC");

			if (m_MainManager.m_MusicSource) {
				m_MainManager.m_MusicSource.volume = m_MainManager.bMusic ? 0.5f : 0;
				// Turning music off only mutes it, and it is played again when turned back on.
				if (m_MainManager.bMusic)
					m_MainManager.m_MusicSource.Play ();
			}
		} else {
			m_MainManager.bSound = !m_MainManager.bSound;
			ES2.Save (m_MainManager.bSound ? 1 : 0, "SOUND");

			if (m_MainManager.m_SoundSource)
				m_MainManager.m_SoundSource.volume = m_MainManager.bSound ? 1 : 0;
		}

		UpdateButton ();
	}

	void UpdateButton()
	{
		bool bOn = bMusicButton ? m_MainManager.bMusic : m_MainManager.bSound;
		GetComponent<UISprite> ().spriteName = bOn ? "toggle_on" : "toggle_off";
	}
}
