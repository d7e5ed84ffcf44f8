// Stand-in for Unity's UI package (UnityEngine.UI) and its events (UnityEngine.Events): Text,
// Image with its cross-fade, and Button's click event.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized]
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		float target = 1;
		float speed;
		bool unscaled;

		/// <summary>
		/// The alpha shown now, as the cross-fade has moved it; for the host to print.
		/// </summary>
		public float alpha { get; private set; } = 1;

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			target = alpha;
			unscaled = ignoreTimeScale;
			speed = duration <= 0 ? 0 : Math.Abs(alpha - this.alpha) / duration;
			if (duration <= 0)
				this.alpha = alpha;
		}

		void Update()
		{
			float step = speed * (unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			alpha = Math.Abs(target - alpha) <= step ? target : alpha + Math.Sign(target - alpha) * step;
		}
	}

	public class Button : Behaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
