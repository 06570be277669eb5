// Stand-in for Unity's UI package (UnityEngine.UI): the two components that the level selection uses.
namespace UnityEngine.UI {
	public class Button : Behaviour {}
	public class Image : Behaviour { public Sprite sprite; }
}
