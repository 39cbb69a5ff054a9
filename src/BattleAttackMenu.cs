/*
 * Runs the attack menu: the first four children are highlight markers for attack slots 0 to 3, and
 * any children from index 4 on are text labels, so child i shows the attack in slot i - 4.
 * Activate fills the labels, shows marker 0 and sets BattleMain.S.battleAttackMenuActive, then
 * ChooseAttack waits for A to confirm or S to go back. After it ends, activeItem holds the slot
 * and backPressed tells whether S was used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleAttackMenu : MonoBehaviour {

	public static BattleAttackMenu S;

	public int activeItem;
	public bool backPressed;
	public List<GameObject> menuItems;

	void Awake () {
		S = this;
	}


	void Start () {
		bool first = true;
		activeItem = 0;
		foreach (Transform child in transform) {
			menuItems.Add (child.gameObject);
		}
		for (int i = 0; i < 4; i++) {
			menuItems [i].SetActive (false);
			if (first) {
				menuItems [i].SetActive (true);
			}
			first = false;		
		}
		Deactivate();
	}

	void Update () {
		if (BattleMain.S.battleAttackMenuActive) {
			if (Input.GetKeyDown (KeyCode.DownArrow)) {
				MoveDownMenu ();
			} else if (Input.GetKeyDown (KeyCode.UpArrow)) {
				MoveUpMenu ();
			}
		}

        // Update only runs while this object is active, so the info panel is shown whenever the
        // attack menu is open.
        BattleAttackInfo.S.Activate ();
    }


	public void MoveDownMenu () {
		menuItems [activeItem].SetActive (false);
		// The last filled slot is found by stepping down from 3 past null attacks, and movement
		// wraps within the filled slots only. For example, with attacks in slots 0 and 1 the end
		// index is 1, so moving down from 1 gives 0.
		int attack_end_index = 3;
		while (BattleMain.S.playerPokemon.attacks [attack_end_index] == null) {
			attack_end_index--;
		}
		activeItem = (activeItem == attack_end_index) ? 0 : activeItem += 1;
		menuItems [activeItem].SetActive (true);
	}

	public void MoveUpMenu () {
		menuItems [activeItem].SetActive (false);		
		int attack_end_index = 3;
		while (BattleMain.S.playerPokemon.attacks [attack_end_index] == null) {
			attack_end_index--;
		}
		// Moving up from 0 wraps to the last filled slot, for example slot 1 when only two attacks
		// exist.
		activeItem = (activeItem == 0) ? attack_end_index : activeItem -= 1;
		menuItems [activeItem].SetActive (true);
	}

	public void Deactivate () {
		gameObject.SetActive (false);
		BattleMain.S.battleAttackMenuActive = false;
	}

	public void SetText() {
		for (int i = 4; i < menuItems.Count; i++) {
			Attack currentAttack = BattleMain.S.playerPokemon.attacks [i - 4];
			if (currentAttack != null) {
				menuItems [i].GetComponent<GUIText> ().text = currentAttack.attack_name.ToUpper();
			} 
			else {
				// An empty slot is labelled "--".
				menuItems[i].GetComponent<GUIText>().text = "--";
			}
		}

	}		

    public IEnumerator Activate(bool reset = true) {
		SetText ();
		if (reset) {
			menuItems [activeItem].SetActive (false);
			activeItem = 0;
			menuItems [activeItem].SetActive (true);
		}
		gameObject.SetActive (true);
		BattleMain.S.battleAttackMenuActive = true;
		backPressed = false;
		yield return StartCoroutine ("ChooseAttack");
	}

	public IEnumerator ChooseAttack () {
		yield return new WaitForSeconds (0.5f);		
		while (!Input.GetKeyDown (KeyCode.A) && !Input.GetKeyDown (KeyCode.S)) {
			yield return null;
		}
		// When A and S both go down in the same frame, S wins and the choice counts as going back.
		backPressed = Input.GetKeyDown (KeyCode.S) ? true : false;
    }
}
