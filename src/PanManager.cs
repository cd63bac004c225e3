/*
 * Drives the player in a catching game. Button handlers set a move direction and sprite,
 * FixedUpdate turns the direction into horizontal velocity, and trigger callbacks decide catches
 * and hits, reporting each to GameManager_P03 and deleting the touched object. A timed ResetFace
 * restores the movement sprite after a reaction face.
 */
using UnityEngine;

public class PanManager : MonoBehaviour {

	/// <summary>
	/// Set false when an egg first touches and true on a catch, which stops the same contact from
	/// calling CatchBall again.
	/// </summary>
	private bool isSuccess = true;

	private Rigidbody2D rbody;
	private const float MOVE_SPEED = 3f;
	private float moveSpeed;
	
	public enum MOVE_DIR{
		STOP,
		LEFT,
		RIGHT,
	}
	
	public GameObject gameManager;
    private bool isCatching;
    /// <summary>
    /// Counts physics steps an egg has stayed in contact; reset to 0 on each new egg contact.
    /// </summary>
    private int CatchLimit;

    MOVE_DIR current_sprite;

	public Sprite MoveLeft;
	public Sprite MoveRight;
	public Sprite CatchFace;
    public Sprite CatchFace02;
	public Sprite HitFace;
	public Sprite FailFace;

	MOVE_DIR moveDirection;

	void Start(){
		rbody = GetComponent<Rigidbody2D>();
	}
	
	void Update(){

	}
	
	void FixedUpdate(){
		switch (moveDirection) {
			case MOVE_DIR.STOP:
				moveSpeed = 0f;
				break;
				
			case MOVE_DIR.LEFT:
				moveSpeed = -MOVE_SPEED;
				// Scale x of -0.5 mirrors the sprite to face left; 0.5 faces right at the same
				// size.
				transform.localScale = new Vector2( -0.5f, 0.5f );
				break;
				
			case MOVE_DIR.RIGHT:
				moveSpeed = MOVE_SPEED;
				transform.localScale = new Vector2( 0.5f, 0.5f );
				break;
			
		}

		// Only x is driven (-3, 0 or 3); y keeps its current value so vertical motion from physics
		// is untouched.
		rbody.velocity = new Vector2(moveSpeed, rbody.velocity.y);
	}

	//左ボタンが押された
	public void PushLeftButton(){
        current_sprite = MOVE_DIR.LEFT;
        gameObject.GetComponent<SpriteRenderer>().sprite = MoveRight;
		moveDirection = MOVE_DIR.LEFT;
	}
	
	//右ボタンが押された
	public void PushRightButton(){
        current_sprite = MOVE_DIR.RIGHT;
        gameObject.GetComponent<SpriteRenderer>().sprite = MoveRight;
        moveDirection = MOVE_DIR.RIGHT;
	}
	
	public void PushCatchButton(){
        // isCatching stays true until ReleaseMoveButton, and OnTriggerStay2D only counts a catch
        // while it is set.
        isCatching = true;
        gameObject.GetComponent<SpriteRenderer>().sprite = CatchFace02;
		gameManager.GetComponent<GameManager_P03>().SukaCatch();
	}
	
	//プレイヤーを移動を止める
	public void ReleaseMoveButton(){
		moveDirection = MOVE_DIR.STOP;
        gameObject.GetComponent<SpriteRenderer>().sprite = MoveRight;

        if ( isCatching ){
			isCatching = false;
		}
	}

	//当たったら
	void OnTriggerEnter2D(Collider2D col){
		Debug.Log("当たった");
		
		if(col.gameObject.tag == "Egg"){
            isSuccess = false;
            CatchLimit = 0;
		}else if(col.gameObject.tag == "Apple"){
            
            gameObject.GetComponent<SpriteRenderer>().sprite = HitFace;
            Invoke("ResetFace", 1.0f);
			gameManager.GetComponent<GameManager_P03>().HitApple();
			col.gameObject.GetComponent<BallMoving>().Delete();
        }
	}
	
	void OnTriggerStay2D(Collider2D col){
		
		if(col.gameObject.tag == "Egg"){

            // OnTriggerStay2D runs once per physics step while overlapping, so stays 1 to 5 form
            // the catch window. Example: holding catch at the third stay succeeds, while still
            // touching at the sixth stay reports FailBall.
            CatchLimit++;
            Debug.Log("卵 当たり中:" + CatchLimit );

            if (CatchLimit <= 5)
            {

                if (isCatching == true && isSuccess == false)
                {
                    isSuccess = true;

                    Debug.Log("キャッチ成功");

                    gameObject.GetComponent<SpriteRenderer>().sprite = CatchFace;

                    Invoke("ResetFace", 1.0f);
                    gameManager.GetComponent<GameManager_P03>().CatchBall();
                    col.gameObject.GetComponent<BallMoving>().Delete();
                }

            }else{
                Debug.Log("キャッチ失敗");
                gameObject.GetComponent<SpriteRenderer>().sprite = FailFace;
                Invoke("ResetFace", 1.0f);
                isSuccess = false;

                gameManager.GetComponent<GameManager_P03>().FailBall();
                col.gameObject.GetComponent<BallMoving>().Delete();
            }

        }
	}

    public void ResetFace()
    {
        
        // With STOP, or before any move button, the sprite is left as it is.
        if (current_sprite == MOVE_DIR.LEFT)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = MoveLeft;
        }else if (current_sprite == MOVE_DIR.RIGHT)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = MoveRight;
        }
    }
}
