/*
 * Shows a stats page for one Pokemon by filling the UI children collected at Start with its image,
 * numbers, type and the player's name, plus a health bar. Activate stores the Pokemon, fills the
 * page, shows it, flags it active in Main, and then waits for the user. It does not hide itself,
 * so a caller must call Deactivate after Activate returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokemonStats1 : MonoBehaviour {

	public static PokemonStats1 S;

	public List<GameObject> GTs;

	public Pokemon pokemon;

	void Awake(){
		S = this;
	}

	// Use this for initialization
	void Start () {
		// The children's order in the hierarchy sets each index in GTs that SetText uses, so
		// SetText needs at least fifteen children.
		foreach (Transform child in transform){
			GTs.Add(child.gameObject);
		}

		Deactivate();
	}

	public void Deactivate(){
		gameObject.SetActive(false);
		Main.S.pokemonStats1Active = false;
	}

	public void SetText(){
		GTs[0].GetComponent<GUITexture>().texture = pokemon.front_image;
		GTs[1].GetComponent<GUIText>().text = "" + pokemon.pokedex_ID;
		GTs[2].GetComponent<GUIText>().text = "" + pokemon.poke_name.ToUpper();
		GTs[3].GetComponent<GUIText>().text = "" + pokemon.level;
		GTs[4].GetComponent<GUIText>().text = "" + pokemon.current_health;
		GTs[5].GetComponent<GUIText>().text = "" + pokemon.total_health;
		string typeName = "" + pokemon.type;
		GTs[6].GetComponent<GUIText>().text = "" + typeName.ToUpper();
		GTs[7].GetComponent<GUIText>().text = "" + Player.S.name.ToUpper();
		GTs[8].GetComponent<GUIText>().text = "" + pokemon.attack_stat;
		GTs[9].GetComponent<GUIText>().text = "" + pokemon.defense_stat;
		GTs[10].GetComponent<GUIText>().text = "" + pokemon.speed_stat;
		GTs[11].GetComponent<GUIText>().text = "" + pokemon.special_stat;               
     	
  		// The result scales the bar to between 0 and 0.6 of full width. For example, 30 of 100
  		// health gives 0.18.
  		float scale = (float) (0.6 * pokemon.current_health/pokemon.total_health);

        // The y and z of child 12 are reused for all three bars, so only the x scale changes.
        float x = GTs[12].GetComponent<GUITexture>().transform.localScale.y;
        float y = GTs[12].GetComponent<GUITexture>().transform.localScale.z;

        GTs[12].GetComponent<GUITexture>().transform.localScale = new Vector3(scale, x, y);
        GTs[13].GetComponent<GUITexture>().transform.localScale = new Vector3(scale, x, y);
        GTs[14].GetComponent<GUITexture>().transform.localScale = new Vector3(scale, x, y);
        GTs[12].SetActive(false);
        GTs[13].SetActive(false);
        GTs[14].SetActive(false);

          // Only one colour of bar is shown: child 12 above 60% health, child 13 above 20%, and
          // child 14 otherwise. The 0.18 example shows child 13.
          if (scale > .36){
          	GTs[12].SetActive(true);
          }else if (scale > .12){
          	GTs[13].SetActive(true);
          }else{
          	GTs[14].SetActive(true);
          }
	}

	public IEnumerator Activate(Pokemon p){
		pokemon = p;

		SetText();

		gameObject.SetActive(true);
		Main.S.pokemonStats1Active = true;

		yield return StartCoroutine("WaitForUser");
	}

	public IEnumerator WaitForUser(){
		// A or S presses in the first half second are ignored. After that, the coroutine ends on
		// the first frame either key goes down.
		yield return new WaitForSeconds(0.5f);

		while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)){

            yield return null;
        }

	}

	public IEnumerator SelectPokemon(){
		yield return StartCoroutine(BattlePokemonSwitch.S.Activate(true));

	}
}
