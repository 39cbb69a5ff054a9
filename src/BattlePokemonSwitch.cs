/*
 * Runs a small cursor menu in battle whose child objects are highlight markers, with only the
 * selected one active at a time. Start collects the children and hides the panel. While
 * BattleMain.S.battlePokemonSwitchActive is set, Update moves the cursor with the arrow keys.
 * Activate shows the panel, raises that flag and yields ChooseSwitchOption, so a caller that
 * yields Activate resumes once A or S is pressed and can then read activeItem and backPressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlePokemonSwitch : MonoBehaviour {
    public static BattlePokemonSwitch S;
    public int activeItem;
    public List<GameObject> menuItems;
    public bool backPressed;

    void Awake() => S = this;

    void Start() {
        // The flag leaves only the first child active, so the cursor starts on item 0.
        bool firstPassed = true;
        activeItem = 0;
        foreach (Transform child in transform) {
            menuItems.Add(child.gameObject);
        }
        foreach (var menuItem in menuItems) {
            menuItem.SetActive(false);
            if(firstPassed) {
                menuItem.SetActive(true);
            }
            firstPassed = false;
        }
        Deactivate();
    }

    void Update() {
        if(BattleMain.S.battlePokemonSwitchActive) {
            if(Input.GetKeyDown(KeyCode.DownArrow)) {
                MoveDownMenu();
            } else if(Input.GetKeyDown(KeyCode.UpArrow)) {
                MoveUpMenu();
            }
        }
    }

    public void MoveDownMenu() {
        menuItems[activeItem].SetActive(false);
        // Wraps at the ends: with three items, pressing down on index 2 returns to 0.
        activeItem = (activeItem == menuItems.Count-1) ? 0 : activeItem+=1;
        menuItems[activeItem].SetActive(true);
    }

    public void MoveUpMenu() {
        menuItems[activeItem].SetActive(false);
        activeItem = activeItem == 0 ? menuItems.Count-1 : activeItem-=1;
        menuItems[activeItem].SetActive(true);
    }

    public void Deactivate() {
        gameObject.SetActive(false);
        BattleMain.S.battlePokemonSwitchActive = false;
    }

    public IEnumerator Activate(bool reset=true) {
        // when requested, move the cursor back to the first option
        if(reset) {
            menuItems[activeItem].SetActive(false);
            activeItem = 0;
            menuItems[activeItem].SetActive(true);
        }
        
        gameObject.SetActive(true);
        BattleMain.S.battlePokemonSwitchActive = true;
        backPressed = false;
        yield return StartCoroutine("ChooseSwitchOption");
    }

    public IEnumerator ChooseSwitchOption() {
        // Input is ignored for the first half second after the menu opens.
        yield return new WaitForSeconds(0.5f);
        // wait until the user confirms (A) or goes back (S)
        while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)) {
            yield return null;
        }
        // GetKeyDown is still true in the frame the loop ended, so backPressed is true only when S
        // ended the wait; A leaves it false.
        backPressed = Input.GetKeyDown(KeyCode.S);
    }
}
