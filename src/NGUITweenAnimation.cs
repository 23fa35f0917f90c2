/*
 * Animates a UI object with iTween.ValueTo: STRETCH tweens the local scale and ANCHOR tweens a
 * UIAnchor's relative offset, each through an onupdate callback on this object that receives the
 * current value every frame. Settings come from the public fields; play() runs the tween forward
 * and play(bool) can run a stretch backwards. An optional completion message is sent to target
 * when the tween ends.
 */
using UnityEngine;
using System.Collections;

public class NGUITweenAnimation : MonoBehaviour {
	public NGUITweenAnimationType tweenType;
	public UIAnchor anchor;
	
	public float time;
	public float delay;
	public iTween.EaseType easeType;
	public iTween.LoopType loopType;
	
	public Vector3 stretchFrom;
	public Vector3 stretchTo;
	
	public Vector2 anchorFrom;
	public Vector2 anchorTo;
	
	public string callWhenComplete;
	public GameObject target;
	
	public bool startAutomatically=true;
	
	// Use this for initialization
	void Start () {
		if(startAutomatically)
		{
			play();
		}
	}

	/// <summary>
	/// Only STRETCH acts here: true tweens from stretchFrom to stretchTo, false from stretchTo back
	/// to stretchFrom.
	/// </summary>
	public void play(bool b){
		Hashtable tweenIn=new Hashtable();
		if(tweenType==NGUITweenAnimationType.STRETCH)
		{
			// Scale to stretchTo
			if(b)
			{
				// Factors apply to the scale at call time; e.g. scale (2,2,1) with stretchFrom
				// (0,0,1) and stretchTo (1,1,1) tweens from (0,0,1) to (2,2,1).
				tweenIn.Add("from", new Vector3(
					transform.localScale.x*stretchFrom.x,
					transform.localScale.y*stretchFrom.y,
					transform.localScale.z*stretchFrom.z)
				);
				tweenIn.Add("to", new Vector3(
					transform.localScale.x*stretchTo.x,
					transform.localScale.y*stretchTo.y,
					transform.localScale.z*stretchTo.z)
				);
				tweenIn.Add("time",time);
				tweenIn.Add("delay",delay);
				tweenIn.Add("easetype",easeType);
				tweenIn.Add("looptype",loopType);
				tweenIn.Add("onupdate","OnUpdateStretch");
				tweenIn.Add("onupdatetarget",gameObject);
				// The completion message is registered only when a target is set and the method
				// name is non-empty.
				if(target!=null && callWhenComplete!=string.Empty)
				{
					tweenIn.Add("oncomplete",callWhenComplete);
					tweenIn.Add("oncompleteTarget",target);
				}
				
				iTween.ValueTo(gameObject,tweenIn);
				
				// Jumps to the start scale at once so the old scale is not shown during the delay;
				// from and to were computed above, before this change.
				gameObject.transform.localScale=new Vector3(
					transform.localScale.x*stretchFrom.x,
					transform.localScale.y*stretchFrom.y,
					transform.localScale.z*stretchFrom.z);
			}
			else// Scale back to stretchFrom
			{
				tweenIn.Add("from", new Vector3(
					transform.localScale.x*stretchTo.x,
					transform.localScale.y*stretchTo.y,
					transform.localScale.z*stretchTo.z)
				);
				tweenIn.Add("to", new Vector3(
					transform.localScale.x*stretchFrom.x,
					transform.localScale.y*stretchFrom.y,
					transform.localScale.z*stretchFrom.z)
				);
				tweenIn.Add("time",time);
				tweenIn.Add("delay",delay);
				tweenIn.Add("easetype",easeType);
				tweenIn.Add("looptype",loopType);
				tweenIn.Add("onupdate","OnUpdateStretch");
				tweenIn.Add("onupdatetarget",gameObject);
				if(target!=null && callWhenComplete!=string.Empty)
				{
					tweenIn.Add("oncomplete",callWhenComplete);
					tweenIn.Add("oncompleteTarget",target);
				}
				
				iTween.ValueTo(gameObject,tweenIn);
				
				// Applies the reverse run's start scale at once, as the forward branch does.
				gameObject.transform.localScale=new Vector3(
					transform.localScale.x*stretchTo.x,
					transform.localScale.y*stretchTo.y,
					transform.localScale.z*stretchTo.z);
			}
		}
	}
	
	public void play(){
		Hashtable tweenIn=new Hashtable();
		switch(tweenType)
		{
		case NGUITweenAnimationType.STRETCH:
			tweenIn.Add("from", new Vector3(
				transform.localScale.x*stretchFrom.x,
				transform.localScale.y*stretchFrom.y,
				transform.localScale.z*stretchFrom.z)
			);
			tweenIn.Add("to", new Vector3(
				transform.localScale.x*stretchTo.x,
				transform.localScale.y*stretchTo.y,
				transform.localScale.z*stretchTo.z)
			);
			tweenIn.Add("time",time);
			tweenIn.Add("delay",delay);
			tweenIn.Add("easetype",easeType);
			tweenIn.Add("looptype",loopType);
			tweenIn.Add("onupdate","OnUpdateStretch");
			tweenIn.Add("onupdatetarget",gameObject);
			if(target!=null && callWhenComplete!=string.Empty)
			{
				tweenIn.Add("oncomplete",callWhenComplete);
				tweenIn.Add("oncompleteTarget",target);
			}
			
			iTween.ValueTo(gameObject,tweenIn);
			
			gameObject.transform.localScale=new Vector3(
				transform.localScale.x*stretchFrom.x,
				transform.localScale.y*stretchFrom.y,
				transform.localScale.z*stretchFrom.z);
			break;
		// Anchor values are absolute, unlike the stretch factors, so repeated plays repeat the
		// same motion unless anchorFrom and anchorTo change between runs.
		case NGUITweenAnimationType.ANCHOR:
			tweenIn.Add("from", anchorFrom);
			tweenIn.Add("to", anchorTo);
			tweenIn.Add("time",time);
			tweenIn.Add("delay",delay);
			tweenIn.Add("easetype",easeType);
			tweenIn.Add("looptype",loopType);
			tweenIn.Add("onupdate","OnUpdateAnchor");
			tweenIn.Add("onupdatetarget",gameObject);
			if(target!=null && callWhenComplete!=string.Empty)
			{
				tweenIn.Add("oncomplete",callWhenComplete);
				tweenIn.Add("oncompleteTarget",target);
			}
			iTween.ValueTo(gameObject,tweenIn);
			break;
		}
	}
	
	/// <summary>
	/// Without an anchor the tween still runs but changes nothing.
	/// </summary>
	void OnUpdateAnchor(Vector2 tweenResult){
		if(anchor!=null)
		{
			anchor.relativeOffset=tweenResult;
		}
	}
	
	// update scale
	void OnUpdateStretch(Vector3 newScale){
		transform.localScale=newScale;
	}
}
