// Stand-in for Unity UI (not the real library): canvas texts and images that keep what is set.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite { get; set; }
	}
}
