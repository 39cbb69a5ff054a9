/*
 * Handles interaction with a starter ball. If no starter has been chosen, it asks a yes/no
 * question. On yes, it plays a fanfare, gives the matching starter in the first of six party
 * slots, and hides this ball and both guard NPCs. Once a starter is chosen, every ball shows
 * already_chosen_speech instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pokeball : MonoBehaviour {
	public string speech;
	public string already_chosen_speech;

	public string pokemon_name;
	public int pokemon_slot;

	public NPC guard_1;
	public NPC guard_2;

	void Start () {
		
	}
	
	public void Select() {
		StartCoroutine("PlayDialogue");
	}
	public IEnumerator PlayDialogue() {
		// Switches into dialogue mode and stops the walking animation before the box opens.
		Main.S.inDialogue = true;
		Player.S.pressingInput = false;
		Player.S.updateAnimation();

		if (!Player.S.chose_starter) {
			Dialogue.S.ShowMessageHelper(speech);

			yield return StartCoroutine(YesNoMenu.S.Activate(true));

			Dialogue.S.HideDialogueBox();
			YesNoMenu.S.Deactivate();

			Debug.Log(Player.S.chose_starter);

			// chose_starter is checked again after the yes/no wait has ended.
			if (YesNoMenu.S.selectedYes && !Player.S.chose_starter) {
				BackgroundMusic.S.source.Pause();
				SoundEffects.S.source.clip = SoundEffects.S.fanfare;
				SoundEffects.S.source.Play();
				yield return StartCoroutine(Dialogue.S.ShowMessageWithNoInput("Player chose " + pokemon_name + "!"));
				BackgroundMusic.S.source.Play();
				
				Player.S.chose_starter = true;
				gameObject.SetActive(false);
				
				Pokemon[] player_starter = new Pokemon[6];
				
				// Slot 0 gives "charmander", slot 1 gives "squirtle", and any other value gives
				// "bulbasaur", each looked up by lowercase key in Main.S.pokemon_dict.
				if (pokemon_slot == 0) {
					player_starter[0] = Main.S.pokemon_dict["charmander"];
				}
				else if (pokemon_slot == 1) {
					player_starter[0] = Main.S.pokemon_dict["squirtle"];
				}
				else {
					player_starter[0] = Main.S.pokemon_dict["bulbasaur"];
				}
				Player.S.GivePokemon(player_starter);

				guard_1.gameObject.SetActive(false);
				guard_2.gameObject.SetActive(false);

				Dialogue.S.HideDialogueBox();
			}
		}
		else {
			yield return StartCoroutine(Dialogue.S.ShowMessage(already_chosen_speech));
			Dialogue.S.HideDialogueBox();
		}
	}
}
