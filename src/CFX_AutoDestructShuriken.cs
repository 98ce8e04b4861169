using UnityEngine;
using System.Collections;

/// <summary>
/// Automatically destroy particle system when all particles are dead (and no new particle is spawned)
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour 
{
	//Do not contain systems with infinite Duration
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		// Runs on every enable, so a system that was only deactivated is watched again when it is
		// reused.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			
			// Passing true also counts child particle systems.
			if(!particleSystem.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					// The object is kept for reuse instead of being destroyed.
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);
				
				break;
			}
		}
	}
}
