// Stand-in for the Unity engine's Animator and its controller asset: parameters lead to named
// states that last a set time, on scaled or unscaled time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
	}

	/// <summary>
	/// Stands in for the controller asset the host sets up: a trigger plays a state for its
	/// length, a bool holds its state while true; then the default state returns.
	/// </summary>
	public class AnimatorController
	{
		public string defaultState = "Idle";
		internal readonly Dictionary<int, (string state, float length)> triggers = new Dictionary<int, (string, float)>();
		internal readonly Dictionary<int, string> bools = new Dictionary<int, string>();

		public AnimatorController Trigger(string parameter, string state, float length)
		{
			triggers[Animator.StringToHash(parameter)] = (state, length);
			return this;
		}

		public AnimatorController Bool(string parameter, string state)
		{
			bools[Animator.StringToHash(parameter)] = state;
			return this;
		}
	}

	public class Animator : Behaviour
	{
		public AnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode;
		string state;
		float stateTime;
		float stateLength = float.PositiveInfinity;
		int heldBool;
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		/// <summary>
		/// The state playing now, for the host to print.
		/// </summary>
		public string CurrentState { get { return state ?? runtimeAnimatorController?.defaultState ?? string.Empty; } }

		/// <summary>
		/// FNV-1a, stable from run to run.
		/// </summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		void Play(string name, float length)
		{
			state = name;
			stateTime = 0;
			stateLength = length;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		public void SetTrigger(int id)
		{
			if (runtimeAnimatorController != null && runtimeAnimatorController.triggers.TryGetValue(id, out var t))
			{
				heldBool = 0;
				Play(t.state, t.length);
			}
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

		public void SetBool(int id, bool value)
		{
			if (runtimeAnimatorController == null || !runtimeAnimatorController.bools.TryGetValue(id, out string s))
				return;
			if (value)
			{
				heldBool = id;
				Play(s, float.PositiveInfinity);
			}
			else if (heldBool == id)
			{
				heldBool = 0;
				state = null;
			}
		}

		/// <summary>
		/// Moves toward value, a deltaTime/dampTime share of the way at each call.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			floats.TryGetValue(StringToHash(name), out float current);
			floats[StringToHash(name)] = dampTime <= 0 ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { shortNameHash = StringToHash(CurrentState) };
		}

		void Update()
		{
			stateTime += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (state != null && stateTime >= stateLength)
				state = null;
		}
	}
}
