/*
 * Singleton exposing a low-health AudioClip and an AudioSource for other scripts.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LowHealth : MonoBehaviour {
    public static LowHealth S;

    public AudioClip lowhealth;
    public AudioSource source;

    void Awake() => S = this;
}
