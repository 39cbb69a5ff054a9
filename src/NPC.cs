/*
 * Moves a non-player character one tile at a time on a grid. Each physics step it turns its sprite
 * to match its facing. While it is on screen it sometimes wanders one tile, staying within set
 * limits. If it is hostile, it walks toward the player once a ray along its facing reaches them
 * with nothing in the way. Every move works the same way: set targetPos, raise moving, then glide
 * pos toward the target until it snaps. Arriving beside the player runs StartBattleWithMessage,
 * which shows speech, switches the music, runs the transition and hands this NPC to the trainer
 * battle.
 */
using UnityEngine;
using System.Collections;

public class NPC : Human {
	public string speech;
	public string after_battle_speech;
	public string defeat_speech;
	private bool seen_player;
	/// <summary>
	/// Set when an approach ends beside the player. The sight check stays off until
	/// StartBattleWithMessage clears it.
	/// </summary>
	private bool reached_player;

	public Sprite upSprite;
	public Sprite downSprite;
	public Sprite rightSprite;
	public Sprite leftSprite;
	public SpriteRenderer sprend;
	public RaycastHit hitInfo;
	public bool moving;
	public bool movingTowardsPlayer;
	/// <summary>
	/// The tile being stepped to. The player compares this against its own target so it does not
	/// walk into this NPC.
	/// </summary>
	public Vector3 targetPos;
	/// <summary>
	/// The last tile of an approach: one tile short of the player's target, or the current tile if
	/// the player is already next to this NPC.
	/// </summary>
	public Vector3 endPos;
	public Vector3 moveVec;
	public float moveSpeed;
	public float sightRange;
	public int tileSize;
	public RaycastHit playerHitInfo;
	public bool hostile;

	public bool wandering;
	private bool on_screen;
	public Vector3 leavingPos;
	/// <summary>
	/// Tile limits from the start tile on each axis. horizontalDistance and verticalDistance hold
	/// the net offset, and a step past plus or minus a limit is refused.
	/// </summary>
	public int verticalWanderLimit;
	public int horizontalWanderLimit;
	private int verticalDistance;
	private int horizontalDistance;
	/// <summary>
	/// Counts FixedUpdate calls since the last wander roll that succeeded.
	/// </summary>
	private int wanderingTime;
	public int minimumWanderingTime;
	/// <summary>
	/// Compared against a roll of 1 to 100, so a value of 30 succeeds 29 times in 100.
	/// </summary>
	public int wanderingRate;

	void Start () {
		seen_player = false;
		reached_player = false;
		sprend = gameObject.GetComponent<SpriteRenderer>();
		moving = false;
		
		wanderingTime = 0;
		verticalDistance = 0;
		horizontalDistance = 0;
		// The player treats leavingPos as occupied, so it starts on the current tile.
		leavingPos = pos;
		
		// The facing is read from whichever sprite the renderer starts with. If none of them
		// match, direction keeps its value.
		if(sprend.sprite == upSprite){
			direction = Direction.up;
		}
		else if(sprend.sprite == downSprite){
			direction = Direction.down;
		}
		else if(sprend.sprite == rightSprite){
			direction = Direction.right;
		}
		else if(sprend.sprite == leftSprite){
			direction = Direction.left;
		}
		
		// Primes moveVec so that targetPos points one tile ahead in the starting facing.
		changeMoveVecWithDirection();
		targetPos = pos + moveVec;
	}

	/// <summary>
	/// Raises inDialogue and stops the player's walk animation before anything else. Hostile NPCs
	/// skip the plain talk and go straight to the battle sequence, which shows the speech itself.
	/// </summary>
	public IEnumerator PlayDialogue() {
		Main.S.inDialogue = true;
		Player.S.pressingInput = false;
		Player.S.updateAnimation();
		
		if(!hostile){
			yield return StartCoroutine(Dialogue.S.ShowMessage(speech));
			Dialogue.S.HideDialogueBox();
		}
		else{
			StartCoroutine("StartBattleWithMessage");
		}
	}
	
	void FixedUpdate () {
		switch (direction){
		case Direction.up:
			sprend.sprite = upSprite;
			break;
		case Direction.down:
			sprend.sprite = downSprite;
			break;
		case Direction.right:
			sprend.sprite = rightSprite;
			break;
		case Direction.left:
			sprend.sprite = leftSprite;
			break;
		}
		
		// Viewport coordinates run from 0 to 1 across the camera view, so wandering only happens
		// while the NPC is visible.
		Vector3 screenPoint = Main.S.GetComponent<Camera>().WorldToViewportPoint(pos);
        if (screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1) {
			on_screen = true;
        }
		else {
			on_screen = false;
		}

		// The modulo means rolls happen only at multiples of minimumWanderingTime past the
		// minimum. With 50, rolls come at counts 100, 150, 200 and so on.
		if(wandering && 
			!moving && 
			!Main.S.inDialogue && 
			!Main.S.paused && 
			!Main.S.inBattle && 
			!movingTowardsPlayer && 
			on_screen &&
			wanderingTime > minimumWanderingTime && 
			wanderingTime % minimumWanderingTime == 0){
			
			int randomAttempt = Random.Range(1, 101);
			
			if(randomAttempt < wanderingRate){
				wanderingTime = 0;
				// A blocked or limit-reached direction bumps wanderChoice to the next case, so a
				// choice tries its own direction and then each later one. If down fails too, the
				// value becomes 4 and no step is taken.
				int wanderChoice = Random.Range(0, 4);
				
				if(wanderChoice == 0){
					direction = Direction.left;
					if(CheckForObstacle ()|| horizontalDistance == -horizontalWanderLimit){
						wanderChoice += 1;
					}
					else{
						horizontalDistance -= 1;
					}			
				}
				
				if(wanderChoice == 1){
					direction = Direction.right;
					if(CheckForObstacle ()|| horizontalDistance == horizontalWanderLimit){
						wanderChoice += 1;
					}
					else{
						horizontalDistance += 1;
					}	
				}	
				
				if(wanderChoice == 2){
					direction = Direction.up;
					if(CheckForObstacle ()|| verticalDistance == verticalWanderLimit){
						wanderChoice += 1;
					}
					else{
						verticalDistance += 1;
					}	
				}
				
				if(wanderChoice == 3){
					direction = Direction.down;
					if(CheckForObstacle ()|| verticalDistance == -verticalWanderLimit){
						wanderChoice += 1;
					}
					else{
						verticalDistance -= 1;
					}	
				}	
				
				if(wanderChoice != 4){
					// moveVec was refreshed by the last CheckForObstacle call, so the new target
					// follows the direction actually chosen. It is rounded to whole tiles before
					// the final check.
					leavingPos = pos;
					targetPos = pos + moveVec;
					targetPos.x = Mathf.Round (targetPos.x);
					targetPos.y = Mathf.Round (targetPos.y);
					
					if(!CheckForObstacle()){
						changeMoveVecWithDirection();
						StartCoroutine("delay");
						moving = true;
					}
					else{
						// No step is taken, so the count made for it goes back.
						horizontalDistance -= (int) moveVec.x;
						verticalDistance -= (int) moveVec.y;
					}
				}
			}
		}

		wanderingTime += 1;
		
		if(hostile && 
			!moving && 
			!Main.S.inBattle && 
			!Main.S.paused && 
			!Main.S.inDialogue && 
			!movingTowardsPlayer && 
			!reached_player &&
			Physics.Raycast(GetRay(direction), out playerHitInfo, sightRange, GetLayerMask("Player"))){
			
			// A second ray, one unit shorter, looks for blockers. The approach starts only when
			// the blocker is farther away than the player's target tile.
			float adjustedRange = sightRange - 1;
			
			if(Physics.Raycast (GetRay(direction), out hitInfo, adjustedRange, GetLayerMask("Immovable", "WaterTile", "NPC", "Ledge", "Sign"))){
				Vector3 rayCastPosition = hitInfo.transform.gameObject.GetComponent<Transform>().position;
				if((rayCastPosition - pos).magnitude > (Player.S.targetPos - pos).magnitude){
					startMovingTowardsPlayer();
				}
			}
			else{	
				startMovingTowardsPlayer();
			}
		}
		
		if(moving){
			// Snaps once the remaining distance is less than one step's travel, so pos lands
			// exactly on targetPos instead of overshooting.
			if((targetPos - pos).magnitude < moveSpeed * Time.fixedDeltaTime){
				pos = targetPos;
				moving = false;
				
				if(movingTowardsPlayer){
					// Each arrival during an approach does one of two things. At endPos it turns
					// the player with FaceOther and starts the battle. Anywhere else it queues the
					// next tile along the same moveVec.
					if(endPos == pos){
						Player.S.FaceOther(direction);
						pos = endPos;
						moving = false;
						reached_player = true;
						StartCoroutine("StartBattleWithMessage");
					}
					else{
						targetPos = pos + moveVec;
						moving = true;
						targetPos.x = Mathf.Round (targetPos.x);
						targetPos.y = Mathf.Round (targetPos.y);
					}
				}
			}
			else{
				pos += (targetPos - pos).normalized * moveSpeed * Time.fixedDeltaTime;
			}
		}

		if(wandering || hostile){
			updateAnimation();
		}
	}
	
	public IEnumerator StartBattleWithMessage() {
		yield return StartCoroutine(Dialogue.S.ShowMessage(speech));
		Dialogue.S.HideDialogueBox();
		
		BackgroundMusic.S.source.clip = BackgroundMusic.S.trainerBattle;
		BackgroundMusic.S.source.Play();
		
		yield return StartCoroutine(Main.S.Transition());
		
		BattleMain.S.ActivateTrainerBattle(this);
		Player.S.seen = false;
		// Clearing these flags lets the player move again. Only hostile, which SetNonHostile
		// clears, then keeps the sight check from firing again.
		movingTowardsPlayer = false;
		reached_player = false;
	}
	
	public void SetNonHostile(){
		// After this, talking to the NPC gives after_battle_speech through the plain path of
		// PlayDialogue.
		speech = after_battle_speech;
		hostile = false;
	}
	
	private IEnumerator delay() {
		yield return new WaitForSeconds(1);
	}
	
	/// <summary>
	/// If the player is within 1.3 units along the facing, both targets are the current tile. The
	/// next FixedUpdate then arrives at once and starts the battle. Otherwise the walk ends one
	/// tile short of the player's target.
	/// </summary>
	private void startMovingTowardsPlayer(){
		moving = true;
		movingTowardsPlayer = true;
		Player.S.seen = true;
		
		if(Physics.Raycast (GetRay(direction), out playerHitInfo, 1.3f, GetLayerMask("Player"))){
			targetPos = pos;
			endPos = pos;
		}
		else{
			targetPos = pos + moveVec;
			endPos = Player.S.targetPos - moveVec;
		}
	}
	
	/// <summary>
	/// Any direction other than up, down or right maps to left.
	/// </summary>
	private void changeMoveVecWithDirection(){
		if(direction == Direction.up){
			moveVec = Vector3.up;
		}
		else if(direction == Direction.down){
			moveVec = Vector3.down;
		}
		else if(direction == Direction.right){
			moveVec = Vector3.right;
		}
		else{
			moveVec = Vector3.left;
		}
	}
	
	/// <summary>
	/// Also refreshes moveVec from direction. Reports blocked when targetPos matches the player's
	/// current, target or leaving tile, or when a ray of 1.3 units hits a blocking layer, the
	/// player's layer included.
	/// </summary>
	private bool CheckForObstacle(){
		
		changeMoveVecWithDirection();

		if(targetPos == Player.S.targetPos || targetPos == Player.S.pos || targetPos == Player.S.leavingPos){
			return true;
		}

		if(Physics.Raycast (GetRay(direction), out hitInfo, 1.3f, GetLayerMask("Immovable", "Ledge", "WaterTile", "NPC", "Player", "Sign"))){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Moving is forced false during dialogue. Direction is sent as the integer value of the enum.
	/// </summary>
	public void updateAnimation() {
		if(Main.S.inDialogue){
			GetComponent<Animator>().SetBool("Moving", false);
		}
		else{
			GetComponent<Animator>().SetBool("Moving", moving);
		}
		GetComponent<Animator>().SetInteger("Direction", (int)direction);
	}
}
