/*
 * Shows a second stats page for a Pokemon, with its experience, level and up to four move names,
 * on the children collected at Start. Activate stores the Pokemon, fills the page, shows it, sets
 * Main's flag, and waits until A or S is pressed after half a second. Hiding the page is left to
 * Deactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokemonStats2 : MonoBehaviour {

	public static PokemonStats2 S;

	public List<GameObject> GTs;

	public Pokemon pokemon;

	void Awake(){
		S = this;
	}

	// Use this for initialization
	void Start () {
		// Children are taken in hierarchy order, so GTs[0] to GTs[9] must match the fields in
		// SetText.
		foreach (Transform child in transform){
			GTs.Add(child.gameObject);
		}

		Deactivate();
	}

	public void Deactivate(){
		gameObject.SetActive(false);
		Main.S.pokemonStats2Active = false;
	}

	public void SetText(){
		GTs[0].GetComponent<GUITexture>().texture = pokemon.front_image;
		GTs[1].GetComponent<GUIText>().text = "" + pokemon.pokedex_ID;
		GTs[2].GetComponent<GUIText>().text = "" + pokemon.poke_name.ToUpper();
		GTs[3].GetComponent<GUIText>().text = "" + pokemon.exp;
		// Shows the experience remaining this level, which is the level span minus what has been
		// earned. A span of 100 with 40 earned shows 60.
		GTs[4].GetComponent<GUIText>().text = "" + (pokemon.exp_to_next_level - pokemon.exp_this_level);
		GTs[5].GetComponent<GUIText>().text = "" + pokemon.level;

		// Children 6 to 9 show moves 0 to 3, so attacks needs four entries. An empty slot shows "--".
		for (int i =6; i < 10; i++){
			if (pokemon.attacks[i-6] != null){
				GTs[i].GetComponent<GUIText>().text = pokemon.attacks[i-6].attack_name.ToUpper();
			}
			else {
				GTs[i].GetComponent<GUIText>().text = "--";
			}
		}
	}

	public IEnumerator Activate(Pokemon p){
		pokemon = p;

		SetText();

		gameObject.SetActive(true);
		Main.S.pokemonStats2Active = true;

		yield return StartCoroutine("WaitForUser");
	}

	public IEnumerator WaitForUser(){
		yield return new WaitForSeconds(0.5f);

		while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)){

            yield return null;
        }

	}

	public IEnumerator SelectPokemon(){
		yield return StartCoroutine(BattlePokemonSwitch.S.Activate(true));

	}
}
