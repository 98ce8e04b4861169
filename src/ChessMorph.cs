/*
 * Switches an object between a piece model and a champion model with a shader-driven transition.
 * SetChessPiece and SetChessChampion request a change by setting a morphing state; Update starts
 * the matching coroutine once, guarded by isMorphing, and otherwise keeps the correct model
 * visible. Each coroutine raises the materials' _Phase from 0 to 1 on the old model, swaps models,
 * lowers it back to 0 on the new one, and only then sets the final state and clears isMorphing.
 */
using UnityEngine;
using System.Collections;

public class ChessMorph : MonoBehaviour {

	public enum MorphState {PIECE, CHAMPION, MORPHING_TO_CHAMPION, MORPHING_TO_PIECE};
	public MorphState state;
	
	private const float timeSlice = 0.02f;

	public Renderer pieceRenderer;
	public Renderer[] champRenerers;
	public GameObject piece;
	public GameObject champion;
	public float phase;
	
	public float sphereHeight = 0.5f; // Only For Spherical Object
	
	// Morphing Settings
	public float morphingTime = 0.5f;
	public bool isMorphing;
	
	void Start()
	{
		isMorphing = false;
		UpdateOriginPosition();
	}
	
	void Update()
	{
		if(piece && champion && !isMorphing)
		{
			switch(state)
			{
			case MorphState.PIECE :
				piece.SetActive(true);
				champion.SetActive(false);
				break;
				
			case MorphState.CHAMPION :
				piece.SetActive(false);	
				champion.SetActive(true);
				break;
				
			case MorphState.MORPHING_TO_PIECE :
				isMorphing = true;
				StartCoroutine(MorphToPiece());
				break;
				
			case MorphState.MORPHING_TO_CHAMPION :
				isMorphing = true;
				StartCoroutine(MorphToChampion());
				break;
			
			default :
				break;
			}
		}
	}
	
	public bool SetChessPiece()
	{
		// While idle it refreshes _Origin and accepts, returning true even when already a piece;
		// mid-morph it returns true only if already heading to the piece, otherwise false.
		if(!isMorphing)
		{
			UpdateOriginPosition();
			if(state == MorphState.CHAMPION)
			{
				state = MorphState.MORPHING_TO_PIECE;
			}
			return true;
		}
		
		if(state == MorphState.MORPHING_TO_PIECE)
		{
			return true;
		}
		
		return false;
		
	}
	
	public bool SetChessChampion()
	{
		if(!isMorphing)
		{
			UpdateOriginPosition();
			if(state == MorphState.PIECE)
			{
				state = MorphState.MORPHING_TO_CHAMPION;
			}
			return true;
		}
		
		if(state == MorphState.MORPHING_TO_CHAMPION)
		{
			return true;
		}
		
		return false;
	}
	
	private IEnumerator MorphToChampion()
	{
		// Each half lasts about morphingTime, so the default 0.5 gives about one second in all;
		// phase advances by the measured Time.time gap, not by timeSlice, so late waits do not
		// slow it.
		float morphSpeed = 1.0f / morphingTime;
		
		piece.SetActive(true);
		champion.SetActive(false);

		float time = Time.time;
		float deltaTime = timeSlice;
		
		float phase = 0;
		while(phase < 1.0f)
		{
			deltaTime = (Time.time - time);
			time = Time.time;

			UpdatePhase(phase);
			phase += morphSpeed * deltaTime;
			yield return new WaitForSeconds(timeSlice);
		}
		
		phase = 1.0f;
		UpdatePhase(phase);

		piece.SetActive(false);
		champion.SetActive(true);
		
		// play animation
		PieceAnimationControl aniCon = champion.GetComponent<PieceAnimationControl>();
		// The champion's idle animation starts as soon as it becomes visible, while phase winds
		// back down.
		if(aniCon)
		{
			aniCon.PlayIdle();
		}
		
		deltaTime = timeSlice;
		while(phase > 0)
		{
			deltaTime = (Time.time - time);
			time = Time.time;

			UpdatePhase(phase);
			phase -= morphSpeed * deltaTime;
			yield return new WaitForSeconds(timeSlice);
		}
		
		phase = 0;
		UpdatePhase(phase);
		
		isMorphing = false;
		state = MorphState.CHAMPION;

	}

	private IEnumerator MorphToPiece()
	{
		float morphSpeed = 1.0f / morphingTime;
		
		piece.SetActive(false);
		champion.SetActive(true);
		
		float time = Time.time;
		float deltaTime = timeSlice;
		
		float phase = 0;
		while(phase < 1.0f)
		{
			deltaTime = (Time.time - time);
			time = Time.time;

			UpdatePhase(phase);
			phase += morphSpeed * deltaTime;
			yield return new WaitForSeconds(timeSlice);
		}
		
		phase = 1.0f;
		UpdatePhase(phase);
		
		piece.SetActive(true);
		champion.SetActive(false);
		
		deltaTime = timeSlice;
		while(phase > 0)
		{
			deltaTime = (Time.time - time);
			time = Time.time;

			UpdatePhase(phase);
			phase -= morphSpeed * deltaTime;
			yield return new WaitForSeconds(timeSlice);
		}
		
		phase = 0;
		UpdatePhase(phase);

		isMorphing = false;
		state = MorphState.PIECE;
	}
	
	public void UpdateOriginPosition()
	{
		if(pieceRenderer != null)
		{
			// _Origin is the object's position raised by sphereHeight, written to the piece
			// material and every champion material.
			pieceRenderer.material.SetVector("_Origin", new Vector4(transform.position.x,transform.position.y + sphereHeight, transform.position.z, 1));
		}
		
		for(int i = 0; i < champRenerers.Length; i++)
		{
			if(champRenerers[i])
			{
				int count = champRenerers[i].materials.Length;
				for(int j = 0; j < count; j++)
				{
					champRenerers[i].materials[j].SetVector("_Origin", new Vector4(transform.position.x,transform.position.y + sphereHeight, transform.position.z, 1));
				}
			}
		}
	}
	
	private void UpdatePhase(float phase)
	{
		if(pieceRenderer != null)
		{
			pieceRenderer.material.SetFloat("_Phase", phase);
		}
	
		for(int i = 0; i < champRenerers.Length; i++)
		{
			if(champRenerers[i])
			{
				int count = champRenerers[i].materials.Length;
				for(int j = 0; j < count; j++)
				{
					champRenerers[i].materials[j].SetFloat("_Phase", phase);
				}
			}
		}
	}
}
