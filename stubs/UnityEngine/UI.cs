// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the graphics,
// buttons and toggles that the scripts use. Nothing is drawn; a graphic keeps its colour and the alpha it is drawn with.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }

		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		[NonSerialized] float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeDuration;

		// The alpha it is drawn with: CrossFadeAlpha fades this, not color, as Unity's canvas renderer does.
		internal float drawnAlpha
		{
			get
			{
				if (fadeDuration <= 0f)
					return fadeTo;
				return Mathf.Lerp(fadeFrom, fadeTo, (EngineHost.unscaledTime - fadeStart) / fadeDuration);
			}
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = drawnAlpha;
			fadeTo = alpha;
			fadeStart = EngineHost.unscaledTime;
			fadeDuration = duration;
		}

		public void SetVerticesDirty() { }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;

		protected override void Awake() { }
	}

	public class Image : Graphic
	{
	}

	public class RawImage : Graphic
	{
	}

	public class Button : UIBehaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : UIBehaviour
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn = true;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public abstract class BaseVertexEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }

		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}
