/*
 * This drives the coin store screen, and several named objects share the one script. Start stores
 * the coin label and five panels in static fields and slides each panel in from a local y of 1000
 * over two seconds. Purchase buttons log an analytics event, mark a purchase attempt and pass a
 * package id to the StoreManagerHandler. Back, by click or by Escape, slides the panels out and
 * after 0.8 seconds calls delayedUnload, which reopens the menu matching the game state and
 * destroys the store. Update refreshes the coin label while UserPrefs flags it.
 */
using UnityEngine;

public class StoreMenuScript : MonoBehaviour {
	/// <summary>
	/// These fields are filled by the matching objects' Start calls. The Back path tweens all five
	/// panels and setCoinsLabel reads coinsLabel, so those objects must have started first.
	/// </summary>
	private static GameObject panel1;
	private static GameObject panel2;
	private static GameObject panel3;
	private static GameObject panel4;
	private static GameObject panel5;
	private static GameObject coinsLabel;


	/// <summary>
	/// The label shows the current UserPrefs.totalCoins as plain text.
	/// </summary>
	void setCoinsLabel()
	{
		coinsLabel.GetComponent<UILabel>().text = UserPrefs.totalCoins.ToString();
	}
	void Start()
	{
		if(this.gameObject.name.Equals("CoinsLabel"))
		{
			GA.API.Design.NewEvent ("PlayArea:Start");

			coinsLabel = this.gameObject;
			setCoinsLabel();
		}
		
		else if(this.gameObject.name.Equals("Panel1"))
		{
			panel1 = this.gameObject;
			// MoveFrom places the panel at local (0,1000,0) and animates it back to its scene
			// position over 2 seconds.
			iTween.MoveFrom(this.gameObject,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
		}
		
		else if(this.gameObject.name.Equals("Panel2"))
		{
			panel2 = this.gameObject;
			iTween.MoveFrom(this.gameObject,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
		}
		
		else if(this.gameObject.name.Equals("Panel3"))
		{
			panel3 = this.gameObject;
			iTween.MoveFrom(this.gameObject,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
		}
		
		else if(this.gameObject.name.Equals("Panel4"))
		{
			panel4 = this.gameObject;
			iTween.MoveFrom(this.gameObject,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
		}
		
		else if(this.gameObject.name.Equals("Panel5"))
		{
			panel5 = this.gameObject;

			if(UserPrefs.isAmazonBuild)
			{
				// At alpha 0 the panel is invisible, but it is still stored and tweened like the
				// others.
				panel5.GetComponent<UIPanel>().alpha = 0f;
			}
			iTween.MoveFrom(this.gameObject,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
		}
	}

	void OnClick()
	{
		if(this.gameObject.name.Equals("purchase01BTN"))
		{
				Debug.Log("purchase01BTN");

			GA.API.Design.NewEvent("Store:IAP:Try:500");
				// The flag is set when the purchase is attempted, before buyProduct is called and
				// without any result being known here.
				UserPrefs.isInappPurchased = true;
				GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage500);
		}
		
		else if(this.gameObject.name.Equals("purchase02BTN"))
		{
				Debug.Log("purchase02BTN");
			GA.API.Design.NewEvent("Store:IAP:Try:1100");
				UserPrefs.isInappPurchased = true;
				
				GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage1100);
		}
		
		else if(this.gameObject.name.Equals("purchase03BTN"))
		{
				Debug.Log("purchase03BTN");
				
			GA.API.Design.NewEvent("Store:IAP:Try:1800");
				UserPrefs.isInappPurchased = true;

				GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage1800);
		}

		else if(this.gameObject.name.Equals("purchase04BTN"))
		{
				Debug.Log("purchase04BTN");
				
			GA.API.Design.NewEvent("Store:IAP:Try:3500");
				UserPrefs.isInappPurchased = true;

				GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.coinsPackage3500);
		}
		
		else if(this.gameObject.name.Equals("UnlockAllBTN"))
		{
				Debug.Log("UnlockAllBTN");

				GA.API.Design.NewEvent("Store:IAP:Try:UnlockAll");

				UserPrefs.isInappPurchased = true;
				
				GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.unlockAllEpisodePackage);
		}
		
		else if(this.gameObject.name.Equals("BackBTN"))
		{	Debug.Log("BackBTN");
			// Each panel tweens out to the same (0,1000,0) offset over 2 seconds. The 0.8 second
			// Invoke therefore runs delayedUnload while the slide is still under way.
			iTween.MoveTo(panel1,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel2,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel3,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel4,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel5,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			Invoke("delayedUnload",0.8f);
		}

		else if(this.gameObject.name.Equals("RemoveAdsBTN"))
		{
				Debug.Log("RemoveAdsBTN");

				GA.API.Design.NewEvent("Store:IAP:Try:RemoveAds");
				
				UserPrefs.isInappPurchased = true;
				GameObject.FindWithTag("StoreManagerHandler").GetComponent<StoreManagerHandler>().buyProduct(UserPrefs.removeAdsPackage);
		}

	}
	void delayedUnload()
	{
		// A Stop state reopens the out-of-fuel menu and a Crash state reopens the crashed menu,
		// while any other state spawns nothing. In every case the SubMenu-tagged object is
		// destroyed.
		if(PlayPref.gameState == PlayPref.GameStatus.Stop)
		{
			GA.API.Design.NewEvent ("PlayArea:LevelTimeUp:Store");
			
			Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
		}
		else if(PlayPref.gameState == PlayPref.GameStatus.Crash)
		{
			GA.API.Design.NewEvent ("PlayArea:LevelCrash:Store");
			
			Instantiate(Resources.Load("Menus/CrashedMenu"));
		}
		Destroy(GameObject.FindGameObjectWithTag("SubMenu"));	
		Resources.UnloadUnusedAssets();	
	}

	void Update()
	{
		// Nothing here clears the flag, so while it stays true every instance rewrites the shared
		// label each frame.
		if(UserPrefs.isCoinsNeedsToUpdate)
		{
			setCoinsLabel();

		}
		
		// Only BackBTN handles Escape, as the Back button: one press schedules one unload,
		// however many objects carry this script.
		if(this.gameObject.name.Equals("BackBTN") && Input.GetKeyDown (KeyCode.Escape))
		{
			Debug.Log("BackBTN");
			iTween.MoveTo(panel1,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel2,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel3,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel4,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			iTween.MoveTo(panel5,iTween.Hash("position",new Vector3(0f,1000f,0f),"islocal",true,"time",2f));
			Invoke("delayedUnload",0.8f);
		}
	}
}
