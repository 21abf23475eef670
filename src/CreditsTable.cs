/*
 * While enabled, swaps between two credit pages every five seconds. It reports two items at one
 * per page, so the base class's page buttons follow the page being shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class CreditsTable : UITable {

	public override int NumberOfItems {
		get {return 2;}
	}
	public override int PageSize {
		get {return 1;}
	}

	public GameObject firstPage, secondPage;

	void OnEnable() {
		StartCoroutine(ChangePageCoroutine());
	}

	IEnumerator ChangePageCoroutine() {
		while (true) {
			UpdateTable(0);
			yield return new WaitForSeconds(5);
			UpdateTable(1);
			yield return new WaitForSeconds(5);
		}
	}

	public override void UpdateTable (int page) {
		UpdatePageButtons(page);

		firstPage.SetActive(page == 0);
		// Any page index other than 0 shows the second page.
		secondPage.SetActive(!(page == 0));
	}
}
