/*
 * Drives a side-view player whose state lives in the playerState string. Callers use MoveLeft,
 * MoveRight, Jump, CheckStand and HitByDebris. Update runs only while active is true; it advances
 * vertical motion and lands the player on the ground height recorded in Awake. PlayAnimation keeps
 * the body animation matched to the state using the same strings, and the power-up multipliers
 * scale speed, jump and gravity until their ticks run out.
 */
using UnityEngine;

public partial class Player : MonoBehaviour {
	
	public MainDonutGet mainScript;

	private bool m_active;
	
	public string playerState;
	public string facing = "right";
	private string myDir = "stop";
	public bool jumpState;
	
	public bool playerPaused;
	
	public GameObject playerHead;
	private GameObject body;
	
	public Vector3[] hitPoints = new Vector3 [4];
	
	public Vector3 topLeft = new Vector3(-0.5f, -0.5f);
	
	public Vector3 topRight = new Vector3(0.5f, -0.5f);
	
	public Vector3 bottomLeft = new Vector3(-0.5f, 0.5f);
	
	public Vector3 bottomRight = new Vector3(0.5f, 0.5f);
	
	private Vector3 movement;
	
	private float groundHeight = 0.5f;
	
	private float moveSpeed = 3f;
	
	private Vector3 currentMoveSpeedX = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Subtracted from jumpSpeed at a rate of once per 1/50 second. At 50 frames per second, a jump
	/// starting at 5 loses 0.25 a frame and peaks after 20 frames.
	/// </summary>
	public float gravity = 0.25f;
	private float bounceHeight = 12f;
	private float bounceHeightLimit = 15f;
	
	public float jumpHeight = 5f;
	private float hitByNPCHeight = 12f;
	
	// Fix for clipping exploit
	public bool keyHitUp;
	public bool keyHitDown;
	public bool keyHitLeft;
	public bool keyHitRight;

	private string currentAnimationName;
	private SpriteAnimation currentAnimation;
	public SpriteAnimation aniStand;
	public SpriteAnimation aniWalk;
	public SpriteAnimation aniJumpUp;
	public SpriteAnimation aniJumpDown;
	public SpriteAnimation aniFall;
	public SpriteAnimation aniGetup;
	
	public static float MOVE_MIN = -3.8f;
	public static float MOVE_MAX = 3.8f;
	public static float CAM_MOVE_MIN = -1.9f;
	public static float CAM_MOVE_MAX = 1.9f;
	
	/// <summary>
	/// Raised by Bounce and zeroed on landing; higher counts give faster bounces and lighter
	/// gravity.
	/// </summary>
	private int bounceCount;
	private float speedY;
	private bool falling;
	private float jumpSpeed;
	private bool jumpDrop;
	private bool jumpDropDown;
	
	private bool playerPowerUp;
	private float powerupTicks;
	
	/// <summary>
	/// Each pickup adds POWERUP_TIME to powerupTicks. The SETTING values are the powered
	/// multipliers, and the others are the live ones, which stay at 1 when unpowered.
	/// </summary>
	private float POWERUP_TIME = 5f;
	private float POWER_PLAYER_SPEED_MULT_SETTING = 1.5f;
	private float POWER_PLAYER_SPEED_MULT = 1f;
	private float POWER_PLAYER_JUMP_MULT_SETTING = 1.1f;
	private float POWER_PLAYER_JUMP_MULT = 1f;
	private float POWER_PLAYER_GRAVITY_MULT_SETTING = 0.8f;
	private float POWER_PLAYER_GRAVITY_MULT = 1f;
	
	void Awake () {
		
		movement = new Vector3(0f, 0f, 0f);
		
		m_active = false;
		
		hitPoints[0] = topLeft;
		hitPoints[1] = topRight;
		hitPoints[2] = bottomLeft;
		hitPoints[3] = bottomRight;
		
		playerState = PlayerStates.STAND;
		
		// Whatever height the player starts at becomes the ground for every later landing.
		groundHeight = transform.position.y;
	}
	
	void Start () {
		
		setY(groundHeight);
		
		PlayAnimation("stand");
	}
	
	void Update () {
		
		if (m_active){
			
		if (playerState == PlayerStates.JUMP_UP || playerState == PlayerStates.JUMP_DOWN) {
			
			moveY(jumpSpeed);
			float bounceCountBonus = 0;
			
			
			// For example, bounceCount 3 gives 0.03, so gravity acts as 0.22. The cap of gravity
			// minus 0.2 stops the bonus at 0.05 with the default 0.25, which is reached at 5
			// bounces.
			bounceCountBonus = bounceCount*0.01f;
			if(bounceCountBonus>gravity-0.2f){
				bounceCountBonus = gravity-0.2f;
			}
			
			// Multiplying Time.deltaTime by 50 scales the step to a 50-per-second rate. The
			// powered gravity multiplier of 0.8 makes jumps last longer.
			jumpSpeed -= (gravity-bounceCountBonus) * POWER_PLAYER_GRAVITY_MULT * (Time.deltaTime * 50f);
			
			// long jump
			if(jumpDropDown){
				// Each frame takes 1 more off jumpSpeed until it is -10 or lower, regardless of
				// frame time.
				if(jumpSpeed > -10){
					jumpSpeed -= 1f;
				}
			}
			
			// Once the speed turns downward the state becomes JUMP_DOWN; the falling animation is
			// skipped while jumpDropDown is set.
			if(jumpSpeed < 0f && playerState != PlayerStates.JUMP_DOWN){
				
				if(!jumpDropDown){
					PlayAnimation(PlayerStates.JUMP_DOWN);
				}
				
				playerState = PlayerStates.JUMP_DOWN;
			}
			
			// Landing snaps to the ground, clears the jump flags and bounce count, and plays the
			// land sound, so mainScript must be assigned.
			if(transform.position.y<=groundHeight){
				jumpSpeed = 0f;
				bounceCount = 0;
				
				setY(groundHeight);
				
				if(playerState!=PlayerStates.STAND) PlayAnimation(PlayerStates.STAND);
				playerState = PlayerStates.STAND;
				
				
				jumpState = false;
				jumpDropDown = false;
				
				mainScript.GetSoundController().PlaySound("land", 0.6f);
				
			}
			
		}
		else if (playerState == PlayerStates.FALL) {
			// A knock-down uses plain gravity, with no bounce bonus and no power-up multiplier.
			moveY(jumpSpeed);
			
			jumpSpeed -= gravity * (Time.deltaTime * 50f);
			
			if(transform.position.y<=groundHeight){
				jumpSpeed = 0f;
				bounceCount = 0;
				
				setY(groundHeight);
				
				// Update has no branch for GETUP, so the player stays down until AnimationReturn
				// sets STAND.
				if(playerState!=PlayerStates.GETUP) PlayAnimation(PlayerStates.GETUP);
				playerState = PlayerStates.GETUP;
				
				jumpState = false;
				jumpDropDown = false;
				
				mainScript.GetSoundController().PlaySound("land", 1f);
			}
			
		}
		
		else if (playerState == PlayerStates.WALK || playerState == PlayerStates.STAND) {
			
			// Fix for clipping exploit
			if(keyHitLeft == false && keyHitRight == false){
				
				// With neither key flag set, a walking or standing player is put in STAND on every
				// active frame.
				StateStand();
			}
		}
		
		
		
		} // m_active
	}
	
	public bool active {
		get{
			return m_active;
		}
		set{
			m_active = value;
		}
	}
	
	public void Pause(){
			
		currentAnimation.Stop();
	}
	
	public void Resume(){
			
		currentAnimation.Play();
	}
	
	
	/// <summary>
	/// A call after movement only clears the stored speed; the next call with no moveX in between
	/// switches WALK to STAND.
	/// </summary>
	public void CheckStand(){
		if (playerState == PlayerStates.WALK) {
			if(currentMoveSpeedX.x==0f){
				StateStand();
			}
			else{
				currentMoveSpeedX.x = 0f;
			}
		}
	}
	
	private void StateStand(){
		
		if(playerState!=PlayerStates.STAND)PlayAnimation(PlayerStates.STAND);
		playerState = PlayerStates.STAND;
	}
	
	/// <summary>
	/// For example, with _speed 1 the step is -3 units per second, or -4.5 under a power-up.
	/// </summary>
	public void MoveLeft(float _speed = 1f){
		moveX(-moveSpeed * _speed*POWER_PLAYER_SPEED_MULT);
		
		if(facing == "right"){
			facing = "left";
			transform.eulerAngles = new Vector3(0f, 180f, 0f);
			
			Vector3 headPos = new Vector3(playerHead.transform.localPosition.x, playerHead.transform.localPosition.y, playerHead.transform.localPosition.z);
			
			// The 180 degree yaw flips local z, so switching the head's z sign keeps its world z
			// offset unchanged.
			headPos.z = 0.01f;
			
			playerHead.transform.localPosition = headPos;
		}
		// While jumpState is set, moving does not switch to WALK, so steering in the air keeps the
		// jump animation.
		if(!jumpState){
			if(playerState!=PlayerStates.WALK) PlayAnimation(PlayerStates.WALK);
			playerState = PlayerStates.WALK;
		}
	}
	
	public void MoveRight(float _speed = 1f){
		moveX(moveSpeed * _speed * POWER_PLAYER_SPEED_MULT);
		
		if(facing == "left"){
			facing = "right";
			transform.eulerAngles = new Vector3(0f, 0f, 0f);
			Vector3 headPos = new Vector3(playerHead.transform.localPosition.x, playerHead.transform.localPosition.y, playerHead.transform.localPosition.z);
			
			headPos.z = -0.01f;
			
			playerHead.transform.localPosition = headPos;
		}
		if(!jumpState){
			if(playerState!=PlayerStates.WALK) PlayAnimation(PlayerStates.WALK);
			playerState = PlayerStates.WALK;
		}
	}
	
	private void moveX(float _speed){
		currentMoveSpeedX = new Vector3(0f, 0f, 0f);
		currentMoveSpeedX.x = _speed;
		
		Vector3 temp;
		temp = new Vector3();
		temp.x = _speed;
		
		// World space keeps the left-facing yaw from reversing the step.
		transform.Translate(temp * Time.deltaTime, Space.World);
		
		// For example, at x 3.75 a rightward step of 0.06 gives 3.81, which is clamped to 3.8.
		if(transform.position.x < MOVE_MIN){
			setX(MOVE_MIN);
		}
		if(transform.position.x > MOVE_MAX){
			setX(MOVE_MAX);
		}
	}
	
	private void moveY(float _speed){
		Vector3 temp;
		temp = new Vector3();
		temp.y = _speed;
		
		transform.Translate(temp * Time.deltaTime);
	}
	
	private void setX(float val){
		Vector3 tempPos = transform.position;
		tempPos.x = val;
		transform.position = tempPos;
		
	}
	
	private void setY(float val){
		
		Vector3 tempPos = transform.position;
		tempPos.y = val;
		transform.position = tempPos;
	}
	
	public void Jump(){
		// Jumping works only from the ground, so a second Jump in the air does nothing. The start
		// speed is 5, or 5.5 when powered.
		if (playerState == PlayerStates.WALK || playerState == PlayerStates.STAND) {
			
			if(playerState!=PlayerStates.JUMP_UP)PlayAnimation(PlayerStates.JUMP_UP);
			playerState = PlayerStates.JUMP_UP;
			jumpState = true;
			jumpDrop = false;
			
			jumpSpeed = jumpHeight * POWER_PLAYER_JUMP_MULT;
		}
	}
	
	public void Drop(){
		if (playerState == PlayerStates.JUMP_UP) {
			
			Debug.Log("Drop player!");
			
		}
	}
	
	public void Hurt(){
		Debug.Log("Hurt player!");
	}
	
	public void Eat(){
		
		// In FALL or GETUP no face animation plays.
		if (playerState == PlayerStates.STAND) {
			playerHead.GetComponent<PlayerHead>().PlayAnimation("standFace");
		}
		else if (playerState == PlayerStates.WALK) {
			playerHead.GetComponent<PlayerHead>().PlayAnimation("walkFace");
		}
		else if (playerState == PlayerStates.JUMP_UP) {
			playerHead.GetComponent<PlayerHead>().PlayAnimation("jumpUpFace");
		}
		else if (playerState == PlayerStates.JUMP_DOWN) {
			playerHead.GetComponent<PlayerHead>().PlayAnimation("jumpDownFace");
		}
	}
	
	public void HitByDebris(){
		
		// A hit on the ground knocks the player up at 4; a hit mid-jump replaces the current speed
		// with 2. Further hits are ignored during FALL or GETUP.
		if (playerState == PlayerStates.WALK || playerState == PlayerStates.STAND) {
			
			if(playerState!=PlayerStates.FALL)PlayAnimation(PlayerStates.FALL);
			playerState = PlayerStates.FALL;
			jumpState = true;
			jumpDrop = false;
			
			
			jumpSpeed = 4f;

		}
		else if (playerState == PlayerStates.JUMP_UP || playerState == PlayerStates.JUMP_DOWN) {
			
			if(playerState!=PlayerStates.FALL) PlayAnimation(PlayerStates.FALL);
			
			playerState = PlayerStates.FALL;
			jumpState = true;
			jumpDrop = false;
			
			jumpSpeed = 2f;
		}
		
	}
	
	public void ActivatePowerUp(){
		playerPowerUp = true;
		// Pickups add up: two in a row give 10 ticks.
		powerupTicks += POWERUP_TIME;
		
		POWER_PLAYER_SPEED_MULT = POWER_PLAYER_SPEED_MULT_SETTING;
		POWER_PLAYER_JUMP_MULT = POWER_PLAYER_JUMP_MULT_SETTING;
		POWER_PLAYER_GRAVITY_MULT = POWER_PLAYER_GRAVITY_MULT_SETTING;
	}
	
	private void DeactivatePowerUp(){
		playerPowerUp = false;
		
		POWER_PLAYER_SPEED_MULT = 1f;
		POWER_PLAYER_JUMP_MULT = 1f;
		POWER_PLAYER_GRAVITY_MULT = 1f;
	}
	
	private void RunPowerUp(){
		if(playerPowerUp){
			// Each call removes one tick, and the boost ends when the ticks reach zero or below.
			powerupTicks -= 1f;
			
			if(powerupTicks<=0){
				DeactivatePowerUp();
			}
		}
	}
	
	private void Bounce(){
		
		if(playerState!=PlayerStates.JUMP_UP)PlayAnimation(PlayerStates.JUMP_UP);
		playerState = PlayerStates.JUMP_UP;
		jumpDrop = false;
		jumpDropDown = false;
		
		// For example, bounceCount 4 gives 14 and 6 reaches the limit of 15. The limit is applied
		// after the multiplier, so the first powered bounce is 13.2.
		jumpSpeed = (bounceHeight + (bounceCount*0.5f)) * POWER_PLAYER_JUMP_MULT;
		
		if(jumpSpeed > bounceHeightLimit){
			jumpSpeed = bounceHeightLimit;
		}
		
		bounceCount += 1;
	}
	
	private void BounceCheck(){
	}
	
	public void PlayAnimation(string _name){
		
		// Passing the current name again does nothing, so the animation is not restarted.
		if(_name!=currentAnimationName){
			
			SpriteAnimation[] animations = gameObject.GetComponents<SpriteAnimation>();
			
			if(currentAnimation){
				currentAnimation.Stop();
			}
			
			// Matches by component name. If nothing matches, currentAnimation keeps its previous
			// value and that one plays again.
			for (int i = 0; i < animations.Length; i++) {
				if (animations[i].name  == _name) {
					currentAnimation = animations[i];
					break;
				}
			}
			
			currentAnimation.Play();
			currentAnimationName = _name;
			
			// Any change of body animation also stops a face animation on the head.
			if(playerHead.GetComponent<PlayerHead>().isPlaying()){
				playerHead.GetComponent<PlayerHead>().StopAnimation();
			}
		}
	}
	
	private void AnimationReturn(){
		
		playerState = PlayerStates.STAND;
		PlayAnimation(PlayerStates.STAND);
	}
}
