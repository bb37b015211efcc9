using UnityEngine;

/// <summary>
/// Plays the sounds and the music by name, from the clips set on it. Each donut caught plays the
/// next of the donut clips, up to the last; ResetDonutSound starts them over for a new game.
/// </summary>
public class SoundController : MonoBehaviour {
	
	public AudioClip[] clips;
	public AudioClip[] donutClips;
	
	private AudioSource soundSource;
	private AudioSource musicSource;
	private int donutSoundIndex = 0;
	
	void Awake () {
		soundSource = gameObject.AddComponent<AudioSource>();
		musicSource = gameObject.AddComponent<AudioSource>();
	}
	
	private AudioClip GetClip (string _name) {
		for (int i = 0; i < clips.Length; i++) {
			if (clips[i].name == _name) {
				return clips[i];
			}
		}
		return null;
	}
	
	public void PlaySound (string _name, float volume) {
		soundSource.PlayOneShot(GetClip(_name), volume);
	}
	
	public void PlayMusic (string _name) {
		musicSource.Stop();
		musicSource.clip = GetClip(_name);
		musicSource.Play();
	}
	
	public void StopMusic () {
		musicSource.Stop();
	}
	
	public void PauseMusic () {
		musicSource.Pause();
	}
	
	public void ResumeMusic () {
		musicSource.Play();
	}
	
	public void ResetDonutSound () {
		donutSoundIndex = 0;
	}
	
	public void PlayDonutSound () {
		soundSource.PlayOneShot(donutClips[donutSoundIndex], 1f);
		
		if (donutSoundIndex < donutClips.Length - 1) {
			donutSoundIndex++;
		}
	}
}
