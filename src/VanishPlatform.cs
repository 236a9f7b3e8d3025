/*
 * Makes a platform vanish after the player touches it: wait timeToDesappear, fade alpha out at
 * fadingSpeed per second, wait timeToReappear, then fade back in. The collider turns off once
 * alpha drops below colliderVanishPercentage and back on when it reaches it again. isFading blocks
 * a second cycle from starting while one runs.
 */
using UnityEngine;
using System.Collections;

public class VanishPlatform : MonoBehaviour
{
    [SerializeField]
    [Tooltip("How much time from player hitting the platform to start disappearing")]
    private float timeToDesappear = 1;
    [SerializeField]
    [Tooltip("How much time from disappearing to start appearing")]
    private float timeToReappear = 1;
    [SerializeField]
    [Range(0.0f, 1.0f)]
    [Tooltip("At what percentage of the vanishing should the collider be enabled/disabled while dissappearing/appearing")]
    private float colliderVanishPercentage = 1.0f;
    [SerializeField]
    [Tooltip("Collider that will bew disabled/enabled")]
    private Collider platformCollider;
    [SerializeField] private float fadingSpeed = 1;

	Material mat;
	bool isFading;

	void Awake () 
	{
		isFading = false;
		// Reading material gives this renderer its own copy, so fading one platform leaves others
		// that share the material unchanged.
		mat = GetComponentInChildren<MeshRenderer>().material;
	}

	void OnTriggerEnter (Collider other)
	{
		if(!isFading && other.tag.Equals("Player"))
		{
			StartCoroutine(VanishCo());
		}
	}

	IEnumerator VanishCo()
	{
		isFading = true;
		
		float timeCount = 0;
		while(timeCount < timeToDesappear)
		{
			timeCount += Time.deltaTime;
			yield return 0;	
		}

		Color orgColor = mat.color;
		float alphaChannel = 1;
		// With fadingSpeed 1 the fade lasts about one second; with the default percentage of 1 the
		// collider goes off on the first fade frame.
		while(alphaChannel > 0.01f)
		{
			alphaChannel -= Time.deltaTime * fadingSpeed;
			mat.color = new Color(orgColor.r, orgColor.g, orgColor.b, alphaChannel);

			if (alphaChannel < colliderVanishPercentage)
				platformCollider.enabled = false;
			yield return 0;
		}

		timeCount = 0;
		// alphaChannel may end slightly below zero, and the fade-in starts from that value.
		while(timeCount < timeToReappear)
		{
			timeCount += Time.deltaTime;
			yield return 0;	
		}

		while(alphaChannel < 1)
		{
			alphaChannel += Time.deltaTime * fadingSpeed;
			mat.color = new Color(orgColor.r, orgColor.g, orgColor.b, alphaChannel);

			// On the way back the collider is re-enabled once alpha reaches that percentage, so
			// with 1.0 it returns at the end of the fade-in.
			if (alphaChannel >= colliderVanishPercentage)
				platformCollider.enabled = true;
			yield return 0;
		}

		isFading = false;
	}
}
