/*
 * Plays a video ad when one is ready. Only if it is watched to the end does it hide the video
 * button, add 50 saved coins and refresh the Label - Coin2 text when that label exists.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoClick : MonoBehaviour
{
	private MainManager m_MainManager;

	// Use this for initialization
	void  Start ()
	{
		m_MainManager = MainManager.Instance;
	}

	void OnClick()
	{
		Debug.Log ("Video Click");

		if (Advertisement.IsReady ())
		{
			ShowOptions options = new ShowOptions();
			// Skipped or failed results are logged but earn nothing.
			options.resultCallback = result => {
				Debug.Log(result.ToString());
				if (result == ShowResult.Finished)
					AddCoin();
			};
			Advertisement.Show(null, options);
		}
	}

	private void AddCoin()
	{
		m_MainManager.btnVideo.SetActive (false);

		m_MainManager.iTotalCoin += 50;
		ES2.Save (m_MainManager.iTotalCoin, "TOTAL_COIN");

		if(GameObject.Find("Label - Coin2") != null)
		if(GameObject.Find("Label - Coin2").GetComponent<UILabel>() != null)
		{
			GameObject.Find ("Label - Coin2").GetComponent<UILabel>().text = "" + m_MainManager.iTotalCoin;
		}
	}
}
