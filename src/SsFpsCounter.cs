/*
 * Measures the frame rate in real time. Update counts frames and, once more than 0.5 s has passed,
 * divides the count by the elapsed seconds. OnGUI shows that rate with two decimals.
 */
using UnityEngine;

public class SsFpsCounter : MonoBehaviour {
	private double lastInterval;
	private int frames;
	private float fps;

	private float updateInterval = 0.5f;

	public void Start() {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	public void OnGUI() {
		GUILayout.Label("" + fps.ToString("f2"));
	}
	
	public void Update() {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
