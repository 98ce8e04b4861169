using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a spell animation and flies a projectile from spawnPoint to a piece, with optional launch,
/// flight, hit and explosion effects.
/// </summary>
public class RangeActionHandler : MonoBehaviour {
	
	public GameObject launchEffect;
	public Transform spawnPoint;
	public GameObject fireBall;
	public GameObject explosionEffect;
	
	public AudioClip flyingSound;
	public AudioClip hitSound;
	
	public AnimationClip spell;
	
	public float speed 		= 0.5f;
	public float fireDelay 	= 0.5f;
	
	// Use this for initialization
	void Awake () {
		if(!spawnPoint){
			Debug.LogError ("RangeActionHandler ERROR : " + gameObject + " : spawnPoint is null.");
		} 
		if(!fireBall){
			Debug.LogError ("RangeActionHandler ERROR : " + gameObject + " : fireBall is null.");
		}
	}
	
	/// <summary>
	/// Returns the expected duration in seconds; with the defaults fireDelay 0.5 and speed 0.5 that
	/// is 0.5 + 2 = 2.5.
	/// </summary>
	public float SpellAttack(Piece target){
		// spell!
		animation.CrossFade(spell.name, 0.3f);
		
		// construct fire vector to destination
		Vector3 destination = target.transform.position + Vector3.up * 0.7f;
		// spawn & fly to destination
		StartCoroutine(SpellShot(destination));
		
		// speed is the fraction of the flight covered per second, so the flight takes 1 / speed
		// seconds; speed must not be zero.
		return fireDelay + (1 / speed);
	}
	
	IEnumerator SpellShot(Vector3 destination){
		
		// delay for animation
		yield return new WaitForSeconds(fireDelay);
		
		// launch ceremony
		if(launchEffect){
			Instantiate(launchEffect, spawnPoint.position, spawnPoint.rotation);
		}
		
		// spawn fire ball
		GameObject bullet = Instantiate(fireBall, spawnPoint.position, spawnPoint.rotation) as GameObject;
		
		// face to destination
		bullet.transform.LookAt(destination);
		
		// play flying sound
		if( flyingSound && GlobalDictionary.instance.sfxAudioSource){
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(flyingSound);
		}
		
		// move bullet~
		float phase = 0f;
		// phase can overshoot 1 on the last frame; the lerp result is pinned to destination right
		// after the loop.
		while (phase < 1f){
			phase += Time.deltaTime * speed;
			// The start point is read each frame from spawnPoint, so the path follows it if the
			// caster moves.
			bullet.transform.position = Vector3.Lerp(spawnPoint.position, destination, phase);
			yield return null;
		}
		
		// done with move, ensure position (maybe redundant)
		bullet.transform.position = destination;
		
		// yield for explosion time
		yield return null;
		
		// play hit sound
		if(hitSound && GlobalDictionary.instance.sfxAudioSource){
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(hitSound);
		}
		
		// spawn explosion effect
		if(explosionEffect){
			Instantiate(explosionEffect, destination, Quaternion.identity);
		}
		
		yield return null;
		
		// destroy bullet
		Destroy (bullet);
	}
	
	/// <summary>
	/// Same shot as SpellAttack, but after the hit the target plays its death animation and the
	/// battle is ended.
	/// </summary>
	public void SuperTelraNexFireShot(Piece target){
		Debug.Log("SuperTelraNexFireShot : target = " + target);
		// spell!
		animation.CrossFade(spell.name, 0.3f);
		
		// construct fire vector to destination
		Vector3 destination = target.transform.position + Vector3.up * 0.7f;
		// spawn & fly to destination
		StartCoroutine(Bang(destination, target));
		
	}
	
	IEnumerator Bang(Vector3 destination, Piece target){
		
		// delay for animation
		yield return new WaitForSeconds(fireDelay);
		
		// launch ceremony
		if(launchEffect){
			Instantiate(launchEffect, spawnPoint.position, spawnPoint.rotation);
		}
		
		// spawn fire ball
		GameObject bullet = Instantiate(fireBall, spawnPoint.position, spawnPoint.rotation) as GameObject;
		
		// face to destination
		bullet.transform.LookAt(destination);
		
		// play flying sound
		if( flyingSound && GlobalDictionary.instance.sfxAudioSource){
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(flyingSound);
		}
		
		// move bullet~
		float phase = 0f;
		while (phase < 1f){
			phase += Time.deltaTime * speed;
			bullet.transform.position = Vector3.Lerp(spawnPoint.position, destination, phase);
			yield return null;
		}
		
		// done with move, ensure position (maybe redundant)
		bullet.transform.position = destination;
		
		// yield for explosion time
		yield return null;
		
		// play hit sound
		if(hitSound && GlobalDictionary.instance.sfxAudioSource){
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(hitSound);
		}
		
		// spawn explosion effect
		if(explosionEffect){
			Instantiate(explosionEffect, destination, Quaternion.identity);
		}
		
		yield return null;
		
		// destroy bullet
		Destroy (bullet);
		
		// ultimate Dancing~ HAHAHAHAHA
		target.animationControl.PlayDie();
		Debug.Log("SuperObretraFireShot : Adios amigo! " + target);
		// Waits the full length of the death clip so the battle only ends after the target has
		// visibly died.
		yield return new WaitForSeconds(target.animationControl.die.length);
		
		// KABOOM!
		GlobalDictionary.instance.battleManager.BattleEnd();
	}
	
}
