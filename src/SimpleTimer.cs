using UnityEngine;

/// <summary>
/// Stopwatch on the game clock: Start() marks the moment, GetCurrentTime() gives the seconds since.
/// </summary>
public class SimpleTimer : MonoBehaviour {
	
	private float startTime_;
	
	public void Start(){
		startTime_ = Time.time;
	}
	
	public float GetCurrentTime(){
		return Time.time - startTime_;
	}
}
