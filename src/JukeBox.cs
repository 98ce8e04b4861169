/*
 * Crossfades background music between two audio sources. Each Play method loads its clip on the
 * idle speaker at zero volume and starts Overlap. Overlap raises the idle speaker while lowering
 * currentSpeaker, then swaps currentSpeaker and stops the old one. StopAllCoroutines at the start
 * of each call cancels any fade still running, so a new request takes over mid-fade. Each frame,
 * Update copies the static volumes from GlobalDictionary into the active speaker and into the
 * GUIRoot and GlobalDictionary audio.
 */
using UnityEngine;
using System.Collections;

public class JukeBox : MonoBehaviour {

	public AudioSource speakerA;
	public AudioSource speakerB;
	public AudioSource currentSpeaker;
	
	public float	   bgmVolume = 0.5f;
	public float       overlapSpeed = 1.0f;
	
	// Use this for initialization
	void Awake () {
	    currentSpeaker = speakerA;
		if( Application.loadedLevel == GlobalDictionary.OPENING_LOAD_LEVEL )
			PlayOpeningBGM();
	
		// This runs after PlayOpeningBGM has already started Overlap. That coroutine's first step,
		// taken immediately, still uses the inspector value of bgmVolume; later steps use this
		// one.
		bgmVolume = GlobalDictionary.bgmVolume;
		
		// Just for setting first time.
		if( GUIRoot.instance )
		{
			GUIRoot.instance.audio.volume = GlobalDictionary.sfxVolume;
			GlobalDictionary.instance.audio.volume = GlobalDictionary.sfxVolume;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Global Dictionary will use to setting this value.
		if( bgmVolume != GlobalDictionary.bgmVolume )
		{
			bgmVolume = GlobalDictionary.bgmVolume;
			// Only the active speaker is set here; a running Overlap picks up the new value on its
			// next step because it reads bgmVolume each time.
			currentSpeaker.volume = bgmVolume;
		}
		
		if( GUIRoot.instance )
		{
			GUIRoot.instance.audio.volume = GlobalDictionary.sfxVolume;
			GlobalDictionary.instance.audio.volume = GlobalDictionary.sfxVolume;
		}
	}
	
	//	Play the opening BGM.
	public void PlayOpeningBGM(){
		Debug.Log( "PlayOpeningBGM" );
		this.StopAllCoroutines();
		
		if( currentSpeaker == speakerA )
		{
			speakerB.clip = GlobalDictionary.instance.openingBGM;
			speakerB.volume = 0.0f;
			speakerB.Play();
			StartCoroutine( Overlap() );
		}
		else
		{
			speakerA.clip = GlobalDictionary.instance.openingBGM;
			speakerA.volume = 0.0f;
			speakerA.Play();
			StartCoroutine( Overlap() );
		}
	}
	
	//	Play the chess phase BGM once battle over.
	public void PlayChessBGM(){
		Debug.Log( "PlayChessBGM : " + GlobalDictionary.instance.chessBGM );
		this.StopAllCoroutines();
		
		if( currentSpeaker == speakerA )
		{
			speakerB.clip = GlobalDictionary.instance.chessBGM;
			speakerB.volume = 0.0f;
			speakerB.Play();
			StartCoroutine( Overlap() );
		}
		else
		{
			speakerA.clip = GlobalDictionary.instance.chessBGM;
			speakerA.volume = 0.0f;
			speakerA.Play();
			StartCoroutine( Overlap() );
		}
	}
	
	//	Play the Battle phase BGM.	
	public void PlayBattleBGM(){
		Debug.Log( "PlayBattleBGM" );
		this.StopAllCoroutines();
		
		if( currentSpeaker == speakerA )
		{
			speakerB.clip = GlobalDictionary.instance.battleBGM;
			speakerB.volume = 0.0f;
			speakerB.Play();
			StartCoroutine( Overlap() );
		}
		else
		{
			speakerA.clip = GlobalDictionary.instance.battleBGM;
			speakerA.volume = 0.0f;
			speakerA.Play();
			StartCoroutine( Overlap() );
		}
	}
	
	// Stop whole BGM.
	public void StopBGM(){
		Debug.Log("StopBGM");
		this.StopAllCoroutines();
		StartCoroutine( FadeOut() );
	}
	
	//	New approahc to overlap two bgm tracks.
	IEnumerator Overlap()
	{
		float phase = 0;
		// With overlapSpeed 1, phase rises 0.1 every 0.1 seconds, so the crossfade takes about one
		// second in ten steps; overlapSpeed 2 halves that.
		while( phase < 1.0f )
		{
			if( currentSpeaker == speakerA )
			{
				speakerB.volume = phase * bgmVolume;
				speakerA.volume = (1-phase) * bgmVolume;
			}
			else
			{
				speakerA.volume = phase * bgmVolume;
				speakerB.volume = (1-phase) * bgmVolume;
			}
			phase += overlapSpeed * 0.1f;
			
			yield return new WaitForSeconds(0.1f);
		}
		// Volumes are set exactly after the loop, since float steps can leave phase short of or
		// past 1.
		if( currentSpeaker == speakerA )
		{
			speakerB.volume = bgmVolume;
			speakerA.volume = 0;
			currentSpeaker = speakerB;
			speakerA.Stop();
		}
		else
		{
			speakerA.volume = bgmVolume;
			speakerB.volume = 0;
			currentSpeaker = speakerA;
			speakerB.Stop();
		}
	}
	
	IEnumerator FadeOut()
	{
		float phase = 0;
		while( phase < 1.0f )
		{
			speakerB.volume = (1-phase) * bgmVolume;
			speakerA.volume = (1-phase) * bgmVolume;
			phase += overlapSpeed * 0.1f;
			
			yield return new WaitForSeconds(0.1f);
		}
		
		speakerB.volume = 0;
		speakerA.volume = 0;
		// Both speakers fade together, and currentSpeaker is reset to speakerA, so the next Play
		// call fades in on speakerB.
		currentSpeaker = speakerA;
		speakerA.Stop();
		speakerB.Stop();
	}
}
