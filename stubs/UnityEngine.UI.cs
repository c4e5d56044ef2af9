// Stand-in for Unity's UI (UnityEngine.UI): a Text's string and an Image's colour; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
