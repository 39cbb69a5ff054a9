using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemGround : MonoBehaviour {
    public string item_name;
    void Start() {

    }

    public void Select() {
        StartCoroutine("PlayDialogue");
    }

    /// <summary>
    /// Item counts change only after the player dismisses the message, then the item leaves the
    /// ground.
    /// </summary>
    public IEnumerator PlayDialogue() {
        // to make sure player cant pause while collecting item
        Main.S.inDialogue = true;
        // set variables for stop player movement while printing through dialogue box
        Player.S.pressingInput = false;
        Player.S.updateAnimation();

        yield return StartCoroutine(Dialogue.S.ShowMessage("Player picked up a "+item_name+"!"));
        
        // player increases their amount of the item
        if(item_name == "Pokeball") {
            Player.S.pokeballs++;
        } else if(item_name == "Potion") {
            Player.S.potions++;
        }
        gameObject.SetActive(false);
        Dialogue.S.HideDialogueBox();       
    }
}
