/*
 * Shows and hides a single on-screen message box. ShowMessageHelper makes the box visible, sets
 * its background alpha and its text, and sets Main.S.inDialogue. ShowMessage then waits for A or
 * S, and ShowMessageWithNoInput waits two seconds. Neither hides the box, so callers end with
 * HideDialogueBox, which clears the alpha, deactivates the box and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour {
    public static Dialogue S;

    void Awake() => S = this;

    /// <summary>
    /// Start hides the box, so it begins invisible with inDialogue false.
    /// </summary>
    void Start() => HideDialogueBox();

    public IEnumerator WaitForUser() {
        yield return new WaitForSeconds(0.5f);
        while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S))
        {
            yield return null;
        }
    }

    public IEnumerator ShowMessage(string message) {
        // show out dialogue box
        ShowMessageHelper(message);
        yield return StartCoroutine("WaitForUser");
    }

    public void ShowMessageHelper(string message) {
        // show out dialogue box
        S.gameObject.SetActive(true);
        // GameObject.Find only returns active objects, so DialogueBackground must be active for
        // this lookup to succeed.
        Color newColor = GameObject.Find("DialogueBackground").GetComponent<GUITexture>().color;
        newColor.a = 255f;
        GameObject.Find("DialogueBackground").GetComponent<GUITexture>().color = newColor;
        // set the text of the UI to the messsage
        Text text = transform.Find("Text").GetComponent<Text>();
        text.text = message;
        // we are in dialogue cant press anything else
        Main.S.inDialogue = true;
    }

    public IEnumerator ShowMessageWithNoInput(string message) {
        // show out dialogue box
        ShowMessageHelper(message);
        yield return new WaitForSeconds(2f);
    }

    public void HideDialogueBox() {
        Color newColor = GameObject.Find("DialogueBackground").GetComponent<GUITexture>().color;
        newColor.a = 0f;
        GameObject.Find("DialogueBackground").GetComponent<GUITexture>().color = newColor;
        gameObject.SetActive(false);
        Main.S.inDialogue = false;
    }
}
