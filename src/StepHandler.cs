/*
 * Footstep sounds chosen by ground material. OnStep and OnLand messages look up the surface below
 * and play each matching clip as a one-shot with random volume and pitch.
 */
using UnityEngine;

[System.Serializable]
public class MaterialImpact
{
	public PhysicMaterial physicMaterial = null;
	public AudioClip playerFootstepSounds = null;
}

public class StepHandler : MonoBehaviour 
{
	public MaterialImpact[] materials;
	private PhysicMaterial material = null;
	
	/// <summary>
	/// Kept as a fallback for when the downward ray finds nothing.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{
		material = collision.collider.sharedMaterial;
	}
	
	void PlaySound() 
	{
		if(audio == null)
		{
			return;
		}
		
		RaycastHit hit = new RaycastHit();
		// When the ray along gravity hits something, that ground's material replaces the one
		// remembered from the last collision.
		Physics.Raycast(transform.position, Physics.gravity, out hit);
		if(hit.collider != null)
			material = hit.collider.sharedMaterial;
		
		if(material != null) 
		{
			for(int i=0; i<materials.Length; i++) 
			{
				// There is no break, so every entry matching this material plays and duplicates
				// stack.
				if(materials[i].physicMaterial == material) 
				{
					Sound.PlaySound(gameObject, materials[i].playerFootstepSounds, Random.Range(0.8f, 1.2f), Random.Range(0.78f, 1.22f), true);
				}
			}
		}
	}
	
	private void OnStep() 
	{
		PlaySound();
	}
	
	private void OnLand() 
	{
		PlaySound();
	}
}
