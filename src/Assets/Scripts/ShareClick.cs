/*
 * A click hides the banner and starts a coroutine that captures the screen into a texture, fills
 * the score and link into MainManager's share template, and passes both to the share utility.
 */
using UnityEngine;
using System.Collections;

public class ShareClick : MonoBehaviour
{
	private MainManager m_MainManager;
	
	// Use this for initialization
	void  Start ()
	{
		m_MainManager = MainManager.Instance;
	}
	
	void OnClick()
	{
		Debug.Log ("Share Click");
		m_MainManager.HideBanner ();

		StartCoroutine (PostScreenshot());
	}

	IEnumerator PostScreenshot(){

		// ReadPixels only sees a complete image once the frame has finished rendering.
		yield return new WaitForEndOfFrame ();

		var width = Screen.width;
		var height = Screen.height;
		var tex = new Texture2D (width, height, TextureFormat.RGB24, false);

		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		string share = m_MainManager.strShare.Replace ("[POINT]", "" + m_MainManager.iScore);

		share = share.Replace ("[LINK]", "https://itunes.apple.com/app/idYOUR_APP_ID");

		UM_ShareUtility.ShareMedia("ZigZag Cars: Forest", share, tex);

		Object.Destroy(tex);
	}
}
