/*
 * Shows the party menu: a cursor moved with the arrow keys, plus each party slot's name, level,
 * health numbers and health bar. Start collects the children in hierarchy order into fixed blocks
 * of six: 0–5 cursor highlights, 6–11 row objects, 12–17 names, 18–23 levels, 24–29 current
 * health, 30–35 max health, and three bar variants at 36–41, 42–47 and 48–53. Activate fills the
 * rows, resets the cursor and waits for A or S; backPressed records which key was pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokemonMenu : MonoBehaviour {
	public static PokemonMenu S;

	/// <summary>
	/// Index of the shown highlight, from 0 to lastIndex.
	/// </summary>
	public int activeItem;

	public List<GameObject> menuItems;
	public bool backPressed;

	/// <summary>
	/// Set to num_pokemon - 1 in Activate; the cursor wraps at it.
	/// </summary>
	int lastIndex;

	void Awake() {
		S = this;
	}

	void Start () {
		bool firstIndex = true;
		activeItem = 0;

		foreach (Transform child in transform) {
	    	menuItems.Add(child.gameObject);
	    }

	    // Of the six highlights, only the first is left visible.
	    for (int i = 0; i < 6; i++) {
	    	menuItems[i].SetActive(false); //Hides pokemon slots
	    	if (firstIndex) {
	    		menuItems[i].SetActive(true);
	    	}
	    	firstIndex = false;
	    }

	    for (int i = 6; i < menuItems.Count; i++) {
	    	menuItems[i].SetActive(false);
	    }

	    Deactivate();
	}

	void Update() {
		// Arrow keys are ignored while the battle switch menu has control.
		if (Main.S.pokemonMenuActive && !BattleMain.S.battlePokemonSwitchActive) {
			if (Input.GetKeyDown(KeyCode.DownArrow)) { //Moving down menu
				MoveDownMenu();
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow)) { //Moving up menu
				MoveUpMenu();
			}
		}
	}

	public void MoveDownMenu() {
		menuItems[activeItem].SetActive(false);
		// Wraps around: with 3 Pokemon, pressing down from index 2 goes to 0.
		activeItem = (activeItem == lastIndex) ? 0 : (activeItem += 1);
		menuItems[activeItem].SetActive(true);
	}

	public void MoveUpMenu() {
		menuItems[activeItem].SetActive(false);
		activeItem = (activeItem == 0) ? lastIndex : (activeItem -= 1);
		menuItems[activeItem].SetActive(true);
	}

	public void Deactivate() {
		gameObject.SetActive(false);
		Main.S.pokemonMenuActive = false;
	}

	public void SetText() {
		// Loops only up to num_pokemon, so rows at or past it keep whatever visibility they had.
		for (int i = 0; i < Player.S.num_pokemon; i++) {
			Pokemon p = Player.S.pokemon[i];
			if (p != null) {
				menuItems[i+6].SetActive(true);
				menuItems[i+12].SetActive(true);
				menuItems[i+12].GetComponent<GUIText>().text = string.Empty + p.poke_name.ToUpper();
				menuItems[i+18].SetActive(true);
				menuItems[i+18].GetComponent<GUIText>().text = string.Empty + p.level;
				menuItems[i+24].SetActive(true);
				menuItems[i+24].GetComponent<GUIText>().text = string.Empty + p.current_health;
				menuItems[i+30].SetActive(true);
				menuItems[i+30].GetComponent<GUIText>().text = string.Empty + p.total_health;

				// A full bar spans 0.6, so the thresholds 0.36 and 0.12 correspond to 60% and 20%
				// health. For example, 15 of 40 health gives 0.225 and shows the middle variant.
				float newX = (float)(0.6 * p.current_health/p.total_health);
				float y = menuItems[i+36].GetComponent<GUITexture>().transform.localScale.y;
				float z = menuItems[i+36].GetComponent<GUITexture>().transform.localScale.z;

				menuItems[i+36].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);
				menuItems[i+42].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);
				menuItems[i+48].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);

				menuItems[i+36].SetActive(false);
				menuItems[i+42].SetActive(false);
				menuItems[i+48].SetActive(false);

				if (newX > 0.36) {
					menuItems[i+36].SetActive(true);
				}
				else if (newX > 0.12) {
					menuItems[i+42].SetActive(true);
				}
				else {
					menuItems[i+48].SetActive(true);
				}
			}
			else {
				menuItems[i+6].SetActive(false);
				menuItems[i+12].SetActive(false);
				menuItems[i+18].SetActive(false);
				menuItems[i+24].SetActive(false);
				menuItems[i+30].SetActive(false);
				menuItems[i+36].SetActive(false);
				menuItems[i+42].SetActive(false);
				menuItems[i+48].SetActive(false);
			}
		}

	}
	/// <summary>
	/// Animates each row's bar toward its new width, one row after another in slot order, moving
	/// 0.01 of width every 0.03 s.
	/// </summary>
	public IEnumerator UpdateHealthBars() {
		for (int i = 0; i < Player.S.num_pokemon; i++) {
			Pokemon p = Player.S.pokemon[i];
			if (p != null) {
				int healthText = p.current_health;
				int.TryParse(menuItems[i+24].GetComponent<GUIText>().text, out healthText);

				float newX = (float)(0.6 * p.current_health/p.total_health);

				float currentX = menuItems[i+36].GetComponent<GUITexture>().transform.localScale.x;
				float y = menuItems[i+36].GetComponent<GUITexture>().transform.localScale.y;
				float z = menuItems[i+36].GetComponent<GUITexture>().transform.localScale.z;
				

				while (System.Math.Abs(currentX - newX) > 0.01f) {
					// The number is the width divided back by 0.6, clamped so it never passes
					// current_health.
					healthText = (int)(p.total_health * currentX/0.6);
					if (currentX > newX) {
						currentX -= 0.01f;
						if (healthText < p.current_health) {
							healthText = p.current_health;
						}
					}
					else {
						currentX += 0.01f;
						if (healthText > p.current_health) {
							healthText = p.current_health;
						}
					}
					menuItems[i+36].SetActive(false);
					menuItems[i+42].SetActive(false);
					menuItems[i+48].SetActive(false);
					if (currentX > 0.36) {
						menuItems[i+36].SetActive(true);
					}
					else if (currentX > 0.12) {
						menuItems[i+42].SetActive(true);
					}
					else {
						menuItems[i+48].SetActive(true);
					}
					menuItems[i+36].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
					menuItems[i+42].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
					menuItems[i+48].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);

					menuItems[i+24].GetComponent<GUIText>().text = string.Empty + healthText;
					yield return new WaitForSeconds(0.03f);
				}
				menuItems[i+24].GetComponent<GUIText>().text = string.Empty + p.current_health;
			}
		}
	}

	/// <summary>
	/// Passing reset=false keeps the previous cursor position. The prompt coroutine runs alongside
	/// ChoosePokemon, and the message box is hidden once a key is chosen.
	/// </summary>
	public IEnumerator Activate(bool reset=true) {
		SetText();
		lastIndex = Player.S.num_pokemon - 1;

		if (reset) {
			menuItems[activeItem].SetActive(false);
			activeItem = 0;
			menuItems[activeItem].SetActive(true);
		}
		gameObject.SetActive(true);
		Main.S.pokemonMenuActive = true;

		backPressed = false;

		StartCoroutine(BattleDialog.S.ShowMessage("Choose a Pokemon.", true));
		yield return StartCoroutine("ChoosePokemon");
		BattleDialog.S.Hide();
	}

	public IEnumerator ChoosePokemon() {
		// Input is not read during the first 0.5 s.
		yield return new WaitForSeconds(0.5f);
		while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)) { 
			yield return null; 
		}
		// Read on the same frame the loop ends, so true means S (back) and false means A (select).
		// If both are pressed in that frame, back wins.
		backPressed = Input.GetKeyDown(KeyCode.S);
	}

	/// <summary>
	/// Hands control to BattlePokemonSwitch's Activate coroutine and finishes when that coroutine
	/// does.
	/// </summary>
	public IEnumerator SelectPokemon() {
		yield return StartCoroutine(BattlePokemonSwitch.S.Activate(true));
	}
}
