/*
 * Shows, every frame, the type, current and total PP, and a mana label for the attack slot
 * highlighted in BattleAttackMenu, all read from BattleMain.S.playerPokemon. It starts hidden, and
 * BattleAttackMenu turns it on while that menu is active.
 */
using UnityEngine;

public class BattleAttackInfo : MonoBehaviour {

	public static BattleAttackInfo S;

	public GUIText typeText;
	public GUIText ppCurrentText;
	public GUIText ppTotalText;
	public GUIText manaText;

	// Use this for initialization
	void Start () {
		S = this;
		Deactivate ();
	}
	
	// Update is called once per frame
	void Update () {
		typeText.text = 
			BattleMain.S.playerPokemon.get_attack_type_from_attack_slot(BattleAttackMenu.S.activeItem).ToString().ToUpper();
		ppCurrentText.text = 
			BattleMain.S.playerPokemon.get_current_pp_from_attack_slot(BattleAttackMenu.S.activeItem).ToString();
		ppTotalText.text = 
			BattleMain.S.playerPokemon.get_total_pp_from_attack_slot(BattleAttackMenu.S.activeItem).ToString();
		// Three named status moves get the "M++" label, and every other attack gets "M+".
		string attack_name = BattleMain.S.playerPokemon.attacks[BattleAttackMenu.S.activeItem].attack_name;
		if (attack_name == "Tail Whip" || attack_name == "Growl" || attack_name == "Leech Seed") {
			manaText.text = "M++";
		} else {
			manaText.text = "M+";
		}
	}

	public void Deactivate () {
		gameObject.SetActive (false);
	}

	public void Activate () {
		gameObject.SetActive (true);
	}
}
