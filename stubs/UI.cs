// Stand-in for UnityEngine.UI (Graphic, Text, Image, Selectable) and UnityEngine.EventSystems
// (EventSystem): colours, texts and the selected control. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { }

	public class Selectable : Behaviour
	{
		public void Select()
		{
			if (EventSystem.current) EventSystem.current.currentSelectedGameObject = gameObject;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		public GameObject currentSelectedGameObject { get; internal set; }
		void OnEnable() => current = this;
	}
}
