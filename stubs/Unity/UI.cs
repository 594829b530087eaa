// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events,
// UnityEngine.Networking, UnityEngine.SceneManagement): UI components that keep their values, pointer events,
// UnityEvent. Nothing is laid out or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Sprite() { }
	}

	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleRight }

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Listeners in the order added. Instantiate copies them to the copy's event, re-binding a method of an
	/// object inside the copied hierarchy to that object's copy (as a listener wired in the editor would be).</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();
		internal void Add(Delegate d) { if (d != null) calls.Add(d); }

		internal UnityEventBase CloneRemapped(Func<Delegate, Delegate> remap)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate d in calls) copy.calls.Add(remap(d));
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { foreach (Delegate d in calls.ToArray()) ((UnityAction)d)(); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components: overridable messages and IsActive (active and enabled).</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1 }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public InputButton button { get; set; }
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>A plain MonoBehaviour: a single local, unnetworked player. Nothing calls the start handlers on its own.</summary>
	public class NetworkBehaviour : MonoBehaviour
	{
		public virtual void OnStartServer() { }
		public virtual void OnStartClient() { }
	}
}

namespace UnityEngine.SceneManagement
{
	// Placeholder: the game imports this namespace and uses none of it (scenes load through Application).
	internal static class SceneManagementPlaceholder { }
}
