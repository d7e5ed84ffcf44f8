// Stand-in for the iTween tweening plug-in: ScaleTo really tweens a GameObject's localScale over
// the given time, on unscaled time when asked.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBack, easeOutBack }

	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;
	EaseType ease;
	bool unscaled;

	/// <summary>
	/// Pairs of name and value.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = (Vector3)args["scale"];
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1;
		// Without an easetype this stub eases linearly, unlike iTween, whose default ease is
		// easeOutExpo.
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.unscaled = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
	}

	static float Ease(EaseType ease, float t)
	{
		const float c1 = 1.70158f;
		const float c3 = c1 + 1;
		switch (ease)
		{
			case EaseType.easeInBack:
				return c3 * t * t * t - c1 * t * t;
			case EaseType.easeOutBack:
				return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
			default:
				return t;
		}
	}

	void Update()
	{
		elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		float e = Ease(ease, t);
		transform.localScale = from + (to - from) * e;
		if (t >= 1)
			Destroy(this);
	}
}
