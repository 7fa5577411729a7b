/*
 * Runs a UI control through Inactive, BringIn, Active and Dismiss states by playing two groups of
 * NGUI tweeners, picked by their tweenGroup number, that it collects in Awake from this object and
 * optionally its children. BringIn and Dismiss start a group, while Update polls until no
 * once-style tween is running and then completes the pending transition and fires
 * OnBringInComplete or OnDismissComplete. The Immediate variants jump straight to a group's end
 * state. Whenever the state is Inactive, LateUpdate disables this component and, if enabled,
 * deactivates the GameObject. Anchors and colliders are switched along with the state so that they
 * match the visible phase.
 */
using UnityEngine;
using System;

[AddComponentMenu("Scripts/UI/ControlStateController")]
public class ControlStateController : MonoBehaviour
{
	/// <summary>
	/// Group numbers are compared with each UITweener's tweenGroup, so the tweeners on the control
	/// must use these values.
	/// </summary>
	public int bringInTweenGroup 		= 2;
	public int dismissTweenGroup 		= 1;
	
	public Action<ControlStateController> OnBringInComplete;
	public Action<ControlStateController> OnDismissComplete;
	
	public bool findTweenersInChildren 		= true;
	
	/// <summary>
	/// When true, this controller activates its GameObject on entry and deactivates it once the
	/// state reaches Inactive.
	/// </summary>
	public bool modifyActiveStateOfTweeners 		= true;
	/// <summary>
	/// Colliders are collected only if this is true when Awake runs, and SetCollidersActive does
	/// nothing when none were collected.
	/// </summary>
	public bool modifyActiveStateOfColliders 		= false;
	public bool modifyActiveStateOfAnchors 			= true;
	
	private UITweener [] tweens;
	private Collider [] colliders;
	private UIAnchor [] anchors;
	
	public enum ControlState { Inactive, BringIn, Active, Dismiss }
	private ControlState state = ControlState.Inactive;
	
	public ControlState  State { get { return state; } }
	
	/// <summary>
	/// True both while dismissing and when fully inactive, so BringIn may interrupt a running
	/// dismissal, while Dismiss is ignored once one has begun.
	/// </summary>
	public bool Dismissed () {
		return state == ControlState.Dismiss || state == ControlState.Inactive;
	}

	// Use this for initialization
	void Awake () {
		// The public methods also call Awake when tweens is still null, so everything they need is
		// gathered here.
		UITweener [] tempComponent = GetComponents<UITweener>();
		UITweener [] childComponents = null;
		if (findTweenersInChildren) {
			childComponents = GetComponentsInChildren<UITweener>(true);
		}
		
		// The array is sized to hold both result sets, and the two loops copy them in one after
		// the other.
		tweens = new UITweener[(tempComponent != null ? tempComponent.Length : 0) + (childComponents != null ? childComponents.Length : 0)];
		int count = 0;
		
		if (tempComponent != null) {
			for (int  i = 0; i < tempComponent.Length; ++i) {
				tweens[count] = tempComponent[i];
				++ count;
			}
		}
		
		if (childComponents != null) {
			for (int i = 0; i < childComponents.Length; ++i) {
				tweens[count] = childComponents[i];
				++ count;
			}
		}
		
		if (tweens != null && state == ControlState.Inactive) {
			foreach (UITweener tween in tweens) {
				if (tween != null && tween.tweenGroup == bringInTweenGroup || tween.tweenGroup == dismissTweenGroup)
					tween.enabled = false;
			}
		}
		
		if(modifyActiveStateOfAnchors){
			anchors = GetComponentsInChildren<UIAnchor>(true);
			
			// The search includes inactive children, whose Awake and Start Unity would not yet
			// have run, so both are called directly.
			for(int i = 0; i < anchors.Length; i++){
				anchors[i].Awake();
				anchors[i].Start();
			}
		}
		
		if(modifyActiveStateOfColliders)
			colliders = GetComponentsInChildren<Collider>(true);
	}
	
	// Update is called once per frame
	void Update () {
		if (tweens != null)
		{
			bool isTweening = false;
			foreach (UITweener t in tweens)
			{
				// Only Once-style tweens are counted, since looping or ping-pong tweens would keep
				// isTweening true forever.
				if (t != null && t.style == UITweener.Style.Once && t.enabled && t.gameObject.activeSelf)
				{
					isTweening = true;
					break;
				}
			}
			
			if (!isTweening)
			{
				if (state == ControlState.Dismiss)
				{
					state = ControlState.Inactive;
					if (this.OnDismissComplete != null) { OnDismissComplete(this); }
				}
				else if (state == ControlState.BringIn)
				{
					// Anchors stay disabled while the bring-in tweens move the control, and they
					// are switched back on only after those tweens finish.
					SetAnchorsActive(true);
					state = ControlState.Active;
					if (this.OnBringInComplete != null) { OnBringInComplete(this); }
				}
			}
		}
	}
	
	void LateUpdate () {
		// Runs after Update, so an Inactive state set during this frame, whether by a finished
		// dismissal or by DismissImmediate, takes effect before the frame ends.
		if (state == ControlState.Inactive)
		{
			if(modifyActiveStateOfTweeners)
				this.gameObject.SetActive(false);
			
			this.enabled = false;
		}
	}
	
	/// <summary>
	/// The state is left unchanged. The direct Update call settles a pending BringIn or Dismiss at
	/// once if none of its tweens are running.
	/// </summary>
	public void Init () {
		this.enabled = true;
		
		if(modifyActiveStateOfTweeners)
			this.gameObject.SetActive(true);
		
		if(tweens == null)
			Awake();
			
		SetAnchorsActive(true);
		this.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
	}
	
	public void BringInImmediate() {
		BringInImmediate(false);
	}
	
	/// <summary>
	/// Tweens are snapped to their end, but the state is set to BringIn rather than Active, so the
	/// next Update finishes the transition and fires OnBringInComplete.
	/// </summary>
	public void BringInImmediate(bool refreshAnchors) {
		this.enabled = true;
		
		if(modifyActiveStateOfTweeners)
			this.gameObject.SetActive(true);
		
		if(tweens == null)
			Awake();
			
		SnapTweenGroup(bringInTweenGroup);
		
		SetAnchorsActive(true);
		SetCollidersActive(true);
		
		if(refreshAnchors)
			RefreshAnchors();
		
		state = ControlState.BringIn;
	}
	
	/// <summary>
	/// The GameObject is not reactivated here. Because the state becomes Inactive, LateUpdate
	/// deactivates it this frame when modifyActiveStateOfTweeners is set.
	/// </summary>
	public void DismissImmediate() {
		this.enabled = true;
		
		if(tweens == null)
			Awake();
			
		SnapTweenGroup(dismissTweenGroup);
		
		SetAnchorsActive(false);
		SetCollidersActive(false);
		
		state = ControlState.Inactive;
		if (this.OnDismissComplete != null) { OnDismissComplete(this); }
	}
	
	public void BringIn () {
		if (!Dismissed()) return;
		
		this.enabled = true;
		
		if(modifyActiveStateOfTweeners)
			this.gameObject.SetActive(true);
		
		if(tweens == null)
			Awake();
			
		StartTweenGroup(bringInTweenGroup);
		
		SetAnchorsActive(false);
		SetCollidersActive(true);
		
		state = ControlState.BringIn;
	}
	
	public void Dismiss () {
		if (Dismissed()) return;
		
		this.enabled = true;
		
		if(tweens == null)
			Awake();
		
		// Stops a bring-in that is still in progress so its tweens don't run alongside the dismiss
		// tweens.
		if (state == ControlState.BringIn)
			DisableTweenGroup(bringInTweenGroup);
		
		StartTweenGroup(dismissTweenGroup);
		
		SetAnchorsActive(false);
		SetCollidersActive(false);
		
		state = ControlState.Dismiss;
	}
	
	private void StartTweenGroup (int group) {
		foreach (UITweener tween in tweens) {
			if (tween != null && tween.tweenGroup == group) {
				tween.Play(true);
				tween.Reset();
			}
		}
	}
	
	/// <summary>
	/// After the reset, Sample(1, true) puts each tween at its final value, and disabling it keeps
	/// Update from treating it as still running.
	/// </summary>
	private void SnapTweenGroup (int group) {
		foreach (UITweener tween in tweens) {
			if (tween != null && tween.tweenGroup == group) {
				tween.Play(false);
				tween.Reset();
				tween.Sample(1.0f, true);
				tween.enabled = false;
			}
		}
	}
	
	public void DisableTweenGroup(int tweenGroup){
		for(int i = 0; i < tweens.Length; i++){
			if(tweens[i] != null && tweens[i].tweenGroup == tweenGroup){
				
				if(tweens[i] != null)
					tweens[i].Reset();
				
				if(tweens[i] != null)
					tweens[i].enabled = false;
			}
		}
	}
	
	private void SetAnchorsActive(bool active){
		if(modifyActiveStateOfAnchors){
			foreach(UIAnchor anchor in anchors)
			{
				// Make sure the anchor is valid otherwise skip it
				if(anchor == null)
					continue;
	
				anchor.enabled = active;
			}
		}
	}
	
	private void RefreshAnchors(){
		if(modifyActiveStateOfAnchors){
			foreach(UIAnchor anchor in anchors)
			{
				if(anchor == null)
					continue;
					
				anchor.SendMessage("Update");
			}
		}
	}
	
	private void SetCollidersActive(bool active){
		if(colliders != null){
			for(int i = 0; i < colliders.Length; i++){
				if(colliders[i] != null)
					colliders[i].enabled = active;
			}
		}
	}
}
