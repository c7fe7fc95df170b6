/*
 * Keeps the latest slider value and a changed flag. OnSliderChange sets the flag and Update clears
 * it, so IsVolumeChanged reports only changes made since Update last ran.
 */
using UnityEngine;

public class UISliderListener : Task {
	bool f_changed = false;
	/// <summary>
	/// Starts at 1.0, so GetSliderVolume returns 1.0 until OnSliderChange is first called.
	/// </summary>
	float f_sliderVolme = 1.0f;
	
	public UISliderListener () {
	}
	
	//-------------------------------------------------
    // overrides
    //-------------------------------------------------
    
	protected void Update () {
		f_changed = false;
	}
	
	//-------------------------------------------------
	// Events
	//-------------------------------------------------
	    
	public bool IsVolumeChanged() {
		return this.f_changed;
	}
	
	public void OnSliderChange(float volume) {
		this.f_changed = true;
		this.f_sliderVolme = volume;
	}

	public float GetSliderVolume() {
		return this.f_sliderVolme;
	}
}
