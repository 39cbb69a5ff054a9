/*
 * Holds the scene's music clips and the AudioSource that plays them; Awake stores the instance in
 * the static S so other scripts can reach them without a reference.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class BackgroundMusic : MonoBehaviour {

	public static BackgroundMusic S;

	public AudioClip palletTown;
	public AudioClip oakLecture;
	public AudioClip oakLab;
	public AudioClip rivalAppears;
	public AudioClip route1;
	public AudioClip veridianCity;
	public AudioClip pokemonCenter;
	public AudioClip pokemonRecovery;
	public AudioClip trainerBattle;
	public AudioClip wildBattle;
	public AudioClip trainerVictory;
	public AudioClip wildVictory;
	public AudioClip evolution;
	public AudioClip opening;

	public AudioSource source;

	void Awake () {
		S = this;
	}
}
