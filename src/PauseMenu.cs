/*
 * Runs the pause menu: a vertical list of child entries where only the highlighted one is shown,
 * plus a coroutine that opens the chosen entry. Start gathers the children, sorts them top to
 * bottom, shows only the first and hides the menu. Activate sets paused, then loops: it waits for
 * A through WaitForUser and dispatches on activeItem to a panel, the pokemon menu, the item menu
 * or closing. Update moves the highlight with the arrows, and S or Return closes everything, but
 * only while no entry is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PauseMenu : MonoBehaviour {
	/// <summary>
	/// Set to this instance in Awake, so it is ready before any Start runs.
	/// </summary>
	public static PauseMenu S;
	public int activeItem;
	public List<GameObject> menuItems;
	/// <summary>
	/// True while Activate is inside a chosen entry. Update ignores keys then, so the arrows and S
	/// or Return only act on the top list.
	/// </summary>
	private bool inSubMenu;
	public GameObject pokedex;
	public GameObject playerMenu;
	public GameObject saveMenu;
	public GameObject optionsMenu;

	void Awake() {
		S = this;
	}

	void Start () {
		inSubMenu = false;
		bool first = true;
		activeItem = 0;
		foreach(Transform child in transform){
			menuItems.Add(child.gameObject);
		}
		// Sorting by descending y makes the index match screen order, top first.
		menuItems = menuItems.OrderByDescending(m => m.transform.position.y).ToList();
		
		foreach(GameObject item in menuItems){
			item.SetActive(false);
			if(first){
				item.SetActive(true);
			}
			first = false;
		}

		pokedex.SetActive(false);
		playerMenu.SetActive(false);
		saveMenu.SetActive(false);
		optionsMenu.SetActive(false);
		
		// The menu starts hidden, and Activate turns it back on.
		gameObject.SetActive(false);
	}

	void Update () {
		if(!inSubMenu){
			if(Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Return)){
				// Cancels the WaitForUser that Activate started by name.
				StopCoroutine("WaitForUser");
				Deactivate();
			}
			else if(Main.S.paused){
				if(Input.GetKeyDown(KeyCode.DownArrow)){
					MoveDownMenu();
				}
				else if(Input.GetKeyDown(KeyCode.UpArrow)){
					MoveUpMenu();
				}
			}
		}
	}
	
	public void MoveDownMenu() {
		menuItems[activeItem].SetActive(false);
		// Wraps from the last index back to 0; with 7 entries, 6 goes to 0.
		activeItem = (activeItem == menuItems.Count - 1) ? activeItem = 0 : activeItem += 1;
		menuItems[activeItem].SetActive(true);
	}
	
	public void MoveUpMenu() {
		menuItems[activeItem].SetActive(false);
		// Wraps from 0 to Count - 1.
		activeItem = (activeItem == 0) ? activeItem = menuItems.Count - 1 : activeItem -= 1;
		menuItems[activeItem].SetActive(true);
	}

	public void Deactivate() {
		pokedex.SetActive(false);
		playerMenu.SetActive(false);
		saveMenu.SetActive(false);
		optionsMenu.SetActive(false);
		gameObject.SetActive(false);
		// Clearing paused lets the player move and NPCs wander again, since both check it.
		Main.S.paused = false;
	}
		
	public IEnumerator Activate() {
		gameObject.SetActive(true);
		Main.S.paused = true;
		
		while(true){
		inSubMenu = false;
		// Started by name so that Update can stop it by name.
		yield return StartCoroutine("WaitForUser");
		inSubMenu = true;
		switch(activeItem){
		case 0:
			pokedex.SetActive(true);
			yield return StartCoroutine(WaitForUser());
			pokedex.SetActive(false);
			break;
		case 1:
			//code for if player selects pokemon or exit out of pokemon
			while(Player.S.num_pokemon > 0){
				yield return StartCoroutine(PokemonMenu.S.Activate(true));
				if(PokemonMenu.S.backPressed){ 
					print ("back pressed1");
					PokemonMenu.S.Deactivate();
					break;
				}
				yield return StartCoroutine(PokemonMenu.S.SelectPokemon());
				BattlePokemonSwitch.S.Deactivate();
				PokemonMenu.S.Deactivate();
				if(BattlePokemonSwitch.S.backPressed){ 
					print ("back pressed2");
					PokemonMenu.S.Deactivate();
					continue;
				}
				switch(BattlePokemonSwitch.S.activeItem){
				case 0:
					Pokemon temp = Player.S.pokemon[0];
					Player.S.pokemon[0] = Player.S.pokemon[PokemonMenu.S.activeItem];
					Player.S.pokemon[PokemonMenu.S.activeItem] = temp;
					continue;
				case 1:
					yield return StartCoroutine(PokemonStats1.S.Activate(Player.S.pokemon[PokemonMenu.S.activeItem]));
					PokemonStats1.S.Deactivate();

					yield return StartCoroutine(PokemonStats2.S.Activate(Player.S.pokemon[PokemonMenu.S.activeItem]));
					PokemonStats2.S.Deactivate();
					continue;
				case 2:
					continue;
				}
				break;
			}
			break;
		case 2:
			while(true){
				yield return StartCoroutine(ItemMenu.S.Activate(true));
				if(ItemMenu.S.backPressed){ 
					ItemMenu.S.Deactivate();
					break;
				}
				// The item menu's index is cast straight to ItemType, so the entry order must
				// follow the enum.
				ItemType item = (ItemType)ItemMenu.S.activeItem;
				switch(item){
				case ItemType.pokeball:
					continue;
				case ItemType.potion:
					// The item count is taken before a target is picked, and given back if that
					// pick is cancelled.
					if(Player.S.potions < 1 || Player.S.pokemon[0] == null){continue;}
					Player.S.potions--;
					break;
				case ItemType.antidote:
					if(Player.S.antidotes < 1 || Player.S.pokemon[0] == null){continue;}
					Player.S.antidotes--;
					break;
				}
				yield return StartCoroutine(PokemonMenu.S.Activate(true));
				if(PokemonMenu.S.backPressed){ 
					switch(item){
					case ItemType.potion:
						Player.S.potions++;
						break;
					case ItemType.antidote:
						Player.S.antidotes++;
						break;
					}
					PokemonMenu.S.Deactivate();
					continue;
				}
				Pokemon itemTarget = Player.S.pokemon[PokemonMenu.S.activeItem];
				// After the item is used, both menus close and the loop returns to the top menu.
				yield return StartCoroutine(ItemMenu.S.UseItem(item, itemTarget));
				PokemonMenu.S.Deactivate();
				ItemMenu.S.Deactivate();
				break;
			}
			break;
		case 3:
			playerMenu.SetActive(true);
			yield return StartCoroutine(WaitForUser());
			playerMenu.SetActive(false);
			break;
		case 4:
			saveMenu.SetActive(true);
			yield return StartCoroutine(WaitForUser());
			saveMenu.SetActive(false);
			break;
		case 5:
			optionsMenu.SetActive(true);
			yield return StartCoroutine(WaitForUser());
			optionsMenu.SetActive(false);
			break;
		// Entry 6 closes everything and ends the coroutine.
		case 6:
			Deactivate();
			yield break;
		default:
			yield break;
		}
		}
	}
	
	/// <summary>
	/// An A press during the half-second wait is ignored. After that, the loop yields one frame at
	/// a time until A goes down.
	/// </summary>
	public IEnumerator WaitForUser() {
		yield return new WaitForSeconds(0.5f);
		while (!Input.GetKeyDown(KeyCode.A)){
			yield return null;
		}
	}

}
