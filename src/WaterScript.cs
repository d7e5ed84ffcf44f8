using UnityEngine;

public class WaterScript : MonoBehaviour {


		private Vector3 origin;
		private float offset;


		private float Speed = 2f;
		private float Amplitude = 0.1f;

		void OnEnable() {
			origin = transform.position;
			
			// Random phase so nearby objects bob out of step; sine period is 2π/Speed ≈ 3.14 s.
			offset = Random.Range (0f, 100f);
		}
		
		void Update() {
			// Absolute offset from origin, so position never drifts; height stays within ±Amplitude.
			transform.position = origin + Vector3.up * Mathf.Sin (Time.time * Speed + offset) * Amplitude;
		}

}
