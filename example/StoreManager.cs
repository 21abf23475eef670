using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The "Store Manager" resource as Unity keeps it: a prefab with the IAPManager and its shop items,
/// out of the running world until IAPManager.Instance makes its copy.
/// </summary>
public static class StoreManager
{
	public static void Register() {
		var holder = new GameObject("Resources");
		holder.SetActive(false);
		var prefab = new GameObject("Store Manager");
		prefab.transform.parent = holder.transform;
		IAPManager manager = prefab.AddComponent<IAPManager>();
		manager.shopItems = new[] {
			Item(ShopItem.GloryPoints20, ProductType.Consumable, "glory20"),
			Item(ShopItem.GloryPoints50, ProductType.Consumable, "glory50"),
			Item(ShopItem.GloryPoints100, ProductType.Consumable, "glory100"),
			Item(ShopItem.GloryPoints200, ProductType.Consumable, "glory200"),
			Item(ShopItem.RemoveAds, ProductType.NonConsumable, "removeads"),
		};
		Engine.RegisterResource("Store Manager", prefab);
	}

	static IAPManager.ShopItemClass Item(ShopItem item, ProductType type, string id) {
		return new IAPManager.ShopItemClass { item = item, type = type, appleID = id, localizedPrice = string.Empty };
	}
}
