/*
 * Manages the option panel and the sound settings. The saved BGM and SFX flags are read from
 * PlayerPrefs once and mapped to GlobalDictionary volumes: BGM becomes 0 or 0.5, and SFX becomes 0
 * or 1. Each frame the option button icon spins and a click shows or hides the panel. While the
 * panel shows, the sound buttons toggle the volumes, save them to PlayerPrefs and refresh the
 * button states.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour {
	
	public GameObject board;
	
	public Button optionButton;
	
	public SimpleRotation optionRotator;
	public SimpleRotation optionRotatorPressed;
	
	public SelectButton sfxButton;
	public SelectButton bgmButton;

	public bool showing;	
	
	/// <summary>
	/// The flag is static, so it outlives scene reloads. Only the first Start reads PlayerPrefs,
	/// and later instances keep the current GlobalDictionary volumes.
	/// </summary>
	public static bool loadInitialData = true;
	
	// Use this for initialization
	void Start () {
		///////////////////
		// LOAD CONFIGURE
		if(loadInitialData){
			//INIT VALUE
			if(PlayerPrefs.GetInt("BGM",1) == 0){
				GlobalDictionary.bgmVolume = 0;
			} else {
				GlobalDictionary.bgmVolume = 0.5f;
			}
			
			//INIT VALUE
			if(PlayerPrefs.GetInt("SFX",1) == 0){
				GlobalDictionary.sfxVolume = 0;
			} else {
				GlobalDictionary.sfxVolume = 1.0f;
			}
			
			loadInitialData = false;
		}
		
		UpdateUI();
		
		Hide ();
	}
	
	// Update is called once per frame
	// First, Option Button Rotation.
	// Second, set Food.. er.. set Background music !async 
	void Update () {
	  // Rotate up to "OptionButton" Sound
		if(optionButton.IsPressed()){
			// Holding the button sets the icon to -1440 degrees, four turns back. After release it
			// climbs 640 degrees per second, which is about 2.25 s, and once it passes 0 it snaps
			// back to 0.
			optionRotator.rotation.z = -1440f;
		} else if(optionRotator.rotation.z <= 0f){
			optionRotator.rotation.z += Time.deltaTime * 640f;
		} else {
			optionRotator.rotation.z = 0f;
		}
		
		// Keeps the pressed-state sprite at the same angle as the normal one.
		optionRotatorPressed.rotation.z = optionRotator.rotation.z;
		
		if(optionButton.IsClicked()){
		  // Turn On/Off Option Panel
			if(showing){
				Hide();
			} else {
				Show ();
			}
			
		}
	  // Mute Sound or BGM~
		if(showing){
			if(bgmButton.IsClicked()){
				// Exactly 0 is the only off value written, so turning sound back on always
				// restores 0.5 rather than an earlier level.
				if(GlobalDictionary.bgmVolume == 0f){
					GlobalDictionary.bgmVolume = 0.5f;
					PlayerPrefs.SetInt("BGM", 1);
				} else {
					GlobalDictionary.bgmVolume = 0.0f;
					PlayerPrefs.SetInt("BGM", 0);
				}
				PlayerPrefs.Save();
			} 
			
			if(sfxButton.IsClicked()){
				if(GlobalDictionary.sfxVolume == 0f){
					GlobalDictionary.sfxVolume = 1.0f;
					PlayerPrefs.SetInt("SFX", 1);
				} else {
					GlobalDictionary.sfxVolume = 0;
					PlayerPrefs.SetInt("SFX", 0);
				}
				PlayerPrefs.Save();
			}
			
			// Runs every frame while the panel shows, so the buttons always reflect the current
			// volumes.
			UpdateUI();
			
		}
			
	}
	
	/// <summary>
	/// The sound buttons are turned off along with the board.
	/// </summary>
	public void Hide(){
		bgmButton.enabled = false;
		sfxButton.enabled = false;
		board.SetActive(false);
		showing = false;
	}
	
	public void Show(){
		bgmButton.enabled = true;
		sfxButton.enabled = true;
		board.SetActive(true);
		showing = true;
	}
	
	void UpdateUI(){
		if(GlobalDictionary.bgmVolume == 0f){
			bgmButton.Deselect ();
		} else {
			bgmButton.Select ();
		}
		
		if(GlobalDictionary.sfxVolume == 0f){
			sfxButton.Deselect ();
		} else {
			sfxButton.Select ();
		}
	}
	
}
