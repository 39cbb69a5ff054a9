/*
 * Controls the player's grid walking and interactions. Awake sets the singleton and the starting
 * item counts. Start collects the wandering NPCs so FixedUpdate can stop the player whenever one
 * claims its target tile. Each FixedUpdate reads the arrow keys while the player is idle, uses
 * rays to cancel a step or double it at ledges, and glides to a rounded target. On arrival it
 * picks background music by position and may roll for a wild battle in grass. CheckForAction
 * handles the A key: talking to NPCs, reading signs by position, or picking up items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : Human {

	public static Player S;
	public Sprite upSprite;
	public Sprite downSprite;
	public Sprite rightSprite;
	public Sprite leftSprite;
	public SpriteRenderer sprend;
	public RaycastHit hitInfo;
	public bool moving;
	public Vector3 targetPos;
	public Vector3 leavingPos;
	public Vector3 moveVec;
	public float moveSpeed;
	public int tileSize;

	public bool ________________;
	public bool pressingInput;
	public bool movingIntoGrass;
	public bool seen; //when an npc sees the player they block movement
	/// <summary>
	/// Compared against a roll of 1 to 100 on each step into grass, so 15 starts a battle 14 times
	/// in 100.
	/// </summary>
	public int chanceToBattle;
	
	private bool invincible;
	private int[] savedHealth;

	public int pokeballs;
	public int potions;
	public int antidotes;
	
	public int money; //to buy items and pokeballs with
	
	private bool lastAnimationMovingUpdate;
	/// <summary>
	/// Filled once in Start from the children of the NPCs object that have wandering set.
	/// </summary>
	private List<NPC> NPC_wandering_list;
	public bool chose_starter;
	public bool hasVisitedVeridian;

	// Use this for initialization
	void Awake () {
		S = this;
		pokeballs = 4;
		potions = 2;
		antidotes = 2;
		chanceToBattle = 15;
		moving = false;
		pressingInput = false;
		movingIntoGrass = false;
		money = 0;
		seen = false;
		invincible = false;
		savedHealth = new int[3];
		lastAnimationMovingUpdate = false;
		// NPC.CheckForObstacle treats leavingPos as occupied, so it starts on the current tile.
		leavingPos = pos;
		chose_starter = false;
		hasVisitedVeridian = false;
	}
	
	void Start () {
		sprend = gameObject.GetComponent<SpriteRenderer>();
		
 		NPC_wandering_list = new List<NPC>();
		
		//Make a list of NPCs that can wander
 		Transform NPCs = GameObject.Find("NPCs").GetComponent<Transform>();
 		foreach(Transform child in NPCs){
 			NPC NPCchild = child.gameObject.GetComponent<NPC>();
 			if(NPCchild.wandering){
 				NPC_wandering_list.Add(NPCchild);
 			}
 		}
 	}

	void FixedUpdate () {
		
		//debugging keys to give players pokemon
		Pokemon[] givePokemon = new Pokemon[6];
		if(Input.GetKeyDown(KeyCode.Alpha1)){
			givePokemon[0] = Main.S.pokemon_dict["charmander"];
			Player.S.GivePokemon(givePokemon);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2)){
			givePokemon[0] = Main.S.pokemon_dict["squirtle"];
			Player.S.GivePokemon(givePokemon);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3)){
			givePokemon[0] = Main.S.pokemon_dict["bulbasaur"];
			Player.S.GivePokemon(givePokemon);
		}
		
		
		
		
		
		//code involving battle with pokemon
		if (Main.S.inBattle) {
			if (pressingInput) {
				pressingInput = false;
				updateAnimation();
			}
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.I)){
			if(!invincible){
				invincible = true;
				
				for(int i = 0; i < 6; i++){
					if(pokemon[i] != null){
						pokemon[i].invincible = true;
					}
				}
				StartCoroutine(PlayDialogue("Invincibility: ON"));
			}
			else{
			
				for(int i = 0; i < 6; i++){
					invincible = false;
					if(pokemon[i] != null){
						pokemon[i].invincible = false;
					}	
				}
				StartCoroutine(PlayDialogue("Invincibility: OFF"));
			}			
		}
		
		if(!moving && !seen && !Main.S.inDialogue && !Main.S.paused){
			
			if(Input.GetKeyDown(KeyCode.A)){
				CheckForAction();
			}
			
			// Keys are checked in the order right, left, down, up, and each one overwrites the
			// last. Holding right and up therefore moves up.
			if(Input.GetKey(KeyCode.RightArrow)){
				moveVec = Vector3.right;
				direction = Direction.right;
				sprend.sprite = rightSprite;
				moving = true;
				pressingInput = true;
			}
			
			if(Input.GetKey(KeyCode.LeftArrow)){
				moveVec = Vector3.left;
				direction = Direction.left;
				sprend.sprite = leftSprite;
				moving = true;	
				pressingInput = true;
			}
			
			if(Input.GetKey(KeyCode.DownArrow)){
				moveVec = Vector3.down;
				direction = Direction.down;
				sprend.sprite = downSprite;
				moving = true;	
				pressingInput = true;
			}
			
			if(Input.GetKey(KeyCode.UpArrow)){
				moveVec = Vector3.up;
				direction = Direction.up;
				sprend.sprite = upSprite;
				moving = true;	
				pressingInput = true;
			}
			
			// With no arrow held, moveVec is cleared, so the target below is the current tile.
			if(!moving){
				stopPlayer();
			}
			
			if (seen)
				stopPlayer();
			
			// A blocking layer within 1.3 units cancels the step, but the facing and sprite still
			// turn.
			if(Physics.Raycast (GetRay(direction), out hitInfo, 1.3f, GetLayerMask("Immovable", "WaterTile", "NPC", "Item", "Sign"))){
				moveVec = Vector3.zero; 
				moving = false;
			}
			// A ledge one unit ahead blocks every direction except down. Facing down, moveVec
			// doubles and the player hops two tiles.
			if(Physics.Raycast (GetRay(direction), out hitInfo, 1.0f, GetLayerMask("Ledge"))){
				if(direction != Direction.down){
					moveVec = Vector3.zero;
					moving = false;
				}
				else{
					moveVec *= 2f;
				}
			}
			
			// Grass is checked for the tile being entered; the battle roll happens on arrival.
			if(Physics.Raycast (GetRay(direction), out hitInfo, 1.0f, GetLayerMask("Grass"))){
				movingIntoGrass = true;
			}
			else{
				movingIntoGrass = false;
			}
			
			// Rounding keeps targets on whole-unit tiles.
			targetPos = pos + moveVec;
			targetPos.x = Mathf.Round (targetPos.x);
			targetPos.y = Mathf.Round (targetPos.y);
		}
		
		else if(moving){
			// Snaps once the leftover distance is less than one step's travel.
			if((targetPos - pos).magnitude < moveSpeed * Time.fixedDeltaTime){
				
				// Position boxes choose the clip. Each box restarts the source only when the clip
				// differs, so walking around inside a region does not restart its music.
				if(targetPos.x > 60 && targetPos.x < 79 && targetPos.y > 53 && targetPos.y < 70 || 
					targetPos.x > 48 && targetPos.x < 57 && targetPos.y > 63 && targetPos.y < 73 ||
					targetPos.x > 28 && targetPos.x < 37 && targetPos.y > 63 && targetPos.y < 73) {
						if(BackgroundMusic.S.source.clip != BackgroundMusic.S.palletTown){
							BackgroundMusic.S.source.clip = BackgroundMusic.S.palletTown;
							BackgroundMusic.S.source.Play ();
						}
				}
				else if(targetPos.x > 9 && targetPos.x < 20 && targetPos.y > 63 && targetPos.y < 76) {
						if(BackgroundMusic.S.source.clip != BackgroundMusic.S.oakLab){
							BackgroundMusic.S.source.clip = BackgroundMusic.S.oakLab;
							BackgroundMusic.S.source.Play ();
						}
				}
				else if(targetPos.x > 61 && targetPos.x < 76 && targetPos.y > 69 && targetPos.y < 113) {
						if(BackgroundMusic.S.source.clip != BackgroundMusic.S.route1){
							BackgroundMusic.S.source.clip = BackgroundMusic.S.route1;
							BackgroundMusic.S.source.Play ();
						}
				}
				else if ((targetPos.x < 76 && targetPos.y > 112) ||
					(targetPos.x < -85)){
					if(BackgroundMusic.S.source.clip != BackgroundMusic.S.veridianCity){
						// Records the visit the first time this clip is switched in. Blackout uses
						// it to choose the respawn point.
						hasVisitedVeridian = true;
						BackgroundMusic.S.source.clip = BackgroundMusic.S.veridianCity;
						BackgroundMusic.S.source.Play ();
					}
				}
				else if(targetPos.x > -13 && targetPos.x < 0 && targetPos.y > 63 && targetPos.y < 72 ||
					targetPos.x > -34 && targetPos.x < -13 && targetPos.y > 63 && targetPos.y < 72 ) {
						if(BackgroundMusic.S.source.clip != BackgroundMusic.S.pokemonCenter){
							BackgroundMusic.S.source.clip = BackgroundMusic.S.pokemonCenter;
							BackgroundMusic.S.source.Play ();
						}
				}
				pos = targetPos;
				moving = false;
				// Between steps leavingPos equals pos, so NPCs see a single occupied tile.
				leavingPos = pos;
				// No wild battle starts while an NPC has seen the player.
				if(movingIntoGrass && !seen){
					int randomAttempt = Random.Range(1, 101);
					if(randomAttempt < chanceToBattle){
						StartCoroutine(startWildBattle());
					}
				}
			}
			else{
				pos += (targetPos - pos).normalized * moveSpeed * Time.fixedDeltaTime;
			}
		}

		// Runs every step, even mid-walk. Movement stops if a wandering NPC's target, position or
		// leaving tile matches the player's target.
		foreach(NPC n in NPC_wandering_list){
			if (n.targetPos == targetPos || n.pos == targetPos || n.leavingPos == targetPos){
				stopPlayer();
			}
		}
		
		updateAnimation();
	
	}
	
	/// <summary>
	/// The music switches before the transition, and the battle starts only after Main.S.Transition
	/// finishes.
	/// </summary>
	public IEnumerator startWildBattle() {
		BackgroundMusic.S.source.clip = BackgroundMusic.S.wildBattle;
		BackgroundMusic.S.source.Play();
		yield return StartCoroutine(Main.S.Transition());
		BattleMain.S.ActivateWildBattle();
	}
	
	/// <summary>
	/// One-unit rays are tried in the order NPC, Sign, Item, and only the first layer hit acts.
	/// </summary>
	public void CheckForAction() {
		if(Physics.Raycast (GetRay(direction), out hitInfo, 1.0f, GetLayerMask("NPC"))){
			
			NPC otherNPC = hitInfo.collider.gameObject.GetComponent<NPC>();
			otherNPC.FaceOther(direction);
			StartCoroutine(otherNPC.PlayDialogue());
			
			// An NPC tagged Nurse also heals the whole party, in the same call that starts its
			// dialogue.
			if(otherNPC.CompareTag("Nurse")){
				recoverAllPokemon(pokemon);
			}
			
		}
		else if(Physics.Raycast (GetRay(direction), out hitInfo, 1.0f, GetLayerMask("Sign"))){

			// Signs are told apart by exact world x and y, so moving a sign object changes or
			// silences its text.
			if(hitInfo.collider.gameObject.transform.position.x == 67){
				if(hitInfo.collider.gameObject.transform.position.y == 62){
					StartCoroutine(PlayDialogue("Pallet Town"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 63){
				if(hitInfo.collider.gameObject.transform.position.y == 66){
					StartCoroutine(PlayDialogue("Red's House"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 71){
				if(hitInfo.collider.gameObject.transform.position.y == 66){
					StartCoroutine(PlayDialogue("Blue's House"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 73){
				if(hitInfo.collider.gameObject.transform.position.y == 58){
					StartCoroutine(PlayDialogue("Professor Oak's Lab"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 67){
				if(hitInfo.collider.gameObject.transform.position.y == 80){
					StartCoroutine(PlayDialogue("Route 1"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 57){
				if(hitInfo.collider.gameObject.transform.position.y == 126){
					StartCoroutine(PlayDialogue("Viridian City"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 61){
				if(hitInfo.collider.gameObject.transform.position.y == 128){
					StartCoroutine(PlayDialogue("Replenish HP and PP at a Pokecenter!"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 67){
				if(hitInfo.collider.gameObject.transform.position.y == 136){
					StartCoroutine(PlayDialogue("Viridian City Gym"));
				}
			}
			if(hitInfo.collider.gameObject.transform.position.x == 59){
				if(hitInfo.collider.gameObject.transform.position.y == 142){
					StartCoroutine(PlayDialogue("Route 66"));
				}
			}
		}
		
		else if(Physics.Raycast (GetRay(direction), out hitInfo, 1.0f, GetLayerMask("Item"))){
			GameObject hitObject = hitInfo.transform.gameObject;
			// Objects tagged Starter use Pokeball, and every other item uses ItemGround.
			if(hitObject.CompareTag("Starter"))
			{
				Pokeball otherItem = hitObject.GetComponent<Pokeball>();
				otherItem.Select();
			}
			else{
				ItemGround otherItem = hitObject.GetComponent<ItemGround>();
				otherItem.Select();
			}
			
		}
	}
	
	/// <summary>
	/// A door z of zero or less takes the player's current z, so (10, 20, 0) becomes (10, 20,
	/// current z). Any step in progress is cancelled.
	/// </summary>
	public void MoveThroughDoor(Vector3 doorLoc){
		if(doorLoc.z <= 0){
			doorLoc.z = transform.position.z;
		}
		moving = false;
		moveVec = Vector3.zero;
		transform.position = doorLoc;		
	}
	
	/// <summary>
	/// Moving follows pressingInput rather than moving, and is forced false while seen or in
	/// dialogue.
	/// </summary>
	public void updateAnimation() {
		if(seen || Main.S.inDialogue){
			GetComponent<Animator>().SetBool("Moving", false);
		}
		else{
			GetComponent<Animator>().SetBool("Moving", pressingInput);
		}
		GetComponent<Animator>().SetInteger("Direction", (int)direction);
	}
	
	/*****************
	 * All Metthods
	 */
	public void stopPlayer () {
		moveVec = Vector3.zero;
		moving = false;
		pressingInput = false;
	}
	/// <summary>
	/// Calls recover on each non-null entry of the array passed in.
	/// </summary>
	public void recoverAllPokemon(Pokemon[] pokemon) {
		for (int i = 0; i < pokemon.Length; ++i) {
			if(pokemon[i] != null){
				pokemon[i].recover();
			}
		}
	}
	
	/// <summary>
	/// Heals the party, then uses hasVisitedVeridian to choose the respawn. Each branch sets its
	/// town clip and a fixed position with z at -0.1.
	/// </summary>
	public void Blackout() {
		
		// Bring back all pokemon's health and status conditions
		for (int i = 0; i < pokemon.Length; ++i) {
			if(pokemon[i] != null){
				pokemon[i].recover();
			}
		}
		
		if (hasVisitedVeridian) {
			BackgroundMusic.S.source.clip = BackgroundMusic.S.veridianCity;
			BackgroundMusic.S.source.Play ();
			float newX = 63;
			float newY = 117;
			float newZ = -0.1f;
			pos = new Vector3(newX, newY, newZ);
		} else {
			BackgroundMusic.S.source.clip = BackgroundMusic.S.palletTown;
			BackgroundMusic.S.source.Play ();
			// Put the player inside his house
			float newX = 65;
			float newY = 65;
			float newZ = -0.1f;
			pos = new Vector3(newX, newY, newZ);
		}
	}
	
	/// <summary>
	/// Hides the box once the ShowMessage coroutine ends.
	/// </summary>
	private IEnumerator PlayDialogue(string message) {
		yield return StartCoroutine(Dialogue.S.ShowMessage(message));
		Dialogue.S.HideDialogueBox();
	}
}
