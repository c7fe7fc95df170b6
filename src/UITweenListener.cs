/*
 * Tracks whether each of five tween kinds (position, rotation, scale, color and alpha) is
 * finished, with one boolean flag per kind. A Start call clears that kind's flag. The matching
 * OnFinish event or Cancel call sets it again, and the IsFinished query reads it. Update does
 * nothing, so the flags change only through these calls.
 */
using UnityEngine;

public class UITweenListener : Task {
	/// <summary>
	/// Every flag starts true, so each IsFinished query returns true before any Start call.
	/// </summary>
	bool f_finishedTweenPosition = true;
	bool f_finishedTweenRotation = true;
	bool f_finishedTweenScale = true;
	bool f_finishedTweenColor = true;
	bool f_finishedTweenAlpha = true;
				
	public UITweenListener () {
	}
	
	//-------------------------------------------------
    // overrides
    //-------------------------------------------------
    
	protected void Update () {
		
	}
	
	//-------------------------------------------------
	// Events
	//-------------------------------------------------
    
    public void OnFinishTweenPosition () {
		// Sets the same flag as CancelTweenPosition, so a query cannot tell a tween that finished
		// from one that was cancelled.
		this.f_finishedTweenPosition = true;
    }    
	
	public void OnFinishTweenRotation () {
		this.f_finishedTweenRotation = true;
	}
    
    public void OnFinishTweenScale () {
		this.f_finishedTweenScale = true;
    }
    
    public void OnFinishTweenColor () {
		this.f_finishedTweenColor = true;
    }    
    
	public void OnFinishTweenAlpha () {
		this.f_finishedTweenAlpha = true;
    }    
    
	//-------------------------------------------------
	// Command functions
	//-------------------------------------------------    
	    
    public void StartTweenPosition () {
    	// Only marks the tween as running. IsFinishedTweenPosition stays false until
    	// OnFinishTweenPosition or CancelTweenPosition is called.
    	this.f_finishedTweenPosition = false;
    }    
    
    public void CancelTweenPosition () {
    	this.f_finishedTweenPosition = true;
    }    
    
	public bool IsFinishedTweenPosition () {
		return this.f_finishedTweenPosition;
	}    
    
    //-------------------------------------------------
    
	public void StartTweenRotation () {
		this.f_finishedTweenRotation = false;
	}    

	public void CancelTweenRotation () {
		this.f_finishedTweenRotation = true;
	}    

	public bool IsFinishedTweenRotation () {
		return this.f_finishedTweenRotation;
	}    
    
    //-------------------------------------------------
    
    public void StartTweenScale () {
    	this.f_finishedTweenScale = false;
    }

	public void CancelTweenScale () {
		this.f_finishedTweenScale = true;
	}  

	public bool IsFinishedTweenScale () {
		return this.f_finishedTweenScale;
	}    
    
    //-------------------------------------------------
    
    public void StartTweenColor () {
    	this.f_finishedTweenColor = false;
    }   
    
	public void CancelTweenColor () {
		this.f_finishedTweenColor = true;
	}  
    
	public bool IsFinishedTweenColor () {
		return this.f_finishedTweenColor;
	}    
    
    //-------------------------------------------------
    
    public void StartTweenAlpha () {
    	// The flags are booleans, not counts. After two Start calls, the first finish event or
    	// Cancel call sets the flag back to true.
    	this.f_finishedTweenAlpha = false;
    }
    
	public void CancelTweenAlpha () {
		this.f_finishedTweenAlpha = true;
	}   

	public bool IsFinishedTweenAlpha () {
		return this.f_finishedTweenAlpha;
	}   
    
    //-------------------------------------------------
}
