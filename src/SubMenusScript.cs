/*
 * One OnClick handler serves buttons on many pop-up menus and branches on the clicked object's
 * name. Most branches destroy their pop-up by tag and call Resources.UnloadUnusedAssets. Some
 * first spawn the next menu from Resources, chosen by PlayPref.gameState where it varies, and
 * others leave by loading a scene. SkipBTN also spends coins and advances level progress in
 * UserPrefs.
 */
using UnityEngine;

public class SubMenusScript : MonoBehaviour {

	void OnClick()
	{
		if(this.gameObject.name.Equals ("YesBTN"))
		{
			Debug.Log("YesBTN");
			
			// The menu index and the coin and sound flags are reset before the scene change.
			UserPrefs.currentMenu = 1;
			UserPrefs.isCoinsNeedsToUpdate = false;
			UserPrefs.isLevelCompleteOrFailSoundPlay = false;
			
			PlayPref.gameState = PlayPref.GameStatus.Pause;
			Application.LoadLevel("SelectionScene");
		}
		
		else if(this.gameObject.name.Equals ("NoBTN"))
		{
			Debug.Log("NoBTN");
			
			// Declining resumes in Pause and gives the truck back to physics.
			GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = false;
			
			PlayPref.gameState = PlayPref.GameStatus.Pause;
			Destroy(GameObject.FindGameObjectWithTag("ConfirmationMenu"));	
			Resources.UnloadUnusedAssets();	
		}
		
		else if(this.gameObject.name.Equals ("HomeBTN"))
		{
			Debug.Log("HomeBTN");
			
			Application.LoadLevel("MainMenuScene");
		}
		
		else if(this.gameObject.name.Equals ("GetMoreBTN"))
		{
			
			Instantiate(Resources.Load("Menus/StoreMenu"));
			Destroy(GameObject.FindGameObjectWithTag("OutOfCoinsMenu"));
			Resources.UnloadUnusedAssets();	
			
			Debug.Log("GetMoreBTN");
		}
		else if(this.gameObject.name.Equals ("RateUsBTN"))
		{
			Debug.Log("RateUsBTN");
			// The build type picks which store page opens.
			if(UserPrefs.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.brilaro.toy.car.truck");
			}
			else
			{
				Application.OpenURL("market://details?id=com.brilaro.toy.car.truck");
			}
			
			// Only non-supporters get the level-complete menu after rating; supporters just see
			// the pop-up close.
			if(!UserPrefs.isSupporter)
			{
				Instantiate(Resources.Load("Menus/LevelCompleteMenu"));
			}
			
			Destroy(GameObject.FindGameObjectWithTag("RateUsMenu"));	
			Resources.UnloadUnusedAssets();	
		}
		else if(this.gameObject.name.Equals ("SkipBTN02"))
		{
			Instantiate(Resources.Load("Menus/LevelCompleteMenu"));
			
			Destroy(GameObject.FindGameObjectWithTag("RateUsMenu"));	
			Resources.UnloadUnusedAssets();	
			
			Debug.Log("SkipBTN02");
		}
		
		else if(this.gameObject.name.Equals ("CloseBTN"))
		{
			Destroy(GameObject.FindGameObjectWithTag("PurchaseSuccessMenu"));	
			Resources.UnloadUnusedAssets();
			
			Debug.Log("CloseBTN");
		}
		
		else if(this.gameObject.name.Equals ("CancelBTN"))
		{
			// Cancel goes back to the menu for the current state, and states other than Stop or
			// Crash spawn nothing.
			if(PlayPref.gameState == PlayPref.GameStatus.Stop)
			{
				Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
			}
			else if(PlayPref.gameState == PlayPref.GameStatus.Crash)
			{
				Instantiate(Resources.Load("Menus/CrashedMenu"));
			}
			
			Destroy(GameObject.FindGameObjectWithTag("SkipMenu"));	
			Resources.UnloadUnusedAssets();
			
			Debug.Log("CancelBTN");
		}
		
		else if(this.gameObject.name.Equals ("SkipBTN"))
		{
			Debug.Log("SkipBTN");
			
			// Skipping costs 50 coins and saves. levelUnlockArray is indexed by currentEpisode-1,
			// so for episode 2 at level 4, entry 1 gains one and currentLevel becomes 5. The
			// result is saved before LoadingScene loads.
			UserPrefs.totalCoins -=50;
			UserPrefs.Save();
			Destroy(GameObject.FindGameObjectWithTag("SkipMenu"));	
			Resources.UnloadUnusedAssets();
			UserPrefs.levelUnlockArray[UserPrefs.currentEpisode-1]+=1;
			UserPrefs.currentLevel++;
			UserPrefs.Save();
			
			Application.LoadLevel("LoadingScene");
		}
		
		else if(this.gameObject.name.Equals ("OkBTN"))
		{
			Destroy(GameObject.FindGameObjectWithTag("WaitMenu"));	
			Resources.UnloadUnusedAssets();
			
			Debug.Log("OkBTN");
		}
		
		else if(this.gameObject.name.Equals ("CloseBTN02"))
		{
			// This matches CancelBTN but closes the out-of-coins pop-up instead.
			if(PlayPref.gameState == PlayPref.GameStatus.Stop)
			{
				Instantiate(Resources.Load("Menus/OutOfFuelMenu"));
			}
			else if(PlayPref.gameState == PlayPref.GameStatus.Crash)
			{
				Instantiate(Resources.Load("Menus/CrashedMenu"));
			}
			Destroy(GameObject.FindGameObjectWithTag("OutOfCoinsMenu"));	
			Resources.UnloadUnusedAssets();	
			
			Debug.Log("OkBTN");
		}
	}
}
