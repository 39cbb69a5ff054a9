/*
 * Runs the item menu: three cursor markers among its children, count labels refreshed from
 * Player.S, and the effect of each item. Activate refreshes the counts, optionally resets the
 * cursor, shows the panel, sets Main.S.itemMenuActive and yields ChooseItem, leaving activeItem
 * and backPressed for the caller. UseItem applies one item to a target Pokémon and shows the
 * outcome through BattleDialog. Hide and Show move the panel in depth instead of toggling it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemMenu : MonoBehaviour {
    public static ItemMenu S;
    public int activeItem;
    public List<GameObject> menuItems;
    public bool backPressed;

    void Awake() => S = this;

    void Start() {
        activeItem = 0;
        foreach (Transform child in transform) {
            menuItems.Add(child.gameObject);
        }
        // Only the first three children are cursor markers; hiding them leaves the rest of the
        // panel visible, and Activate turns one back on.
        for(int i = 0; i < 3; i++) {
            menuItems[i].SetActive(false);
        }
        Deactivate();
    }

    void Update() {
        if(Main.S.itemMenuActive) {
            if(Input.GetKeyDown(KeyCode.DownArrow)) {
                MoveDownMenu();
            } else if(Input.GetKeyDown(KeyCode.UpArrow)) {
                MoveUpMenu();
            }
        }
    }

    public void MoveDownMenu() {
        menuItems[activeItem].SetActive(false);
        // The cursor always cycles over exactly three entries, 0 to 2, regardless of how many
        // children the menu has.
        activeItem = (activeItem == 2) ? 0 : activeItem+=1;
        menuItems[activeItem].SetActive(true);
    }

    public void MoveUpMenu() {
        menuItems[activeItem].SetActive(false);
        activeItem = activeItem == 0 ? 2 : activeItem-=1;
        menuItems[activeItem].SetActive(true);
    }

    public void Deactivate() {
        gameObject.SetActive(false);
        Main.S.itemMenuActive = false;
    }

    public void SetText() {
        // Children 6, 7 and 8 are the count labels, so this depends on the child order in the
        // hierarchy.
        menuItems[6].GetComponent<GUIText>().text = "x"+Player.S.pokeballs;
        menuItems[7].GetComponent<GUIText>().text = "x"+Player.S.potions;
        menuItems[8].GetComponent<GUIText>().text = "x"+Player.S.antidotes;
    }

    public IEnumerator Activate(bool reset=true) {
        // refresh item counts, and when requested move the cursor back to the first item

        SetText();
        
        if(reset) {
            menuItems[activeItem].SetActive(false);
            activeItem = 0;
            menuItems[activeItem].SetActive(true);
        }
        
        gameObject.SetActive(true);
        Main.S.itemMenuActive = true;
        backPressed = false;
        yield return StartCoroutine("ChooseItem");
    }

    public IEnumerator ChooseItem() {
        yield return new WaitForSeconds(0.5f);
        // wait until the user confirms (A) or goes back (S)
        while(!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.S)) {
            yield return null;
        }
        backPressed = Input.GetKeyDown(KeyCode.S);
    }

    /// <summary>
    /// Item counts are left unchanged here; each branch shows its message with BattleDialog and
    /// hides it before returning.
    /// </summary>
    public IEnumerator UseItem(ItemType t, Pokemon p) {
        switch(t) {
            case(ItemType.pokeball):
                // get last pokemon as index
                int lastIndex = 5;
                while(Player.S.pokemon[lastIndex] == null) lastIndex--;
                lastIndex++;
                // random roll must exceed threshhold in order to be caught
                int catch_chance = Random.Range(1,101);
                string catch_message = string.Empty;
                // At 10 HP and level 5 this is floor(50 / 1.5) = 33, so rolls 34 to 100 catch,
                // about 67%; a Pokémon at 0 HP gives 0 and is always caught.
                int catch_num = (int)Mathf.Floor(p.current_health*p.level/1.5f);
                // temporary for debuggin
                Debug.Log(catch_num);
                if(catch_chance > catch_num) {
                    print(lastIndex);
                    print(p);
                    // give the enemy pokemon to player
                    Player.S.pokemon[lastIndex] = p;
                    Player.S.num_pokemon++;
                    // go back to background music and set message
                    BackgroundMusic.S.source.clip = BackgroundMusic.S.wildVictory;
                    BackgroundMusic.S.source.Play();
                    catch_message = "You caught "+p.poke_name+"!";
                    // show and hide victory screen
                    yield return StartCoroutine(BattleDialog.S.ShowMessage(catch_message, true));
                    BattleDialog.S.Hide();
                    // close pokemon out
                    PokemonMenu.S.Deactivate();
                    BattleMain.S.Deactivate();
                    Deactivate();
                } else {
                    // set message
                    catch_message = p.poke_name+" escaped!";
                    // show and hide message
                    yield return StartCoroutine(BattleDialog.S.ShowMessage(catch_message, true));
                    BattleDialog.S.Hide();
                }
                break;
            case(ItemType.potion):
                p.increase_health(20);
                // set up pokemon; the battle panel has one only in battle
                if(Main.S.inBattle) {
                    PlayerPokemonInfo.S.SetText();
                }
                // update health bars
                StartCoroutine(PokemonMenu.S.UpdateHealthBars());
                string potion_message = p.poke_name+" gained 20 HP!";
                // show and hide message
                yield return StartCoroutine(BattleDialog.S.ShowMessage(potion_message, true));
                BattleDialog.S.Hide();
                break;
            case(ItemType.antidote):
                string antidote_message = string.Empty;
                switch(p.status) {
                    case(Status.burned):
                        antidote_message = p.poke_name+" healed from the burn!";
                        break;
                    case(Status.poisoned):
                        antidote_message = p.poke_name+" healed from poison!";
                        break;
                    case(Status.sleeping):
                        antidote_message = p.poke_name+" woke up!";
                        break;
                    case(Status.normal):
                        antidote_message = "The antidote has no effect!";
                        break;
                }
                // Status is reset to normal in every case, including when it was already normal.
                p.status = Status.normal;
                yield return StartCoroutine(BattleDialog.S.ShowMessage(antidote_message, true));
                BattleDialog.S.Hide();
                break;
        }
    }

    /// <summary>
    /// Hides by depth rather than by deactivation: the panel and all its children move to z -10,
    /// below any GUI element at a higher z.
    /// </summary>
    public void Hide() {
        // move gui textures and gui texts back to z -10
        foreach (Transform child in transform) {
            if(child.gameObject.GetComponent<GUITexture>() != null) {
                child.gameObject.transform.position = new Vector3(child.gameObject.transform.position.x, child.gameObject.transform.position.y, -10f);
                print(child.gameObject.transform.position);
            }
            else {
                child.gameObject.transform.position = new Vector3(child.gameObject.transform.position.x, child.gameObject.transform.position.y, -10f);
                print(child.gameObject.transform.position);
            }
        }
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -10f);
    }

    public void Show() {
        // move gui textures and gui texts forward to z 104
        foreach (Transform child in transform) {
            if(child.gameObject.GetComponent<GUITexture>() != null) {
                child.gameObject.transform.position = new Vector3(child.gameObject.transform.position.x, child.gameObject.transform.position.y, 104f);
                print(child.gameObject.transform.position);
            }
            else {
                child.gameObject.transform.position = new Vector3(child.gameObject.transform.position.x, child.gameObject.transform.position.y, 104f);
                print(child.gameObject.transform.position);
            }
        }
        // The panel sits at 103 while its children sit at 104, so the texts and textures draw in
        // front of the panel itself.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 103f);
    }
}
