/*
 * Pages the shop items three per page, activating only those on the shown page, and displays the
 * player's glory points.
 */
using UnityEngine;

public class ShopTable : UITable, Refreshable
{
	public GameObject[] shopItems;
	public TextMesh gloryPoints;

	public void OnEnable(){
		gloryPoints.text = string.Empty +  ApplicationManager.GloryPoints;
		UpdateTable (0);
	}

	public void Refresh(){
		int p = currentPage;
		// Page -1 gives startIndex -3, so no item qualifies and all are deactivated. Reactivating
		// page p then reruns each cell's OnEnable, refreshing prices and disabled state.
		UpdateTable (-1);
		UpdateTable (p);
		gloryPoints.text = string.Empty +  ApplicationManager.GloryPoints;
	}

	public override void UpdateTable (int page)
	{
		UpdatePageButtons (page);
		// For example, page 1 gives startIndex 3, so items 3, 4 and 5 are active.
		int startIndex = page * PageSize;
		for (int i = 0; i < shopItems.Length; i++) {
			shopItems[i].SetActive( i >= startIndex && i < startIndex + PageSize);
		}
	}

	public override int NumberOfItems {
		get {
			return shopItems.Length;
		}
	}

	public override int PageSize {
		get {
			return 3;
		}
	}
}
