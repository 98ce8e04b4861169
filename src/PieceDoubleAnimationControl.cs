/*
 * Extends PieceAnimationControl to a model whose motion is split across two Animation components.
 * The first plays the inherited clips and carries the sounds; the second plays its own idle, ready
 * and move clips. Die is not overridden, so PlayDie still uses the base Animation component.
 */
using UnityEngine;

public class PieceDoubleAnimationControl : PieceAnimationControl {

	public Animation animationFisrt;
	public Animation animationSecond;

	public AnimationClip idleSecond;
	public AnimationClip readySecond;
	public AnimationClip moveSecond;

	void Start () {
		PlayIdle();
	}

	// Directing Animation
	
	public override void PlayIdle () {
		
		if(animationFisrt && idle){
			animationFisrt.CrossFade(idle.name);
		}
		if(animationSecond && idleSecond){
			animationSecond.CrossFade(idleSecond.name);
		}
	}
	
	public override void PlayReady () {
		
		if(ready && animationFisrt){
			if(!animationFisrt.IsPlaying(ready.name)) {
				
				animationFisrt.CrossFade(ready.name);
				if(idle){
					animationFisrt.PlayQueued(idle.name);
				}
				
				if(readySound){
					StartCoroutine(PlaySound(readySound, readySoundDelay, true));
				}
			}
		}
		
		// The second component has no already-playing check, so it restarts its ready clip on
		// every call.
		if(animationSecond && readySecond){
			
			animationSecond.CrossFade(readySecond.name);
			if(idleSecond){
				animationSecond.PlayQueued(idleSecond.name);
			}
		}
	}
	
	public override void PlayMove () {
		
		
		if(move && animationFisrt){
			if(!animationFisrt.IsPlaying(move.name)) {
				
				animationFisrt.CrossFade(move.name);
				
				if(moveSound){
					StartCoroutine(PlaySound(moveSound, moveSoundDelay, true));
				}
			}
		}
		
		if(animationSecond && moveSecond){
			
			animationSecond.CrossFade(moveSecond.name);
		}
	}

}
