/*
 * Keeps one audio object alive across scene loads and plays both music and effects through its
 * single AudioSource. The first instance to run Start marks itself with DontDestroyOnLoad and sets
 * the static isInit, and any later instance destroys its own GameObject. PlayBGM, PlaySE and
 * StopBGM all check or clear currentBGM, which remembers the loaded music clip so that a repeated
 * request leaves it playing. The PlayerPrefs key SoundState gates playback: 0 or missing means
 * sound is on, and any other value silences it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Set only in Start of the kept instance. Calls made before Start, or on a duplicate, find it
	/// null.
	/// </summary>
	AudioSource BGMManager;

	[SerializeField]
	public AudioClip BGM01; // コレクション画面
	[SerializeField]
	public AudioClip BGM02; // それ以外

	/// <summary>
	/// PlaySE reaches each clip below by an integer code from 1 to 42, mostly in field order.
	/// SE_GS2_2 is the exception: its code is 42, after the ending clips.
	/// </summary>
	[SerializeField]
	public AudioClip SE01; // 決定音
	[SerializeField]
	public AudioClip SE02; // 閉じる
	[SerializeField]
	public AudioClip SE03;
    [SerializeField]
    public AudioClip SE04;
    [SerializeField]
    public AudioClip SE05; //戦闘開始音★

    //オープニング
    [SerializeField]
	public AudioClip SE_OPENING01;
	[SerializeField]
	public AudioClip SE_OPENING02;
	[SerializeField]
	public AudioClip SE_OPENING03;
	[SerializeField]
	public AudioClip SE_OPENING04;
	[SerializeField]
	public AudioClip SE_OPENING05;

    //悟飯　ステージ1
    [SerializeField]
    public AudioClip SE_GS1_1;
    [SerializeField]
    public AudioClip SE_GS1_2;

    //悟飯　ステージ2
	[SerializeField]
	public AudioClip SE_GS2_1;
    [SerializeField]
    public AudioClip SE_GS2_2;

    //悟飯　ステージ3
    [SerializeField]
    public AudioClip SE_GS3_1;
    [SerializeField]
    public AudioClip SE_GS3_2;

    //悟飯　ステージ4
    [SerializeField] 
	public AudioClip SE_GS4_1;
	[SerializeField] 
	public AudioClip SE_GS4_2;
	[SerializeField] 
	public AudioClip SE_GS4_3;
	[SerializeField] 
	public AudioClip SE_GS4_4;

	//悟飯　ステージ5
	[SerializeField] 
	public AudioClip SE_GS5_1;
	[SerializeField] 
	public AudioClip SE_GS5_2;
	[SerializeField] 
	public AudioClip SE_GS5_3;

	//パン　ステージ1
	[SerializeField] 
	public AudioClip SE_PS1_1;
    [SerializeField]
	public AudioClip SE_PS1_2;
	[SerializeField] 
	public AudioClip SE_PS1_3;

	//パン　ステージ2
	[SerializeField] 
	public AudioClip SE_PS2_1;
    [SerializeField]
	public AudioClip SE_PS2_2;

	//パン　ステージ３
	[SerializeField] 
	public AudioClip SE_PS3_1;
    [SerializeField]
	public AudioClip SE_PS3_2;
	[SerializeField] 
	public AudioClip SE_PS3_3;
	[SerializeField] 
	public AudioClip SE_PS3_4;

	//パン　ステージ４
	[SerializeField] 
	public AudioClip SE_PS4_1;
	[SerializeField] 
	public AudioClip SE_PS4_2;

	//パン　ステージ５
	[SerializeField] 
	public AudioClip SE_PS5_1;
	[SerializeField] 
	public AudioClip SE_PS5_2;
	[SerializeField] 
	public AudioClip SE_PS5_3;

	//エンディング
	[SerializeField] 
	public AudioClip SE_ENDING01;
	[SerializeField] 
	public AudioClip SE_ENDING02;
	[SerializeField]
	public AudioClip SE_ENDING03;
	[SerializeField]
	public AudioClip SE_ENDING04;
	[SerializeField]
	public AudioClip SE_ENDING05;

    /** 0：なし　1：コレクション　2：コレクション以外**/
    private int currentBGM;

	// シーン開始時にインスタンスが生成されたかどうか
	// trueの場合は重複して生成しない、falseの場合はDontDestroyOnloadで破棄しない
	public static bool isInit = false;



	// Use this for initialization
	void Start () {
	    // isInit is static, so it outlives scene loads. A reloaded scene brings a fresh
	    // SoundManager, which finds the flag true and removes itself, leaving the first one in
	    // charge.
	    if (!isInit)
		{
			// Passing the component still marks its whole GameObject to survive loads.
			DontDestroyOnLoad(this);

			// Takes the AudioSource from this same GameObject. With none attached, later Play and
			// Stop calls fail on null.
			BGMManager = gameObject.GetComponent<AudioSource>();
			// インスタンスが生成されたことを記録する
			isInit = true;
			
		}	
		else
		{
			// 重複したインスタンスは破棄する
			Destroy(gameObject);
		}
	}

	void InitializeFirebase() {
	}
	public void OnDestroy() {
	}


	/// <summary>
	/// type 1 requests BGM01 and every other value requests BGM02. If the requested clip is already
	/// recorded in currentBGM, nothing restarts; otherwise the source is stopped, given the new
	/// clip and played. Example: PlayBGM(2) followed by PlayBGM(5) keeps the same track running,
	/// because both map to 2.
	/// </summary>
	public void PlayBGM(int type){

		// GetInt falls back to 0 when the key is absent, so sound stays on until a nonzero
		// SoundState is stored.
		if(PlayerPrefs.GetInt("SoundState", 0) == 0){
			// コレクション画面
			if(type == 1){
				// コレクションに遷移した時
				if(currentBGM != 1){
					// BGMが流れてる場合
					if(BGMManager.isPlaying){
						BGMManager.Stop();
					}

					BGMManager.clip = BGM01; 
					BGMManager.Play();
				}

				// Recorded even when nothing restarted, so currentBGM always matches the mapped
				// type.
				currentBGM = 1;

			}else{

				// コレクション以外に遷移
				if(currentBGM != 2){
					if(BGMManager.isPlaying){
						BGMManager.Stop();
					}
					BGMManager.clip = BGM02; 
					BGMManager.Play();
				 }

				currentBGM = 2;

			}
		}else{
			// BGMを"止める"
			Debug.Log("BGM再生なし");
			// BGMが流れてる場合
			if(BGMManager.isPlaying){
				BGMManager.Stop();
			}
			// Resetting to 0 means the next PlayBGM after sound is re-enabled restarts a track,
			// even one of the same type.
			currentBGM = 0;
		}
	}

	/// <summary>
	/// Plays one effect with PlayOneShot, which layers over the music without touching clip or
	/// currentBGM. Codes outside 1 to 42 match no case and play nothing.
	/// </summary>
	public void PlaySE(int type){

		if(PlayerPrefs.GetInt("SoundState", 0) == 0){
			switch(type){
			case 1:	// ボタンSE01
				BGMManager.PlayOneShot (SE01);
				break;

			case 2:	// ボタンSE02
				BGMManager.PlayOneShot (SE02);
				break;
			case 3:	// ボタンSE03
				BGMManager.PlayOneShot (SE03);
				break;
            case 4: // ボタンSE04
                BGMManager.PlayOneShot(SE04);
                break;
            case 5: // ボタンSE05
                BGMManager.PlayOneShot(SE05);
                break;
            case 6:
                BGMManager.PlayOneShot(SE_OPENING01);
                break;
            case 7:
                BGMManager.PlayOneShot(SE_OPENING02);
                break;
            case 8:
                BGMManager.PlayOneShot(SE_OPENING03);
                break;
            case 9:
                BGMManager.PlayOneShot(SE_OPENING04);
                break;
            case 10:
                BGMManager.PlayOneShot(SE_OPENING05);
                break;
            case 11:
                BGMManager.PlayOneShot(SE_GS1_1);
                break;
            case 12:
                BGMManager.PlayOneShot(SE_GS1_2);
                break;
            case 13:
                BGMManager.PlayOneShot(SE_GS2_1);
                break;
            case 14:
                BGMManager.PlayOneShot(SE_GS3_1);
                break;
            case 15:
                BGMManager.PlayOneShot(SE_GS3_2);
                break;
            case 16:
                BGMManager.PlayOneShot(SE_GS4_1);
                break;
            case 17:
                BGMManager.PlayOneShot(SE_GS4_2);
                break;
            case 18:
                BGMManager.PlayOneShot(SE_GS4_3);
                break;
            case 19:
                BGMManager.PlayOneShot(SE_GS4_4);
                break;
            case 20:
                BGMManager.PlayOneShot(SE_GS5_1);
                break;
            case 21:
                BGMManager.PlayOneShot(SE_GS5_2);
                break;
            case 22:
                BGMManager.PlayOneShot(SE_GS5_3);
                break;
            case 23:
                BGMManager.PlayOneShot(SE_PS1_1);
                break;
            case 24:
                BGMManager.PlayOneShot(SE_PS1_2);
                break;
            case 25:
                BGMManager.PlayOneShot(SE_PS1_3);
                break;
            case 26:
                BGMManager.PlayOneShot(SE_PS2_1);
                break;
            case 27:
                BGMManager.PlayOneShot(SE_PS2_2);
                break;
            case 28:
                BGMManager.PlayOneShot(SE_PS3_1);
                break;
            case 29:
                BGMManager.PlayOneShot(SE_PS3_2);
                break;
            case 30:
                BGMManager.PlayOneShot(SE_PS3_3);
                break;
            case 31:
                BGMManager.PlayOneShot(SE_PS3_4);
                break;
            case 32:
                BGMManager.PlayOneShot(SE_PS4_1);
                break;
            case 33:
                BGMManager.PlayOneShot(SE_PS4_2);
                break;
            case 34:
                BGMManager.PlayOneShot(SE_PS5_1);
                break;
            case 35:
                BGMManager.PlayOneShot(SE_PS5_2);
                break;
            case 36:
                BGMManager.PlayOneShot(SE_PS5_3);
                break;
            case 37:
                BGMManager.PlayOneShot(SE_ENDING01);
                break;
            case 38:
                BGMManager.PlayOneShot(SE_ENDING02);
                break;
            case 39:
                BGMManager.PlayOneShot(SE_ENDING03);
                break;
            case 40:
                BGMManager.PlayOneShot(SE_ENDING04);
                break;
            case 41:
                BGMManager.PlayOneShot(SE_ENDING05);
                break;
            case 42:
                BGMManager.PlayOneShot(SE_GS2_2);
                break;
            }
		}else{
			// 消音にする
            if (BGMManager.isPlaying)
            {
                // With sound off, an effect request also stops the music and clears currentBGM, as
                // PlayBGM does.
                BGMManager.Stop();
            }

            currentBGM = 0;
        }
	}


    /// <summary>
    /// Unlike the other two methods, this ignores SoundState. It stops the shared source and resets
    /// currentBGM to 0, so a following PlayBGM starts its track afresh.
    /// </summary>
    public void StopBGM(){
        Debug.Log("StopBGM");

        // BGMが流れてる場合
        if (BGMManager.isPlaying)
        {
            BGMManager.Stop();
        }
        currentBGM = 0;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
