using UnityEngine;

public class WaterScript : MonoBehaviour {


		private Vector3 temp;
		private float offset;


		private float Speed = 2f;
		private float Amplitude = 0.1f;

		void OnEnable() {
			temp = transform.position;
			
			// Random phase so nearby objects bob out of step; sine period is 2π/Speed ≈ 3.14 s.
			offset = Random.Range (0f, 100f);
		}
		
		void Update() {
			// Absolute offset from temp, so position never drifts; height stays within ±Amplitude.
			transform.position = temp + Vector3.up * Mathf.Sin (Time.time * Speed + offset) * Amplitude;
		}

}
