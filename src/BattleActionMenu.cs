/*
 * Runs the four-item battle action menu, laid out as a two-by-two grid where index 0 and 1 form
 * the left column and 2 and 3 the right, with even indices on the top row. Activate shows the menu
 * and sets BattleMain.S.battleActionMenuActive, which gates the arrow-key handling in Update, then
 * waits in ChooseAction for A. The chosen item is left in activeItem, and Deactivate clears the
 * flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleActionMenu : MonoBehaviour {

	public static BattleActionMenu S;

	public int activeItem;
	public List<GameObject> menuItems;

	void Awake () {
		S = this;
	}

	/// <summary>
	/// Every child becomes a menu item, and only item 0 starts visible as the highlight; the whole
	/// menu is then hidden until Activate is called.
	/// </summary>
	void Start () {
		bool first = true;
		activeItem = 0;
		foreach (Transform child in transform) {
			menuItems.Add (child.gameObject);
		}
		foreach (GameObject item in menuItems) {
			item.SetActive (false);
			if (first) {
				item.SetActive (true);
			}
			first = false;
		}
		Deactivate();
	}

	void Update () {
		if (BattleMain.S.battleActionMenuActive) {
			if (Input.GetKeyDown (KeyCode.DownArrow)) {
				MoveDownMenu ();
			} else if (Input.GetKeyDown (KeyCode.UpArrow)) {
				MoveUpMenu ();
			} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				MoveRightMenu ();
			} else if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				MoveLeftMenu ();
			}
		}
	}

	/// <summary>
	/// Down only moves from a top-row (even) item to the one below it, so from 0 it goes to 1 and
	/// from 1 nothing happens.
	/// </summary>
	public void MoveDownMenu ()  {
		if (activeItem % 2 == 0) {
			menuItems [activeItem].SetActive (false);
			activeItem += 1;
			menuItems [activeItem].SetActive (true);
		}
	}

	public void MoveUpMenu () {
		if (activeItem % 2 == 1) {
			menuItems [activeItem].SetActive (false);
			activeItem -= 1;
			menuItems [activeItem].SetActive (true);
		}
	}

	/// <summary>
	/// Right adds 2 from the left column, so 1 becomes 3, while 2 and 3 stay put.
	/// </summary>
	public void MoveRightMenu () {
		if (activeItem < 2) {
			menuItems [activeItem].SetActive (false);
			activeItem += 2;
			menuItems [activeItem].SetActive (true);
		}
	}

	public void MoveLeftMenu () {
		if (activeItem > 1) {
			menuItems [activeItem].SetActive (false);
			activeItem -= 2;
			menuItems [activeItem].SetActive (true);
		}
	}
		
	public void Deactivate () {
		gameObject.SetActive (false);
		BattleMain.S.battleActionMenuActive = false;
	}

	/// <summary>
	/// With reset false the previous highlight is kept, so reopening returns to the last chosen
	/// item.
	/// </summary>
	public IEnumerator Activate (bool reset = true) {
		if (reset) {
			menuItems [activeItem].SetActive (false);
			activeItem = 0;
			menuItems [activeItem].SetActive (true);

		}
		gameObject.SetActive (true);
		BattleMain.S.battleActionMenuActive = true;
		yield return StartCoroutine ("ChooseAction");
	}


	/// <summary>
	/// A presses in the first half second are ignored, and the coroutine ends on the first A press
	/// after that.
	/// </summary>
	public IEnumerator ChooseAction () {
		yield return new WaitForSeconds (0.5f);
		while (!Input.GetKeyDown (KeyCode.A)) {
			yield return null;
		}
	}
}
