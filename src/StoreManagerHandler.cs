using UnityEngine;

/// <summary>
/// On the StoreManagerHandler-tagged object: buys products through Google billing and credits
/// those that billing reports paid.
/// </summary>
public class StoreManagerHandler : MonoBehaviour {

	void Start() {
		// The handler is static, so removing it first keeps one subscription however many
		// handler objects start.
		GoogleIAB.purchaseSucceededEvent -= purchaseSucceeded;
		GoogleIAB.purchaseSucceededEvent += purchaseSucceeded;
	}

	public void buyProduct(string productId) {
		GoogleIAB.purchaseProduct(productId);
	}

	static void purchaseSucceeded(string productId) {
		if (productId == UserPrefs.coinsPackage500) UserPrefs.totalCoins += 500;
		else if (productId == UserPrefs.coinsPackage1100) UserPrefs.totalCoins += 1100;
		else if (productId == UserPrefs.coinsPackage1800) UserPrefs.totalCoins += 1800;
		else if (productId == UserPrefs.coinsPackage3500) UserPrefs.totalCoins += 3500;
		else if (productId == UserPrefs.unlockAllEpisodePackage) {
			for (int i = 0; i < UserPrefs.episodeUnlockArray.Length; i++) UserPrefs.episodeUnlockArray[i] = true;
		}
		else if (productId == UserPrefs.removeAdsPackage) UserPrefs.isIgnoreAds = true;
		else return;

		// The open coin labels follow totalCoins while this is set.
		UserPrefs.isCoinsNeedsToUpdate = true;
		UserPrefs.Save();
		Instantiate(Resources.Load("SubMenus/PurchaseSuccessMenu"));
	}
}
