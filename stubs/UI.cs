// Stand-in for the Unity engine's UI components, not the engine: plain state only. See README.md.
namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text = string.Empty;
	}
}
