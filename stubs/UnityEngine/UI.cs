// Stand-in for Unity's UI, event and event-system types (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems; the Unity engine is not on this machine), plus one placeholder type each for
// UnityEngine.Networking and UnityEngine.SceneManagement, which the code names only in using lines.
// Nothing is drawn; the host delivers pointer events to the handlers itself.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		static Material defaultMaterial;
		Material materialValue;
		public Color color { get; set; } = Color.white;
		/// <summary>The assigned material, or the shared default UI material.</summary>
		public virtual Material material
		{
			get => materialValue ?? (defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default"))));
			set => materialValue = value;
		}
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite { get; set; }
		/// <summary>0..1; values outside are clamped.</summary>
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		/// <summary>Sizes the rect to the sprite's size.</summary>
		public void SetNativeSize()
		{
			if (sprite != null && rectTransform != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listener list. A copy made by Instantiate keeps the listeners, pointed at the copy's own objects
	/// when they belong to the copied tree (as an inspector-wired event would be).
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() => listeners.Clear();
		protected void Add(Delegate d) => listeners.Add(d);
		protected void Remove(Delegate d) => listeners.Remove(d);

		internal void CopyFrom(UnityEventBase source, Func<Object, Object> remap)
		{
			listeners.Clear();
			foreach (Delegate d in source.listeners)
			{
				if (d.Target is Object target && remap(target) != target)
					listeners.Add(Delegate.CreateDelegate(d.GetType(), remap(target), d.Method));
				else
					listeners.Add(d);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in listeners.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
		public bool used { get; private set; }
		public void Use() => used = true;
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
}

namespace UnityEngine.Networking
{
	/// <summary>Placeholder: the code only names this namespace in using lines; no request is ever made.</summary>
	public class UnityWebRequest { }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Placeholder: the code only names this namespace in using lines; there is one scene.</summary>
	public static class SceneManager { }
}
