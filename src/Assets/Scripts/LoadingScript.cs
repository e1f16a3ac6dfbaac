/*
 * Shows a loading sprite named after the system language, then loads the "Game" scene in the
 * background and logs its progress each frame until the load finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour 
{
	// Use this for initialization
	IEnumerator Start () 
	{
		Debug.Log("Loading Start");
		
		string lang = Application.systemLanguage.ToString();
		UISprite loading = GameObject.Find("loading").GetComponent<UISprite>();
		loading.spriteName = "loading_" + lang;
		
		AsyncOperation operation = Application.LoadLevelAsync("Game");
		
     	while (!operation.isDone)  
		{
  			// Yielding a plain bool only waits one frame before the loop checks again.
  			yield return operation.isDone;
     		Debug.Log("Loading progress: " + operation.progress);
  		}
		
		Debug.Log("Loading done");	
	}
}
