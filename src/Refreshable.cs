/// <summary>
/// Contract for components that can redraw themselves, implemented here by ShopTable.
/// </summary>
public interface Refreshable
{
	void Refresh();
}
