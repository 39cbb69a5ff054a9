/*
 * Runs a two-item yes/no menu in which child 0 is yes and child 1 is no, and only the highlighted
 * child is shown. Update moves the highlight only while Main's yesNoMenuActive is set. Activate
 * starts ChooseItem, which waits for A or S and then sets selectedYes and backPressed for the
 * caller to read after the coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YesNoMenu : MonoBehaviour {
	public static YesNoMenu S;

	public int activeItem;

	public List<GameObject> menuItems;

	public bool backPressed;
	public bool selectedYes;

	void Awake(){
		S = this;
	}
	// Use this for initialization
	void Start () {
		activeItem = 0;

		foreach (Transform child in transform){
			menuItems.Add(child.gameObject);
		}
		// Both highlights start hidden. Activate with reset turns on the one for yes.
		for (int i = 0; i<2; i++){
			menuItems[i].SetActive(false);
		}
		Deactivate();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Main.S.yesNoMenuActive){
            if(Input.GetKeyDown(KeyCode.DownArrow)){
                MoveDownMenu();
            }else if(Input.GetKeyDown(KeyCode.UpArrow)){
               	MoveUpMenu();

            }
        }
	}

	/// <summary>
	/// With two items, moving down and moving up both swap between 0 and 1, so the highlight wraps.
	/// </summary>
	public void MoveDownMenu(){
		menuItems[activeItem].SetActive(false);

		if (activeItem == 1) activeItem = 0;
		else activeItem = 1;

		menuItems[activeItem].SetActive(true);
	}

	public void MoveUpMenu(){
		menuItems[activeItem].SetActive(false);

		if (activeItem == 0) activeItem = 1;
		else activeItem = 0;

		menuItems[activeItem].SetActive(true);
	}

	public void Deactivate(){
			gameObject.SetActive(false);
			Main.S.yesNoMenuActive = false;
	}

	/// <summary>
	/// Passing false keeps the last highlighted item.
	/// </summary>
	public IEnumerator Activate(bool reset = true){
		if(reset){
			activeItem = 0;
			menuItems[activeItem].SetActive(true);
			menuItems[1].SetActive(false);
		}
		gameObject.SetActive(true);

		Main.S.yesNoMenuActive = true;

		backPressed = false;
		selectedYes = false;
		yield return StartCoroutine("ChooseItem");
	}

	public IEnumerator ChooseItem(){
		yield return new WaitForSeconds(0.5f);

		while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)){

            yield return null;
        }

        // Yes is chosen only when A is pressed on item 0. A on item 1 leaves both results false.
        if (Input.GetKeyDown(KeyCode.A) && activeItem == 0){
        	selectedYes = true;
        }

        backPressed = Input.GetKeyDown(KeyCode.S);

	}

}
