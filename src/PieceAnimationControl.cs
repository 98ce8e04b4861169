/*
 * Plays a piece's idle, ready, move and die clips on its object's legacy Animation component and
 * times matching sound effects through GlobalDictionary's shared sfx audio source. Each Play
 * method does nothing when its clip or the Animation is missing and does not restart a clip that
 * is already playing. Sounds start after a per-clip delay inside a coroutine, which Stop cancels
 * along with the animation and the audio.
 */
using UnityEngine;
using System.Collections;

public class PieceAnimationControl : MonoBehaviour {

	// Basic Animation Control
	public AnimationClip idle;
	public AnimationClip ready;
	public AnimationClip move;
	public AnimationClip die;

	public float readySoundDelay;
	public AudioClip readySound;

	public float moveSoundDelay;
	public AudioClip moveSound;

	public float dieSoundDelay;
	public AudioClip dieSound;


	public bool moveRange;
	public float movingSpeed = 2;



	void Start () {
		PlayIdle();
	}

	// Directing Animation

	public virtual void PlayIdle () {

		if(animation && idle){
			
			animation.CrossFade(idle.name, 0.5f);
		}
	}

	public virtual void PlayReady () {

		if(ready && animation){
			if(!animation.IsPlaying(ready.name)) {
				
				animation.CrossFade(ready.name);
				// Ready returns to idle afterwards with a half-second blend.
				animation.CrossFadeQueued(idle.name, 0.5f);
				
				if(readySound){
					StartCoroutine(PlaySound(readySound, readySoundDelay, true));
				}
			}
		}
	}

	public virtual void PlayMove () {
		
		
		if(move && animation){
			if(!animation.IsPlaying(move.name)) {
				
				animation.CrossFade(move.name);
				
				if(moveSound){
					StartCoroutine(PlaySound(moveSound, moveSoundDelay, true));
				}
			}
		}
	}


	public virtual void PlayDie () {

		if(die && animation){
			if(!animation.IsPlaying(die.name)) {
				
				animation.CrossFade(die.name);
				
				if(dieSound){
					StartCoroutine(PlaySound(dieSound, dieSoundDelay, true));
				}
			}
		}
	}
	
	public void Stop(){
		
		// Drops any sound still waiting on its delay.
		StopAllCoroutines();
		
		if(animation && animation.isPlaying){
			animation.Stop();
		}
		
		if(GlobalDictionary.instance.sfxAudioSource && GlobalDictionary.instance.sfxAudioSource.isPlaying){
			GlobalDictionary.instance.sfxAudioSource.Stop();
		}
	}
	
	/// <summary>
	/// All pieces share one audio source, so a new sound first stops whatever is playing. One-shots
	/// play through PlayOneShot with looping off; other clips become the source's looping clip.
	/// </summary>
	protected IEnumerator PlaySound(AudioClip clip, float time, bool isOneShot){
		
		yield return new WaitForSeconds(time);
		
		AudioSource audio = GlobalDictionary.instance.sfxAudioSource;
		
		if(audio){

			audio.loop = !isOneShot;

			if(audio.isPlaying){
				audio.Stop();
			}
			if(!audio.isPlaying){

				audio.volume = GlobalDictionary.sfxVolume;

				if(isOneShot){
					audio.PlayOneShot(clip);
				}
				else{
					audio.clip = clip;
					audio.Play();
				}
			}
		}
	}

}
