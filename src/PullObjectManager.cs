/*
 * Handles a flick-to-launch object on a UI canvas. Drag events registered in Start record the
 * start and current pointer positions while an arrow shows the aim, and releasing launches the
 * object opposite the drag. Update slows the object each frame and ends the throw when it nearly
 * stops or leaves the play area, while OnTriggerEnter2D ends it on hitting an Obj; each outcome
 * goes to GameManager_G03. Between throws the object is parked at (0, -2.5) with a new sprite, a
 * fixed item on every fifth.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PullObjectManager : MonoBehaviour {
	
	public GameObject gameManager;
	
	// ドラッグ中かどうかを表すフラグ
	public bool isDraging ;
	// ドラッグ開始位置
	private Vector2 startPosition = new Vector2 ();
	// ドラッグ中の位置
	private Vector2 pullPosition = new Vector2 ();
	// メインカメラ
	public Camera mainCamera ;
	// RigidBody2D キャッシュ
	private Rigidbody2D rigidBodyCache ;
	// 動いているか
	public bool isMoving = false;
	/// <summary>
	/// True while the object waits for a new drag; OnBeginDrag clears it so Update stops parking
	/// the object during the drag and flight.
	/// </summary>
	public bool isReady = false;
	
	/// <summary>
	/// Set true when a throw ends by slowing down or hitting, and false when the next object is
	/// readied or a drag begins.
	/// </summary>
	public bool Check;
	public bool isSuccess = false;
	
	private int speedKeepCount = 0;
	
	public Sprite kyuri;
	public Sprite nasu;
	public Sprite nattou;
	public Sprite ninjin;
	
	public GameObject Arrow;
	
	/// <summary>
	/// False requests a new object; Update calls setObject when it sees isReady with this false.
	/// </summary>
	public bool setObj = false;
	
	public bool isNattou = false;
	private int NattouCount = 0;
	
	// Use this for initialization
	void Start () {
		
		// キャッシュ
		rigidBodyCache = GetComponent< Rigidbody2D >();
		
		// EventTriggerコンポーネントを追加
		EventTrigger trigger = gameObject.AddComponent< EventTrigger >();
		trigger.triggers = new System.Collections.Generic.List< EventTrigger.Entry >();
		
		// ドラッグ開始イベントを検知して、OnBeginDrag関数を割り当てる
		EventTrigger.Entry entryBeginDrag = new EventTrigger.Entry ();
		entryBeginDrag.eventID = EventTriggerType.BeginDrag;
		entryBeginDrag.callback.AddListener( ( data ) => { OnBeginDrag( (PointerEventData)data ); } );
		trigger.triggers.Add( entryBeginDrag );
		
		// ドラッグ中のイベントを検知して、OnDrag関数を割り当てる
		EventTrigger.Entry entryDrag = new EventTrigger.Entry ();
		entryDrag.eventID = EventTriggerType.Drag;
		entryDrag.callback.AddListener( ( data ) => { OnDrag(  (PointerEventData)data ); } );
		trigger.triggers.Add( entryDrag );
		
		// ドラッグ終了イベントを検知して、OnEndDrag関数を割り当てる
		EventTrigger.Entry entryEndDrag = new EventTrigger.Entry ();
		entryEndDrag.eventID = EventTriggerType.EndDrag;
		entryEndDrag.callback.AddListener( ( data ) => { OnEndDrag( (PointerEventData)data ); } );
		trigger.triggers.Add( entryEndDrag );
		
		// Marks the first object as ready, so the first Update calls setObject.
		isReady = true;
	}
	
	private void setObject(){
		setShow( true );
		// Every fifth call shows nattou and resets the count, e.g. calls 1 to 4 pick a random item
		// and call 5 the nattou; GameManager_G03 is told which through setBaseObj.
		NattouCount++;
		
		if( NattouCount >= 5 )
		{
			NattouCount = 0;
			isNattou = true;
		}else{
			isNattou = false;
		}
		
		if( isNattou == true )
		{
			gameObject.GetComponent<Image>().sprite = nattou;
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 252, 175 );
				
			gameManager.GetComponent<GameManager_G03>().setBaseObj(true);
		}else{
			
			// Random.Range with int arguments excludes the upper bound, so this picks 0, 1 or 2
			// with equal chance.
			switch( UnityEngine.Random.Range(0,3) )
			{
				case 0:
					gameObject.GetComponent<Image>().sprite = kyuri;
					
					gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 272, 120 );
					
					break;
				case 1:
					gameObject.GetComponent<Image>().sprite = nasu;
					gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 233, 139 );
					break;
				case 2:
					gameObject.GetComponent<Image>().sprite = ninjin;
					gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 266, 130 );
					break;
			}
			
			gameManager.GetComponent<GameManager_G03>().setBaseObj(false);
			
		}
		setObj = true;
		
	}
	
	public void setShow( bool isShow )
	{
		if( isShow == false )
		{
			gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		}else{
			gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	
	
	/// <summary>
	/// Angle from p1 to p2 in degrees, counterclockwise from +x; e.g. (0,0) to (1,1) gives 45 and
	/// (0,0) to (-1,0) gives 180.
	/// </summary>
	public float GetAim( Vector2 p1, Vector2 p2)
	{
		float x = p2.x - p1.x;
		float y = p2.y - p1.y;
		float rad = Mathf.Atan2(y, x);
		return rad * Mathf.Rad2Deg;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// During a drag only the arrow turns; otherwise, when ready, the object and arrow are
		// parked at (0, -2.5) every frame.
		if( isDraging == true && isMoving == false )
		{
		
			Arrow.transform.rotation = Quaternion.Euler(0,0,GetAim(startPosition,pullPosition));
			
		}else if( isReady == true )
		{
			if( setObj == false )
			{
				setObject();
			}
			
			Arrow.SetActive(false);
			
			Arrow.transform.position = new Vector2( 0, -2.5f );
			gameObject.transform.position = new Vector2( 0, -2.5f );
		}
		
		if( isMoving == true ){
			// Each frame speed drops by 1%, so from 10 it falls to 1 after about 230 frames, when
			// the throw counts as a miss.
			if( speedKeepCount <= 0 ){
				// 減速
				rigidBodyCache.velocity *= 0.99f;
			}
			
			// Stopping below speed 1 is a miss; SetReady applies the result and readies the next
			// object one second later.
			if( rigidBodyCache.velocity.magnitude <= 1 ){
				
				rigidBodyCache.velocity = Vector2.zero;
				isSuccess = false;
                speedKeepCount = 0;
                Check = true;
                isMoving = false;
				gameManager.GetComponent<GameManager_G03>().SetResult( isSuccess );
				Invoke( "SetReady", 1.0f );
			}
		}
		
		// Leaving x in -4..4 or y in -6..6 ends the throw as a failure at once, with no one-second
		// delay; setObj false makes the next Update place a new object.
		if( gameObject.transform.position.y > 6 || gameObject.transform.position.y < -6 ||
		gameObject.transform.position.x > 4 || gameObject.transform.position.x < -4 ){
			rigidBodyCache.velocity = Vector2.zero;
			isSuccess = false;
			gameManager.GetComponent<GameManager_G03>().SetResult( isSuccess );
			if( isSuccess )
			{
				gameManager.GetComponent<GameManager_G03>().result = GameManager_G03.STATUS02.SUCCESS;
			}else{
				gameManager.GetComponent<GameManager_G03>().result = GameManager_G03.STATUS02.FAILED;
			}
             
			isMoving = false;
			
			speedKeepCount = 0;
			
			isReady = true;
			Check = false;
			setObj = false;
		}
	}
	/// <summary>
	/// Runs one second after a throw ends: turns isSuccess into the STATUS02 result and readies the
	/// next object.
	/// </summary>
	private void SetReady()
	{
		if( isSuccess )
		{
			gameManager.GetComponent<GameManager_G03>().result = GameManager_G03.STATUS02.SUCCESS;
		}else{
			gameManager.GetComponent<GameManager_G03>().result = GameManager_G03.STATUS02.FAILED;
		}
        isMoving = false;
        Check = false;
        setObj = false;
        isReady = true;
	}
	
	
	// ドラッグ開始
	private void OnBeginDrag( PointerEventData data ){
		
		// A drag is accepted only with no drag or throw in progress and the object ready.
		if( isDraging == false && isMoving == false && isReady == true )
		{
			Arrow.SetActive(true);
			
			isSuccess = false;
			Check = false;
			// ドラッグ開始
			isDraging = true;
			
			isReady = false;
			
			// ドラッグ開始位置を保存
			startPosition = data.position;
			
			Vector2 localPos;
			
			RectTransformUtility.ScreenPointToLocalPointInRectangle( GetComponent<RectTransform>(), data.position, mainCamera, out localPos);
			// The arrow's x follows the pointer's local x and its y stays at the object's.
			Arrow.transform.localPosition =  new Vector2( localPos.x, gameObject.transform.localPosition.y );

		}
	}
	
	// ドラッグ中
	private void OnDrag( PointerEventData data ){
		if( isDraging == true && isMoving == false)
		{
			// ドラッグ位置を更新
			pullPosition = data.position;
			
			Debug.Log("ドラッグ中");
		}
	}
	
	// ドラッグ終了
	private void OnEndDrag( PointerEventData data ){
		
		if( isDraging == true && isMoving == false )
		{
			gameManager.GetComponent<GameManager_G03>().ObjectPull();
			gameManager.GetComponent<GameManager_G03>().ReleaseObj();
			
			isDraging = false;
			
			//  引っ張った方向へ移動させる
			Vector2 a = data.position - startPosition;

			Debug.Log( "7:" + data.position.x );
			Debug.Log( "7:" + data.position.y );
			
			// Velocity is the screen-pixel drag reversed and scaled by 0.05; e.g. dragging 100 px
			// left and 200 px down gives a = (-100, -200) and velocity (5, 10).
			float speed = 0.05f;
			Move( - a * speed );
		}
	}
	
	/// <summary>
	/// 移動
	/// </summary>
	/// <param name="velocity">移動ベクトル</param>
	public void Move( Vector2 velocity ){
		rigidBodyCache.velocity = velocity;
		// Setting isMoving makes Update decelerate the object and watch for the stop and
		// out-of-bounds ends.
		isMoving = true;
		return;
	}
	
	void OnTriggerEnter2D(Collider2D col){

		// Counts only while moving, so an Obj touched while parked or after a throw ends is
		// ignored; velocity is zeroed so the object stays at the hit point until SetReady.
		if(col.gameObject.tag == "Obj" && isMoving == true){
			Debug.Log("当たった");
            isSuccess = true;
			
			gameManager.GetComponent<GameManager_G03>().SetResult( isSuccess );
			
			rigidBodyCache.velocity = Vector2.zero;

            speedKeepCount = 0;
            Check = true;
            isMoving = false;

			Invoke( "SetReady", 1.0f );

		}
	}
}
