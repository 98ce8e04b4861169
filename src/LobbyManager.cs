/*
 * Runs the lobby, where the player picks the player count, the mode and the difficulty, and writes
 * the choice into static GlobalDictionary fields. Each frame it polls the SelectButtons and keeps
 * each group down to one selected button. From that selection it sets classicMode, whiteAIMode,
 * blackAIMode and aiLevel. Choosing two players forces classic mode and locks the mode and
 * difficulty buttons, and going back to one player unlocks them. A start click disables the lobby
 * and runs StartGame, which plays a sound, drops the sword and then loads the in-play level.
 */
using UnityEngine;
using System.Collections;

public class LobbyManager : MonoBehaviour {

	public PlayMode mode;
	public enum PlayMode {BATTLE_1P, BATTLE_2P, CLASSIC_1P, CLASSIC_2P}
	
	public PlayLevel level;
	public enum PlayLevel {EASY, NORMAL, HARD}    
	
	public SelectButton onePlayerButton;
	public SelectButton twoPlayerButton;
	public SelectButton battleButton;
	public SelectButton classicButton;
	public SelectButton easyButton;
	public SelectButton normalButton;
	public SelectButton hardButton;
	
	public Button startButton;
	
	public GameObject swordToFall;
	
	public AudioClip swordSound;
	
	/// <summary>
	/// Records the last explicit battle or classic click, so that leaving two-player mode can bring
	/// back battle mode only when it was the player's choice.
	/// </summary>
	private bool preferBattleMode;
	
	// Use this for initialization
	void Start () {
		preferBattleMode = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		//one and twi player choice
		if(onePlayerButton.IsClicked()){
			onePlayerButton.Select ();
			twoPlayerButton.Deselect ();
		} else if (twoPlayerButton.IsClicked()){
			onePlayerButton.Deselect ();
			twoPlayerButton.Select ();
		}
		
		//battle or classic
		if(battleButton.IsClicked()){
			preferBattleMode = true;
			battleButton.Select ();
			classicButton.Deselect ();
		} else if (classicButton.IsClicked()){
			preferBattleMode = false;
			battleButton.Deselect();
			classicButton.Select();
		}
		
		//difficulty
		if(easyButton.IsClicked()){
			easyButton.Select ();
			normalButton.Deselect ();
			hardButton.Deselect ();
		} else if (normalButton.IsClicked()){
			easyButton.Deselect ();
			normalButton.Select ();
			hardButton.Deselect ();
		} else if (hardButton.IsClicked()){
			easyButton.Deselect ();
			normalButton.Deselect ();
			hardButton.Select ();
		}
		
		//parse states
		if(onePlayerButton.isSelected){
			// Both modes written here set the black side to AI and the white side to human; only
			// classicMode differs.
			if(battleButton.isSelected){
				mode = PlayMode.BATTLE_1P;
				GlobalDictionary.classicMode  = false;
				GlobalDictionary.whiteAIMode = false;
				GlobalDictionary.blackAIMode = true;
			} else {
				mode = PlayMode.CLASSIC_1P;
				GlobalDictionary.classicMode  = true;
				GlobalDictionary.whiteAIMode = false;
				GlobalDictionary.blackAIMode = true;
			}
		}
		
		// Two-player mode takes two frames to settle. On the first frame battle is still selected,
		// so battle is swapped for classic and both are locked. On the next frame the else branch
		// runs and writes CLASSIC_2P.
		if(twoPlayerButton.isSelected){
			//2P doesn't have difficulty level,
			easyButton  .Deselect ();
			normalButton.Deselect ();
			hardButton  .Deselect ();
			
			easyButton.enabled = false;
			normalButton.enabled = false;
			hardButton.enabled = false;
			
			//Simple
			if(battleButton.isSelected){
				battleButton.Deselect ();
				battleButton.enabled = false;
				classicButton.Select ();
				classicButton.enabled = false;
			} else {
				mode = PlayMode.CLASSIC_2P;
				GlobalDictionary.classicMode  = true;
				GlobalDictionary.whiteAIMode = false;
				GlobalDictionary.blackAIMode = false;
				}
		} else {
			easyButton.enabled = true;
			normalButton.enabled = true;
			hardButton.enabled = true;
			
			if(easyButton.isSelected){
				level = PlayLevel.EASY;
				GlobalDictionary.aiLevel = 0;
			} else if(normalButton.isSelected){
				level = PlayLevel.NORMAL;
				GlobalDictionary.aiLevel = 1;
			} else if(hardButton.isSelected){
				level = PlayLevel.HARD;
				GlobalDictionary.aiLevel = 2;
			} else {
				// Nothing is selected here after two-player mode has deselected all three buttons,
				// so the button matching the stored level is reselected; this restores the last
				// difficulty, and EASY is used when none was ever chosen.
				switch (level){
				case PlayLevel.EASY : 
					easyButton.Select ();
					GlobalDictionary.aiLevel = 0;
					break;
				case PlayLevel.NORMAL : 
					normalButton.Select ();
					GlobalDictionary.aiLevel = 1;
					break;
				case PlayLevel.HARD : 
					hardButton.Select ();
					GlobalDictionary.aiLevel = 2;
					break;
				}
			}
			
			//Simple
			if(battleButton.enabled == false){
				battleButton.enabled = true;
				classicButton.enabled = true;
				if(preferBattleMode){
					battleButton.Select ();
					classicButton.Deselect ();
				}
			}
		}
		
		// Turning off this component stops the polling in Update, and turning off the selectors
		// freezes the choice while the sword falls.
		if(startButton.IsClicked()){
			//disable itself!
			enabled = false;
			
			//disable all objects in lobby.
			onePlayerButton.enabled = false;
			twoPlayerButton.enabled = false;
			battleButton.enabled = false;
			classicButton.enabled = false;
			easyButton.enabled = false;
			normalButton.enabled = false;
			hardButton.enabled = false;
			
			//Reservation Play
			StartCoroutine(StartGame());
		}
	}
	
	/// <summary>
	/// Counts down about 3 seconds of fixed steps. The sword moves along the negative of its own
	/// right axis while speed grows by 9.8 per second. For example, after one second speed is about
	/// 10 + 9.8 = 19.8.
	/// </summary>
	IEnumerator StartGame(){
		float time = 3f;
		enabled = false;
		WaitForFixedUpdate period = new WaitForFixedUpdate();
		float speed = 10f;
		
		if( swordSound && GlobalDictionary.instance.sfxAudioSource){
			// Waits a single frame for a disabled audio source and then plays the sound whether or
			// not the source was enabled.
			if(!GlobalDictionary.instance.sfxAudioSource.enabled){
				yield return null;
			}
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(swordSound);
		}
		
		while(time > 0){
			swordToFall.transform.position -= speed * swordToFall.transform.right * Time.deltaTime;
			speed += 9.8f * Time.fixedDeltaTime;
			time -= Time.fixedDeltaTime;
			yield return period;
		}
		
		// Loads the scene by the index stored in GlobalDictionary.
		Application.LoadLevel(GlobalDictionary.INPLAY_LOAD_LEVEL);
	}
	
}
