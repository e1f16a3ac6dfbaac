using UnityEngine;
using Zigzag;

public class MainManager : MonoBehaviour 
{
	public string strScore;
	public string strBestScore;
	public string strShare;
	public string strBuy;
	public string strSelect;
	public string strLang;
	
	public GameObject m_Pause;
	public GameObject m_Black;
	public GameObject m_Title;
	public GameObject m_Infopopup;
	public GameObject m_Penguin;
	public GameObject btnStart;
	public GameObject btnPause;
	public GameObject btnPlay;
	public GameObject btnReplay;
	public GameObject btnItems;
	
	public GameObject btnMore;
	public GameObject btnSettings;
	public GameObject btnStore;
	public GameObject btnRestore;
	public GameObject btnVideo;
	public GameObject btnRemoveAds;
	
	public GameObject m_ScoreObject;
	public UILabel lblScore;
	
	public GameObject m_CoinObject;
	public GameObject m_CoinText;
	
	public GameObject m_Store;
	public GameObject m_Items;
	public GameObject m_Settings;
	
	public GameObject m_Endpopup;
	public GameObject m_HighscoreObject;
	public GameObject m_BestscoreObject;
	public GameObject m_EndEffectObject;
	
	public GameObject m_TimerObject;
	public GameObject m_ClockObject;
	public GameObject m_TopBarObject;
	
	public UILabel lblEndScore;
	public UILabel lblBestScore;
	
	public GameObject m_RestoreCover;
	
	public GameObject m_AWAS;
	public SpriteRenderer m_Banner;
	
	public bool bMusic = true;
	public bool bSound = true;
	
	public bool bAWASReady = false;
	public bool bAWASShown = false;
	
	public static MainManager _instance;
	
	public long iScore = 0;
	public long iHighScore = 0;
	public bool bPremium = false;
	
	public bool bShowAd = false;
	
	public int iTotalCoin = 0;
	public int iSelectedCar = 0;
	
	public GameObject[] UseArray;
	public int[] CarArray;
	
	public int iBannerID = -1;
	
	public AudioSource m_MusicSource;
	public AudioSource m_SoundSource;
	
	public AudioClip m_EndSound;
	public AudioClip m_WinSound;
	
	public ZIRGameController m_GameController;
	
	public string strAWAS = "zigzag_cars_forest";
	public string strAWASURL = string.Empty;
	
	public static MainManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MainManager)) as MainManager;
                if (_instance == null)
                {
                    GameObject main_manager = new GameObject("Main Manager");
                    _instance = main_manager.AddComponent<MainManager>();
                    DontDestroyOnLoad(main_manager);
                }
            }
            return _instance;
        }
    }

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void HideBanner()
	{
		if (iBannerID != -1)
		{
#if UNITY_ANDROID || UNITY_IOS
			SA_Singleton<UM_AdManager>.instance.DestroyBanner(iBannerID);
#endif
		}
	}
	
	public void SetScore(int score)
	{
		iScore = score * 10;
		if (lblScore != null)
		{
			lblScore.text = strScore + ": " + iScore;
		}
		
		if (m_CoinText != null && m_CoinText.GetComponent<UILabel>() != null)
			m_CoinText.GetComponent<UILabel>().text = string.Empty + (iTotalCoin + score);
	}
	
	public void GameOver()
	{
		Time.timeScale = 1;
		
		if (m_MusicSource) 
		{
			m_MusicSource.Stop();
		}
		
		if (m_SoundSource) 
		{
			m_SoundSource.PlayOneShot(m_EndSound);
		}
		
		btnPause.SetActive(false);
		m_ScoreObject.SetActive(false);
		
		m_Title.SetActive(true);
		m_Black.SetActive(true);
		
		m_Endpopup.SetActive(true);
		lblEndScore.text = string.Empty + iScore;
		
		if (iScore >= iHighScore && iScore != 0)
		{
			m_HighscoreObject.SetActive(true);
			m_EndEffectObject.SetActive(true);
			m_BestscoreObject.SetActive(false);
		
			ES2.Save(iScore, "HIGHSCORE");
		}
		else if (iHighScore != 0)
		{
			m_BestscoreObject.SetActive(true);
			lblBestScore.text = strBestScore + string.Empty + iHighScore;
		}
		
		// Interstitial
		if (!bPremium)
		{
			if (bShowAd)
			{
				#if UNITY_ANDROID || UNITY_IOS
				SA_Singleton<UM_AdManager>.instance.StartInterstitialAd();
				#endif
				
				bShowAd = false;
			}
			else
			{
				bShowAd = true;
			}
		}
	}
	
	public void UpdateItems()
	{
		Debug.Log("UpdateItems");
		for (int i = 0; i < 6; i++)
		{
			Debug.Log("UpdateItems " + i + " A");
			float x = UseArray[i].transform.localPosition.x;
			float z = UseArray[i].transform.localPosition.z;
			
			UseArray[i].SetActive(true);
			
			if (CarArray[i] == 1)
			{
				Debug.Log("UpdateItems " + i + " B");
				
				UseArray[i].GetComponent<UISprite>().spriteName = "select_" + strLang;
				
				Debug.Log("UpdateItems " + i + " C");
				if (i < 3)
				{
					UseArray[i].transform.localPosition = new Vector3(x, -13, z);
				}
				else
				{
					UseArray[i].transform.localPosition = new Vector3(x, -157, z);
				}
				
				Debug.Log("UpdateItems " + i + " D");
			}
			else
			{
				Debug.Log("UpdateItems " + i + " E");
				UseArray[i].GetComponent<UISprite>().spriteName = "buy_" + strLang;
				Debug.Log("UpdateItems " + i + " F");
				if (i < 3)
				{
					UseArray[i].transform.localPosition = new Vector3(x, -35, z);
				}
				else
				{
					UseArray[i].transform.localPosition = new Vector3(x, -179, z);
				}
				
				Debug.Log("UpdateItems " + i + " G");
			}
		}
		
		UseArray[iSelectedCar].GetComponent<UISprite>().spriteName = "selected";
		
		Debug.Log("UpdateItems Done");
	}
}
