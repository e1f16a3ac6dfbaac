using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System.Xml.Serialization;

using System;

using UnionAssets.FLE;

using SimpleJSON;

using Zigzag;

#if !UNITY_STANDALONE && !UNITY_WP8
using UnityEngine.Advertisements;
#endif

public class GameScript : MonoBehaviour 
{
	public const string REMOVE_ADS_PRODUCT_ID = "RemoveAds";
	public const string COIN1_PRODUCT_ID = "Coin1";
	public const string COIN2_PRODUCT_ID = "Coin2";
	public const string COIN3_PRODUCT_ID = "Coin3";
	public const string COIN4_PRODUCT_ID = "Coin4";
	
	private MainManager m_MainManager;
	
	public AudioClip EndSound;
	public AudioClip WinSound;
	
	private string awas_data;
	
	void Awake()
	{
		Debug.Log("Awake");
		
		SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_purchase_flow_finished", new DataEventHandlerFunction(OnPurchaseFinished));
		SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_billing_connect_finished", new DataEventHandlerFunction(OnConnectFinished));
		
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
		
		SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
		
		Debug.Log("Awake2");
		
		Debug.Log("Awake3");
#if !UNITY_STANDALONE && !UNITY_WP8
		if (Advertisement.isSupported)
		{
			// Initialize with your Game ID
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}
#endif //UNITY_STANDALONE
		
		StartCoroutine (LoadAWAS());
		
		Debug.Log("Awake Done");
	}
	
	void OnPlayerConnected()
	{
		Debug.Log("Player Connected");
	}
	
	void OnPlayerDisconnected()
	{
		Debug.Log("Player Disconnected");
	}

	// Use this for initialization
	void Start () 
	{
		Debug.Log("Start");
		
		m_MainManager = MainManager.Instance;
		
		m_MainManager.m_EndSound = EndSound;
		m_MainManager.m_WinSound = WinSound;
		
		if (ES2.Exists("PREMIUM") && ES2.Load<int>("PREMIUM") == 1)
		{
			Debug.Log("PREMIUM OK");
			m_MainManager.bPremium = true;
		}
		
		Debug.Log("Start2");
		
		DoLocalization();
		
		Debug.Log("Start22");
		
		if (ES2.Exists("HIGHSCORE"))
		{
			m_MainManager.iHighScore = ES2.Load<long>("HIGHSCORE");
			Debug.Log("Highscore: " + m_MainManager.iHighScore);
		}
		if (ES2.Exists("SELECTED_CAR"))
		{
			m_MainManager.iSelectedCar = ES2.Load<int>("SELECTED_CAR");
			Debug.Log("Selected Car: " + m_MainManager.iSelectedCar);
		}
		if (ES2.Exists("TOTAL_COIN"))
		{
			m_MainManager.iTotalCoin = ES2.Load<int>("TOTAL_COIN");
			Debug.Log("Total Coin: " + m_MainManager.iTotalCoin);
		}
		
		m_MainManager.CarArray = new int[6];
		m_MainManager.CarArray[0] = 1;
		
		Debug.Log("Start3");

		for (int i = 0; i < 6; i++)
		{
			if (ES2.Exists("CAR_ARRAY" + i))
				m_MainManager.CarArray[i] = ES2.Load<int>("CAR_ARRAY" + i);
			Debug.Log("Car: " + i + " > " + m_MainManager.CarArray[i]);
		}
		m_MainManager.CarArray[0] = 1;
		
		Debug.Log("Start4");
		
		if (!m_MainManager.bPremium)
		{
			if (!SA_Singleton<UM_AdManager>.instance.IsInited)
			{
				SA_Singleton<UM_AdManager>.instance.Init();
			}
#if UNITY_ANDROID || UNITY_IOS
			m_MainManager.iBannerID = SA_Singleton<UM_AdManager>.instance.CreateAdBanner(TextAnchor.LowerCenter);
#endif //UNITY_ANDROID || UNITY_IOS
		}
		else
		{
			m_MainManager.HideBanner();
		}
		
		Debug.Log("Start5");
		
		// GET - Title
		m_MainManager.m_Black = GameObject.Find("black");
		m_MainManager.m_Title = GameObject.Find("title");
		m_MainManager.btnStart = GameObject.Find("btn_start");
		m_MainManager.m_Penguin = GameObject.Find("penguin");
		m_MainManager.m_Infopopup = GameObject.Find("Infopopup");
		
		m_MainManager.m_ScoreObject = GameObject.Find("Label - Score");
		m_MainManager.lblScore = m_MainManager.m_ScoreObject.GetComponent<UILabel>();
		m_MainManager.lblScore.text = m_MainManager.strScore + ": " + m_MainManager.iScore;
		m_MainManager.m_ScoreObject.SetActive(false);
		
		m_MainManager.btnPause = GameObject.Find("pause");
		m_MainManager.btnPlay = GameObject.Find("btn_play");
		m_MainManager.btnReplay = GameObject.Find("btn_replay");
		m_MainManager.btnPlay.SetActive(false);
		m_MainManager.btnReplay.SetActive(false);

		m_MainManager.m_Endpopup = GameObject.Find("Endpopup");
		m_MainManager.lblEndScore = GameObject.Find("Label - End Score").GetComponent<UILabel>();
		m_MainManager.lblEndScore.text = "0";
		
		m_MainManager.lblBestScore = GameObject.Find("Label - Best Score").GetComponent<UILabel>();
		m_MainManager.m_HighscoreObject = GameObject.Find("Label - Highscore");
		m_MainManager.m_HighscoreObject.SetActive(false);
		m_MainManager.m_BestscoreObject = GameObject.Find("Label - Best Score");
		m_MainManager.m_BestscoreObject.SetActive(false);
		
		m_MainManager.m_EndEffectObject = GameObject.Find("fx_effect");
		m_MainManager.m_EndEffectObject.SetActive(false);
		
		m_MainManager.m_Store = GameObject.Find("Store");
		m_MainManager.m_Items = GameObject.Find("Items");
		
		m_MainManager.m_Settings = GameObject.Find("Settings");
		
		// Button
		m_MainManager.btnMore = GameObject.Find("btn_more");
		m_MainManager.btnSettings = GameObject.Find("btn_settings");
		m_MainManager.btnRestore = GameObject.Find("btn_restore");
		m_MainManager.btnStore = GameObject.Find("btn_store");
		m_MainManager.btnItems = GameObject.Find("btn_items");
		
		m_MainManager.m_CoinObject = GameObject.Find("money");
		m_MainManager.m_CoinText = GameObject.Find("Label - Coin");
		
		m_MainManager.btnVideo = GameObject.Find("btn_video");
		m_MainManager.btnRemoveAds = GameObject.Find("btn_remove");
		
		m_MainManager.m_RestoreCover = GameObject.Find("restore_cover");
		
		m_MainManager.m_AWAS = GameObject.Find("AWAS");
		m_MainManager.m_Banner = GameObject.Find("banner").GetComponent<SpriteRenderer>();
		m_MainManager.m_AWAS.SetActive(false);
		
		m_MainManager.UseArray = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			m_MainManager.UseArray[i] = GameObject.Find("btn_use" + (i+1));
		}
		m_MainManager.UpdateItems();
		
		if (m_MainManager.bPremium)
		{
			m_MainManager.btnRemoveAds.SetActive(false);
			m_MainManager.btnRestore.SetActive(false);
			m_MainManager.m_RestoreCover.SetActive(false);
		}
		else
		{
			m_MainManager.btnRestore.SetActive(false);
			m_MainManager.m_RestoreCover.SetActive(false);
		}
		
		// From Pause
		GameObject.Find("01_home").SetActive(false);
		GameObject.Find("03_play").SetActive(false);
		
		m_MainManager.m_MusicSource = GameObject.Find("MusicSource").GetComponent<AudioSource>();
		m_MainManager.m_SoundSource = GameObject.Find("GameController").GetComponent<AudioSource>();
		
		CheckSound();
		
		GameObject.Find("toggle_on").GetComponent<ToggleButton>().SendMessage("UpdateButton");
		GameObject.Find("toggle_on2").GetComponent<ToggleButton>().SendMessage("UpdateButton");
		
		m_MainManager.iScore = 0;
		m_MainManager.SetScore(0);
		
		m_MainManager.m_Store.SetActive(false);
		m_MainManager.m_CoinObject.SetActive(false);
		
		m_MainManager.m_Items.SetActive(false);
		m_MainManager.m_Settings.SetActive(false);
		m_MainManager.m_Endpopup.SetActive(false);
		
		m_MainManager.btnPause.SetActive(false);
		
		m_MainManager.m_GameController = GameObject.Find("GameController").GetComponent<ZIRGameController>();
		
		UISprite body = m_MainManager.m_Penguin.GetComponent<UISprite>();
		body.spriteName = "car" + (m_MainManager.iSelectedCar + 1);
		
		Debug.Log("Start Done");
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!m_MainManager.bPremium && m_MainManager.bAWASReady && !m_MainManager.bAWASShown &&
			m_MainManager.btnStart.activeSelf)
		{
			m_MainManager.bAWASShown = true;
			ShowAWAS();
		}
	}
	
	private void DoLocalization()
	{
		Debug.Log("DoLocalization");
		
		m_MainManager.strLang = Application.systemLanguage.ToString();

		string strExt = "en";
		
		m_MainManager.strScore = "SCORE";
		m_MainManager.strBestScore = "BEST SCORE: ";
		m_MainManager.strBuy = "BUY";
		m_MainManager.strSelect = "SELECT";
		UILabel lblInfo = GameObject.Find("Label - Info Text").GetComponent<UILabel>();
		UILabel lblScoreText = GameObject.Find("Label - Score Text").GetComponent<UILabel>();
		UILabel lblHighscore = GameObject.Find("Label - Highscore").GetComponent<UILabel>();
		
		UISprite btnShare = GameObject.Find("03_play").GetComponent<UISprite>();
		btnShare.spriteName = "share_en";
		
		UISprite info1 = GameObject.Find("info 1").GetComponent<UISprite>();
		info1.spriteName = "frame1";
		
		// Default
		m_MainManager.strShare = "I got [POINT] points in ZigZag Cars: Forest! [LINK]";
		
		if (m_MainManager.strLang == "Japanese")
		{
			strExt = "ja";
			lblInfo.text = string.Empty;
			info1.spriteName = "frame1_japanese";
			
			m_MainManager.strScore = "SCORE";
			m_MainManager.strBestScore = "BEST SCORE: ";
			m_MainManager.strBuy = "購入";
			m_MainManager.strSelect = "選択";
			lblScoreText.text = "SCORE";
			lblHighscore.text = "HIGHSCORE !";
			
			m_MainManager.strShare = "ジグザクカー ～ 森 ～で[POINT]ポイントを獲得しました！ [LINK]";
		}
		else if (m_MainManager.strLang == "Turkish")
		{
			strExt = "tr";
			lblInfo.text = "Ekrana dokunarak arabayı döndürün ve altınları toplayın. Tüm arabalara sahip olun!";
			lblInfo.fontSize = 25;
			
			m_MainManager.strScore = "SKOR";
			m_MainManager.strBestScore = "EN IYI SKOR: ";
			m_MainManager.strBuy = "SATIN AL";
			m_MainManager.strSelect = "SEÇ";
			lblScoreText.text = "SKOR";
			lblHighscore.text = "YUKSEK SKOR !";
			
			m_MainManager.strShare = "ZikZak Arabalar: Orman!'da [POINT] puan aldım! [LINK]";
			btnShare.spriteName = "share_tr";
		}
		else
		{
			return;
		}
		
		Debug.Log("DoLocalization2");
		// MENU
		UISprite sprTitle = GameObject.Find("title").GetComponent<UISprite>();
		sprTitle.spriteName = "menu_" + m_MainManager.strLang;
		UISprite sprStart = GameObject.Find("btn_start").GetComponent<UISprite>();
		sprStart.spriteName = "start_" + m_MainManager.strLang;
		UISprite sprItems = GameObject.Find("btn_items").GetComponent<UISprite>();
		sprItems.spriteName = "change_" + m_MainManager.strLang;
		
		// SETTING
		UISprite sprVideo = GameObject.Find("btn_video").GetComponent<UISprite>();
		sprVideo.spriteName = "video_" + m_MainManager.strLang;
		UISprite sprRemove = GameObject.Find("btn_remove").GetComponent<UISprite>();
		sprRemove.spriteName = "remove_" + m_MainManager.strLang;
		UISprite sprStore = GameObject.Find("btn_store").GetComponent<UISprite>();
		sprStore.spriteName = "store_" + m_MainManager.strLang;
		UISprite sprStoreTitle = GameObject.Find("store_title").GetComponent<UISprite>();
		sprStoreTitle.spriteName = "store_" + m_MainManager.strLang;
		UISprite sprRestore = GameObject.Find("restore_cover").GetComponent<UISprite>();
		sprRestore.spriteName = "restore_" + m_MainManager.strLang;
		UISprite sprSettings = GameObject.Find("settings_bg").GetComponent<UISprite>();
		sprSettings.spriteName = "settings_" + m_MainManager.strLang + "@sprite";
		
		// More
		UISprite sprMore = GameObject.Find("btn_more").GetComponent<UISprite>();
		sprMore.spriteName = "moregames_" + strExt;
		
		// BUY
		UISprite sprBuy1 = GameObject.Find("btn_buy1").GetComponent<UISprite>();
		sprBuy1.spriteName = "buy2_" + m_MainManager.strLang;
		UISprite sprBuy2 = GameObject.Find("btn_buy2").GetComponent<UISprite>();
		sprBuy2.spriteName = "buy2_" + m_MainManager.strLang;
		UISprite sprBuy3 = GameObject.Find("btn_buy3").GetComponent<UISprite>();
		sprBuy3.spriteName = "buy2_" + m_MainManager.strLang;
		UISprite sprBuy4 = GameObject.Find("btn_buy4").GetComponent<UISprite>();
		sprBuy4.spriteName = "buy2_" + m_MainManager.strLang;
		
		// AWAS
		UISprite sprAWAS = GameObject.Find("awas_bg").GetComponent<UISprite>();
		sprAWAS.spriteName = "newgame_" + m_MainManager.strLang;
		UISprite sprPlayNow = GameObject.Find("btn_playnow").GetComponent<UISprite>();
		sprPlayNow.spriteName = "play_" + m_MainManager.strLang;
	}
	
	public void BuyCoin(string product_id)
	{
		Debug.Log("BuyCoin " + product_id);
		
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(product_id);
	}
	
	private void OnPurchaseFinished(CEvent e)  
	{
		UM_PurchaseResult result = e.data as UM_PurchaseResult;
		if(result.isSuccess) {
			Debug.Log("Product " + result.product.id + " purchase Success");
			if (result.product.id == REMOVE_ADS_PRODUCT_ID)
			{
				m_MainManager.HideBanner();
				
				if (!m_MainManager.bPremium)
				{
					m_MainManager.bPremium = true;
					
					ES2.Save(1, "PREMIUM");
					
					Application.LoadLevel("Game");
				}
			}
		} else {
			Debug.Log("Product " + result.product.id + " purchase Failed");
		}
	}
	
	private void AddCoin(int coin)
	{
		Debug.Log("AddCoin: " + coin);
		m_MainManager.iTotalCoin += coin;
		ES2.Save(m_MainManager.iTotalCoin, "TOTAL_COIN");
		
		if (GameObject.Find("Label - Coin3") != null && GameObject.Find("Label - Coin3").GetComponent<UILabel>() != null)
			GameObject.Find("Label - Coin3").GetComponent<UILabel>().text = string.Empty + m_MainManager.iTotalCoin;
	}

	private void OnConnectFinished(CEvent e)  
	{
		UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
		if(result.isSuccess) {
			Debug.Log("Billing init Success");
		} else {
			Debug.Log("Billing init Failed");
		}
	}
	
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
    	UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
		
		if(result.isSuccess) {
			Debug.Log("Product2 " + result.product.id + " purchase Success");
			if (result.product.id == COIN1_PRODUCT_ID)	AddCoin(400);
			else if (result.product.id == COIN2_PRODUCT_ID)	AddCoin(1000);
			else if (result.product.id == COIN3_PRODUCT_ID)	AddCoin(3000);
			else if (result.product.id == COIN4_PRODUCT_ID)	AddCoin(5000);
		} else {
			Debug.Log("Product2 " + result.product.id + " purchase Failed");
		}
	}
	
	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
    	UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		
		if(result.isSuccess) {
			Debug.Log("Connected");
		} else {
			Debug.Log("Failed to connect");
		}
	}
	
	private void CheckSound()
	{
		if (ES2.Exists("MUSIC"))
		{
			if (ES2.Load<int>("MUSIC") == 1)
			{
				Debug.Log("MUSIC ON");
				m_MainManager.bMusic = true;
				if (m_MainManager.m_MusicSource) 
				{
					m_MainManager.m_MusicSource.volume = 0.5f;
					m_MainManager.m_MusicSource.Play();
				}
			}
			else
			{
				Debug.Log("MUSIC OFF");
				m_MainManager.bMusic = false;
				if (m_MainManager.m_MusicSource) 
				{
					m_MainManager.m_MusicSource.volume = 0;
				}
			}
		}
		else
		{
			Debug.Log("MUSIC NOT EXIST");
			m_MainManager.bMusic = true;
			if (m_MainManager.m_MusicSource) 
			{
				m_MainManager.m_MusicSource.volume = 0.5f;
				m_MainManager.m_MusicSource.Play();
			}
		}
		
		if (ES2.Exists("SOUND"))
		{
			if (ES2.Load<int>("SOUND") == 1)
			{
				Debug.Log("SOUND ON");
				m_MainManager.bSound = true;
				if (m_MainManager.m_SoundSource) 
				{
					m_MainManager.m_SoundSource.volume = 1;
				}
			}
			else
			{
				Debug.Log("SOUND OFF");
				m_MainManager.bSound = false;
				if (m_MainManager.m_SoundSource) 
				{
					m_MainManager.m_SoundSource.volume = 0;
				}
			}
		}
		else
		{
			Debug.Log("SOUND NOT EXIST");
			m_MainManager.bSound = true;	
			if (m_MainManager.m_SoundSource) 
			{
				m_MainManager.m_SoundSource.volume = 1;
			}
		}
		Debug.Log("Check Sound: " + m_MainManager.bSound + " " + m_MainManager.bMusic);
	}
	
	// AWAS
	IEnumerator LoadAWAS() {
		Debug.Log("LoadAWAS");
		
		int last_idx = -1;
		
		if (ES2.Exists("LAST_IDX"))
		{
			last_idx = ES2.Load<int>("LAST_IDX");
		}
		
		Debug.Log("last idx: " + last_idx);
		
		string lang = Application.systemLanguage.ToString();
		string ext = "en";
		if (lang == "Japanese")
			ext = "ja";
		else if (lang == "Turkish")
			ext = "tr";
		
    	string url = "http://www.promo-server.example/AWAS/new_games.json";
		WWW www = new WWW(url);
	    yield return www;
		
	    if(www != null && www.text != null && www.text.Length > 0) {
			JSONNode data = JSONNode.Parse(www.text);
			if (data != null && data.Count > 0)
			{
				JSONNode games_array = data["games"];
				if (games_array != null && games_array.Count > 0)
				{
					Debug.Log("AWAS Data: " + games_array.Count);
					
					int idx = 0;
					
					if (last_idx != -1 && games_array.Count > 1)
					{
						idx = UnityEngine.Random.Range(0, games_array.Count);
						Debug.Log("AWAS check: " + idx + " " + last_idx + " " + (string) games_array[idx]["image"] + " " + m_MainManager.strAWAS);
						int tries = 0;
						while((idx == last_idx || string.Compare((string) games_array[idx]["image"], m_MainManager.strAWAS) == 0) && tries < 100)
						{
							idx = UnityEngine.Random.Range(0, games_array.Count);
							Debug.Log("AWAS check2: " + idx + " " + last_idx + " " + (string) games_array[idx]["image"] + " " + m_MainManager.strAWAS);
							tries++;
						}
					}
					
					ES2.Save(idx, "LAST_IDX");
					
					Debug.Log("AWAS idx: " + idx);
					Debug.Log("AWAS image: " + (string) games_array[idx]["image"]);
					Debug.Log("AWAS ios: " + (string) games_array[idx]["ios"]);
					Debug.Log("AWAS android: " + (string) games_array[idx]["android"]);
					
#if UNITY_IOS
					m_MainManager.strAWASURL = (string) games_array[idx]["ios"];
#else
					m_MainManager.strAWASURL = (string) games_array[idx]["android"];
#endif
					string image_url = "http://www.promo-server.example/AWAS/new_banners/" + (string) games_array[idx]["image"] + "_" + ext + ".jpg";
					
					StartCoroutine (DownloadImage (image_url));
				}
			}
		}
	}
	
	IEnumerator DownloadImage(string url)
    {
		Texture2D texture = new Texture2D(1,1);
		WWW www = new WWW(url);
		yield return www;
        www.LoadImageIntoTexture(texture);
		
		Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1.0f);
		
		m_MainManager.m_Banner.sprite = image;
		
		m_MainManager.bAWASReady = true;
	}
	
	void ShowAWAS()
	{
		m_MainManager.m_Title.SetActive(false);
		m_MainManager.m_Penguin.SetActive(false);
		m_MainManager.m_Infopopup.SetActive(false);
		m_MainManager.btnStart.SetActive(false);
		m_MainManager.btnMore.SetActive(false);
		m_MainManager.btnSettings.SetActive(false);
		m_MainManager.btnStore.SetActive(false);
		
		m_MainManager.m_AWAS.SetActive(true);
		
		GameObject.Find("btn_playnow").GetComponent<TweenScale>().enabled = true;
		GameObject.Find("btn_playnow").GetComponent<TweenScale>().Play();
	}
}
