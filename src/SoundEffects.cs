using UnityEngine;

/// <summary>
/// Unity adds an AudioSource to this object, but the source field is not filled here.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundEffects : MonoBehaviour {

	public static SoundEffects S;

	public AudioClip bulbasaur;
	public AudioClip charmander;
	public AudioClip squirtle;
	public AudioClip pidgey;
	public AudioClip rattata;
	public AudioClip attack;
	public AudioClip fanfare;

	public AudioSource source;

	// Awake is called when the script instance is being loaded
    void Awake() {

        S = this;
    }
}
