/*
 * A shop entry button that uses the purchase tap sound and buys its item through IAPManager when
 * released while enabled. Each time it is enabled it sets its disabled state and fills in its
 * price label.
 */
using UnityEngine;

public class ShopCell : UIButton {

	[Space]
	public ShopItem item;
	public TextMesh price;

    internal override void Awake()
    {
        base.Awake();

        // base.Awake has just set the default sound, so this assignment must come after it to
        // replace that sound.
        tapSound = UniversalAudio.instance.buyTapSound;
    }

	public override void OnTouchUp ()
	{
		base.OnTouchUp ();

		if (!Disabled) {
			IAPManager.Instance.BuyProduct (item);
		}
	}

	void OnEnable(){
        if (item == ShopItem.RemoveAds || item == ShopItem.Restore)
        {
            // disable once you have payed to win
            Disabled = PlayerPrefs.HasKey("PAYTOWIN");
        }

		
		if (item == ShopItem.Restore) {
			// A Restore cell deactivates its parent object every time it is enabled.
			transform.parent.gameObject.SetActive(false);
		}

        // Uses the price of the first matching entry; if nothing matches, the label keeps its
        // current text.
        if (item != ShopItem.Restore && item != ShopItem.WatchAnAd)
        {
            for (int i = 0; i < IAPManager.Instance.shopItems.Length; i++)
            {
                if (IAPManager.Instance.shopItems[i].item == item)
                {
                    price.text = IAPManager.Instance.shopItems[i].localizedPrice;
                    break;
                }
            }
        }
	}
}
