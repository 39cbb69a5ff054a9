/*
 * Shows the four displayed stats of an assigned Pokemon (attack, defense, speed, special) in child
 * texts 0–3. The children are collected in hierarchy order at Start, and the panel stays hidden
 * until Activate.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPokemonStats : MonoBehaviour {
	public static PlayerPokemonStats S;
	public List<GameObject> GTs;

	public Pokemon pokemon;

	void Awake() {
		S = this;
	}

	void Start () {
		foreach (Transform child in transform) {
	    	GTs.Add(child.gameObject);
	    }
		Deactivate();
	}

	public void Deactivate() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Reads the *_show copies, which the debuff methods in Pokemon never lower, so battle debuffs
	/// do not appear here.
	/// </summary>
	public void SetText() {
		GTs[0].GetComponent<GUIText>().text = string.Empty + pokemon.attack_stat_show;
		GTs[1].GetComponent<GUIText>().text = string.Empty + pokemon.defense_stat_show;
		GTs[2].GetComponent<GUIText>().text = string.Empty + pokemon.speed_stat_show;
		GTs[3].GetComponent<GUIText>().text = string.Empty + pokemon.special_stat_show;
	}

	public void Activate(Pokemon p) {
		pokemon = p;
		SetText();
		gameObject.SetActive(true);
	}
}
