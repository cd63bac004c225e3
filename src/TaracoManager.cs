/*
 * Moves a 2D player character, swaps its sprites and reports game events to a GameManager_G04
 * component on gameManager. Update only records a tap; FixedUpdate uses it on the next physics
 * step, starting a jump only when the ground check passes. A jump freezes the Rigidbody2D and
 * lifts the transform by hand while the button is held, then gives Y back to physics. Trigger
 * contacts with tagged objects lead to a ride, a hit or a pickup. Each of these paths sets the
 * sprite and the body constraints.
 */
using UnityEngine;

public class TaracoManager : MonoBehaviour {

	public GameObject gameManager;
	public LayerMask blockLayer;  //Layerの取得
	public Sprite HitFace;
	public Sprite JumpFace;
	public Sprite RideFace;
	public Sprite RunFace01;
	public Sprite RunFace02;

	private Rigidbody2D rbody;
	private bool canJump;
	private bool goJump;
	private float currentPower;
	private const float MOVE_SPEED = 2f;
	bool jumpvelocity;

	private bool isLongTapStart;
	private float jumpPower01 = 6.5f;
	private float jumpPower02 = 10f;
	private bool isFrameOut;
	private bool isRun01;
	private bool isHiting;

	private float longTapTime;
	private float runFaceTime;

	// Use this for initialization
	void Start () {
		rbody = this.GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update () {
		// タップは毎フレーム見て、次の物理ステップで使う
		if (Input.GetMouseButtonDown (0)) {
			goJump = true;
		}
	}

	void FixedUpdate()
	{
		// Grounded when either line, from 0.3 left or right of the pivot down to 0.1 below it,
		// crosses blockLayer.
		canJump  = Physics2D.Linecast(transform.position - transform.right * 0.3f, transform.position - (transform.up * 0.1f), blockLayer) || Physics2D.Linecast(transform.position + transform.right * 0.3f, transform.position - (transform.up * 0.1f), blockLayer);

		// The long tap keeps the body fully position-frozen, so gravity does not fight the manual
		// rise. Both exits restore the run face and the X-and-rotation freeze, which lets the body
		// fall again.
		if (isLongTapStart) {
			if (Input.GetMouseButton(0)) {
				// The rise is 0.1 per physics step. For example, starting at y 3.0, the climb
				// stops after 13 held steps at about 4.3.
				if(transform.localPosition.y < 4.27f){
					transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 0.1f, 0f);
				}else {
					isRun01 = true;
					gameObject.GetComponent<SpriteRenderer>().sprite = RunFace01;

					rbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
					isLongTapStart = false;
				}

			}else{
				isRun01 = true;
				gameObject.GetComponent<SpriteRenderer>().sprite = RunFace01;
				rbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
				isLongTapStart = false;
			}
		}else {
			// A jump needs both a recorded tap and ground contact. TaracoJump is called once per
			// jump start.
			if (goJump && canJump) {
				
				gameManager.GetComponent<GameManager_G04> ().TaracoJump ();
				isLongTapStart = true;
				rbody.constraints = RigidbodyConstraints2D.FreezePosition;

				gameObject.GetComponent<SpriteRenderer>().sprite = JumpFace;
			} else {
				rbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
			}
		}
		// Cleared every step, so a tap made while airborne or mid-rise is dropped rather than
		// firing on landing.
		goJump = false;

		if (canJump) {
			// The timer only advances while grounded, so the two run faces alternate every 0.5 s
			// of ground time.
			runFaceTime += Time.deltaTime;
			if (runFaceTime > 0.5f) {
				runFaceTime = 0f;

				if (isRun01) {
					isRun01 = false;
					gameObject.GetComponent<SpriteRenderer>().sprite = RunFace02;
				}else {
					isRun01 = true;
					gameObject.GetComponent<SpriteRenderer>().sprite = RunFace01;
				}
			}

		}

		if(gameObject.transform.position.x < -3.24f){
			// The latch is set only here, so FrameOut is reported once, the first time x drops
			// below -3.24.
			if(!isFrameOut){
				isFrameOut = true;
				gameManager.GetComponent<GameManager_G04> ().FrameOut();
			}
		}
	}

	public void ResetFace(){
		isRun01 = true;
		gameObject.GetComponent<SpriteRenderer>().sprite = RunFace01;
	}

	public void ResetHit(){
		isHiting = false;
	}

	public void PushJumpButton(){
		if (canJump) {
		goJump = true;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "B02" || col.gameObject.tag == "B03" || col.gameObject.tag == "B04"|| col.gameObject.tag == "G01"|| col.gameObject.tag == "G02"|| col.gameObject.tag == "G03")
		{

			//確認用
			if (isHiting) {
				return;
			}
			isHiting = true;

			// This is a height margin above the other object's pivot. For example, G01 at y 2.0
			// sets the threshold at 2.6: the player at 2.7 rides it, while at 2.5 it is a hit.
			float minusHeight = 0;

			if (col.gameObject.tag == "B02" ){
				minusHeight = 0.6f;
			} else if (col.gameObject.tag == "B03" ){
				minusHeight = 1f;
			} else if (col.gameObject.tag == "B04"){
				minusHeight = 0.2f;
			}

			if (col.gameObject.tag == "G01" ){
				minusHeight = 0.6f;
			} else if (col.gameObject.tag == "G02" ){
				minusHeight = 0.4f;
			} else if (col.gameObject.tag == "G03"){
				minusHeight = 0.2f;
			}

			if (this.transform.position.y > col.gameObject.transform.position.y + minusHeight) {
				// Landing above the margin rides only the G tags. For B tags, the same landing
				// still counts as a hit.
				if (col.gameObject.tag == "G01" || col.gameObject.tag == "G02" || col.gameObject.tag == "G03") {
					Debug.Log ("踏んだ");
					col.gameObject.GetComponent<BillMoving> ().isRide = true;
					gameManager.GetComponent<GameManager_G04> ().RideGohan ();
					gameObject.GetComponent<SpriteRenderer> ().sprite = RideFace;
					rbody.velocity = Vector2.zero;

					Invoke ("ResetFace", 1f);
				}else {
					Debug.Log ("当たった1");
					col.gameObject.GetComponent<BillMoving> ().isHit = true;
					gameManager.GetComponent<GameManager_G04>().HitObj();
					// Turning its own collider into a trigger lets the player pass through the
					// obstacle. OnTriggerExit2D turns it back and restores the constraints.
					gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
					rbody.constraints = RigidbodyConstraints2D.FreezePosition;
					gameObject.GetComponent<SpriteRenderer>().sprite = HitFace;

					rbody.velocity = Vector2.zero;

					Invoke("ResetFace", 1f);
				}

			} else {
				Debug.Log ("当たった2");
				col.gameObject.GetComponent<BillMoving>().isHit = true;
				gameManager.GetComponent<GameManager_G04>().HitObj();
				gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
				rbody.constraints = RigidbodyConstraints2D.FreezePosition;
				gameObject.GetComponent<SpriteRenderer>().sprite = HitFace;

				rbody.velocity = Vector2.zero;

				Invoke("ResetFace", 1f);

			}

			Invoke("ResetHit", 1f);
		}else if(col.gameObject.tag == "B01"){
			// B01 is a pickup: it is reported and removed without touching isHiting.
			gameManager.GetComponent<GameManager_G04>().GetTamago();
			col.gameObject.GetComponent<BillMoving>().Delete();
		}
	}

	void OnTriggerExit2D(Collider2D col){

		Debug.Log ("リセット");
		gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
		rbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

	}
		
}
