using UnityEngine;

/// <summary>
/// Sign placeholder that holds a private speech string and has no behaviour.
/// </summary>
public class Sign : MonoBehaviour {

	private string speech;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
