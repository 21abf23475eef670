/*
 * Paging base for tables. Subclasses supply the item count, page size and how to show a page. This
 * class tracks the current page, writes the page label and disables page buttons at either end.
 */
using UnityEngine;

public abstract class UITable : MonoBehaviour {

    internal int currentPage;
	public TextMesh pageText;
	public UITableChangePageButton nextPage;
	public UITableChangePageButton prevPage;

	public abstract void UpdateTable(int page);
    public abstract int NumberOfItems { get; }
    public abstract int PageSize { get; }

	internal void UpdatePageButtons(int page){
		currentPage = page;
		// Rounds up: 7 items at 3 per page gives 6/3+1 = 3 pages, and 6 items gives 5/3+1 = 2.
		// Zero items still gives 1 page.
		int numberOfPages = (NumberOfItems  - 1)/PageSize + 1;
		// With one page the label is hidden and both buttons keep their previous disabled state.
		if (numberOfPages == 1) {
			pageText.gameObject.SetActive(false);
			return;
		}
		pageText.gameObject.SetActive(true);
		pageText.text = (page + 1) + "/" + (numberOfPages);
		nextPage.Disabled = ( page + 1 == numberOfPages );
		prevPage.Disabled = ( page == 0 );
	}

	/// <summary>
	/// No range check is done here; stopping at either end relies on the change-page buttons being
	/// disabled there.
	/// </summary>
	public void ChangePage(UITableChangePageButton.Type type){
		if (type == UITableChangePageButton.Type.Next) {
			UpdateTable(currentPage + 1);
		}else{
			UpdateTable(currentPage - 1);
		}
	}
}
