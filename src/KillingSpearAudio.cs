/*
 * Plays a looping clip on the attached AudioSource from Start, and pauses and resumes it with the
 * level manager's pause events until destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class KillingSpearAudio : MonoBehaviour
{
	private AudioSource audioSource;
	[SerializeField] private AudioClip audioClip;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.loop = true;
		audioSource.clip = audioClip;
		LevelManager.GameOnPaused += SetPaused;
		LevelManager.GameUnPaused += SetUnpaused;
	}

	void OnDestroy()
	{
		LevelManager.GameOnPaused -= SetPaused;
		LevelManager.GameUnPaused -= SetUnpaused;
	}

	void Start()
	{
		audioSource.Play();
	}

	private void SetPaused() { audioSource.Pause(); }
	private void SetUnpaused() { audioSource.UnPause(); }
}
