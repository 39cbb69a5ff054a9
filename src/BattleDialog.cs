/*
 * Shows a battle message in the child object named "Text". ShowMessage either waits for A or S
 * after a half-second pause, or simply waits two seconds. The dialog stays visible after the
 * coroutine ends until Hide is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BattleDialog : MonoBehaviour {

	public static BattleDialog S;

	void Awake () {
		S = this;
	}

	void Start () {
		Hide ();
	}

	public void Hide () {
		gameObject.SetActive (false);
	}

	public IEnumerator ShowMessage (string message, bool input_required) {
		gameObject.SetActive (true);
		transform.Find ("Text").gameObject.GetComponent<Text> ().text = message;
		if (input_required) {
            yield return StartCoroutine ("WaitForUser");
        } else {
            yield return new WaitForSeconds (2.0f);
        }
	}

    /// <summary>
    /// The half-second pause keeps key presses in that window from dismissing the message.
    /// </summary>
    public IEnumerator WaitForUser () {
        yield return new WaitForSeconds(0.5f);
        while (!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)) {
            yield return null;
        }
    }
}
