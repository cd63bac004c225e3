/*
 * Runs a five-page opening sequence before the title scene. Start decides whether to play it or
 * jump straight to TitleScene. Opening then advances a state machine keyed on PageNo and
 * FinishFadeIn: each step starts a fade on OpeningImg's FadeController and schedules FinishFade
 * one second later. FinishFade either shows the page's localized overlay images or calls Opening
 * again to begin the next page. TapScreen is the player's input and only calls Opening when no
 * fade, load or transition is running, and after page 4 fades out Opening loads TitleScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningManager : MonoBehaviour {
	
	/// <summary>
	/// Current page, 0 to 4 while the sequence plays; it is set to 5 after the last fade-out, which
	/// makes the next Opening call load TitleScene.
	/// </summary>
	public int PageNo = 0;
	
	/// <summary>
	/// False while a page is fading in or between pages; true once FinishFade has run after a
	/// fade-in, meaning the page is shown and the next Opening call fades it out.
	/// </summary>
	public bool FinishFadeIn;
	
	/// <summary>
	/// Set at the start of each transition and cleared by FinishFade one second later; Opening's
	/// branches and TapScreen do nothing while it is true, so taps during a transition are ignored.
	/// </summary>
	public bool isProcessing;
	
	public GameObject OpeningImg;
	/// <summary>
	/// Found by the "Sound" tag in Start and may be null, so every sound call checks it first.
	/// </summary>
	private GameObject SoundManager;

	public GameObject Op01_1;
	public GameObject Op01_2;
	public GameObject Op02;
	public GameObject Op03;
	public GameObject Op04;
	
	/// <summary>
	/// Localized variants of each overlay: FinishFade picks _E for English, _K for Korean, _S for
	/// Chinese or ChineseSimplified, _T for ChineseTraditional and _J for every other system
	/// language.
	/// </summary>
	public Sprite Op01_1_J;
	public Sprite Op01_1_E;
	public Sprite Op01_1_K;
	public Sprite Op01_1_S;
	public Sprite Op01_1_T;
	
	public Sprite Op01_2_J;
	public Sprite Op01_2_E;
	public Sprite Op01_2_K;
	public Sprite Op01_2_S;
	public Sprite Op01_2_T;
	
	public Sprite Op02_J;
	public Sprite Op02_E;
	public Sprite Op02_K;
	public Sprite Op02_S;
	public Sprite Op02_T;
	
	public Sprite Op03_J;
	public Sprite Op03_E;
	public Sprite Op03_K;
	public Sprite Op03_S;
	public Sprite Op03_T;
	
	public Sprite Op04_J;
	public Sprite Op04_E;
	public Sprite Op04_K;
	public Sprite Op04_S;
	public Sprite Op04_T;

	void Start () {
		// All overlays start hidden; FinishFade enables each one only after its page has faded in.
		Op01_1.SetActive( false );
		Op01_2.SetActive( false );
		Op02.SetActive( false );
		Op03.SetActive( false );
		Op04.SetActive( false );
		OpeningImg.SetActive( false );
		PageNo = 0;
		
		SoundManager = GameObject.FindGameObjectWithTag("Sound");
		if( SoundManager != null )
		{
			SoundManager.GetComponent<SoundManager>().StopBGM();	
		}
		
		// LaunchApp reads as 0 when never saved. When it is 1 and MainController.isLaunch is still
		// false, the opening is skipped and TitleScene loads at once; otherwise the opening plays
		// and isLaunch ends up true.
		int app = PlayerPrefs.GetInt( "LaunchApp", 0 );
		if( app == 1 )
		{
			if( !MainController.isLaunch )
			{
				OpeningImg.SetActive( false );
				MainController.isLaunch = true;
				SceneManager.LoadScene( "TitleScene" );
			}else{
				OpeningImg.SetActive( true );
				Opening();
			}
		}else{
			OpeningImg.SetActive( true );
			MainController.isLaunch = true;
			Opening();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Called by Invoke one second after each transition. If a fade-in just ran (FinishFadeIn
	/// false), it marks the page as shown and enables its overlay; if a fade-out just ran, it
	/// clears the flag and calls Opening to start the next page.
	/// </summary>
	private void FinishFade(){
		isProcessing = false;
		if( FinishFadeIn == true )
		{
			FinishFadeIn = false;
			Opening();
		}else{
			FinishFadeIn = true;
			
			// PageNo 1 has no overlay branch, so that page shows only the OpeningImg sprite.
			if( PageNo == 0 )
			{
				Op01_1.SetActive( true );
				Op01_2.SetActive( true );
				
				if( Application.systemLanguage == SystemLanguage.English )
				{
					Op01_1.GetComponent<UnityEngine.UI.Image>().sprite = Op01_1_E;
					Op01_2.GetComponent<UnityEngine.UI.Image>().sprite = Op01_2_E;
				}else if( Application.systemLanguage == SystemLanguage.Korean ){
					Op01_1.GetComponent<UnityEngine.UI.Image>().sprite = Op01_1_K;
					Op01_2.GetComponent<UnityEngine.UI.Image>().sprite = Op01_2_K;
				}else if( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ){
					Op01_1.GetComponent<UnityEngine.UI.Image>().sprite = Op01_1_S;
					Op01_2.GetComponent<UnityEngine.UI.Image>().sprite = Op01_2_S;
				}else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ){
					Op01_1.GetComponent<UnityEngine.UI.Image>().sprite = Op01_1_T;
					Op01_2.GetComponent<UnityEngine.UI.Image>().sprite = Op01_2_T;
				}else{
					Op01_1.GetComponent<UnityEngine.UI.Image>().sprite = Op01_1_J;
					Op01_2.GetComponent<UnityEngine.UI.Image>().sprite = Op01_2_J;
				}
				
				
				
			}else if( PageNo == 2 )
			{
				Op02.SetActive( true );
				
				if( Application.systemLanguage == SystemLanguage.English )
				{
					Op02.GetComponent<UnityEngine.UI.Image>().sprite = Op02_E;
				}else if( Application.systemLanguage == SystemLanguage.Korean ){
					Op02.GetComponent<UnityEngine.UI.Image>().sprite = Op02_K;
				}else if( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ){
					Op02.GetComponent<UnityEngine.UI.Image>().sprite = Op02_S;
				}else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ){
					Op02.GetComponent<UnityEngine.UI.Image>().sprite = Op02_T;
				}else{
					Op02.GetComponent<UnityEngine.UI.Image>().sprite = Op02_J;
				}
				
			}else if( PageNo == 3 )
			{
				Op03.SetActive( true );
				
				if( Application.systemLanguage == SystemLanguage.English )
				{
					Op03.GetComponent<UnityEngine.UI.Image>().sprite = Op03_E;
				}else if( Application.systemLanguage == SystemLanguage.Korean ){
					Op03.GetComponent<UnityEngine.UI.Image>().sprite = Op03_K;
				}else if( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ){
					Op03.GetComponent<UnityEngine.UI.Image>().sprite = Op03_S;
				}else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ){
					Op03.GetComponent<UnityEngine.UI.Image>().sprite = Op03_T;
				}else{
					Op03.GetComponent<UnityEngine.UI.Image>().sprite = Op03_J;
				}
				
			}else if( PageNo == 4 )
			{
				Op04.SetActive( true );
				
				if( Application.systemLanguage == SystemLanguage.English )
				{
					Op04.GetComponent<UnityEngine.UI.Image>().sprite = Op04_E;
				}else if( Application.systemLanguage == SystemLanguage.Korean ){
					Op04.GetComponent<UnityEngine.UI.Image>().sprite = Op04_K;
				}else if( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ){
					Op04.GetComponent<UnityEngine.UI.Image>().sprite = Op04_S;
				}else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ){
					Op04.GetComponent<UnityEngine.UI.Image>().sprite = Op04_T;
				}else{
					Op04.GetComponent<UnityEngine.UI.Image>().sprite = Op04_J;
				}
			}
		}
	}
	
	private void Opening()
	{
		
		// The page blocks below are separate if statements checked in order in one call. Each
		// branch sets isProcessing before changing PageNo, so the next page's block, which needs
		// isProcessing false, cannot also fire in the same call. Example: page 0 fades in and
		// FinishFade shows Op01_1 and Op01_2; a tap fades it out and sets PageNo 1; FinishFade
		// then calls Opening, which fades page 1 in.
		if( PageNo == 0 && FinishFadeIn == false && 
			OpeningImg.GetComponent<FadeController>().isFadeIn == false && 
			isProcessing == false )
		{
		
			isProcessing = true;
			
			if( SoundManager != null )
			{
				SoundManager.GetComponent<SoundManager>().StopBGM();
				SoundManager.GetComponent<SoundManager>().PlaySE( 6 );
			}
			
			Debug.Log( "Opening 1_1" );
			// Alpha is reset to zero before isFadeIn is set, so the fade starts from transparent.
			OpeningImg.GetComponent<FadeController>().SetZeroAlfa();
			OpeningImg.GetComponent<FadeController>().isFadeIn = true;
			// The one-second delay is what ends the transition: FinishFade clears isProcessing and
			// shows the page's overlay.
			Invoke( "FinishFade", 1.0f );
			
		}else if( PageNo == 0 && FinishFadeIn == true && 
		OpeningImg.GetComponent<FadeController>().isFadeOut == false && 
		isProcessing == false ){
		
			isProcessing = true;
			
			// Fade-out branch, reached from a tap once the page is shown: hide the overlay, fade
			// out and advance PageNo; FinishFade then calls Opening again for the next page's
			// fade-in.
			Op01_1.SetActive( false );
			Op01_2.SetActive( false );
			Debug.Log( "Opening 1_2" );
			OpeningImg.GetComponent<FadeController>().isFadeOut = true;
			PageNo = 1;
			
			Debug.Log("No:" + PageNo );
			
			Invoke( "FinishFade", 1.0f );
		}
		
		if( PageNo == 1 && FinishFadeIn == false && 
			OpeningImg.GetComponent<FadeController>().isFadeIn == false && 
			isProcessing == false )
		{
			
			Debug.Log( "Opening 2_1" );
			
			isProcessing = true;
			
			if( SoundManager != null )
			{
				SoundManager.GetComponent<SoundManager>().StopBGM();
				SoundManager.GetComponent<SoundManager>().PlaySE( 7 );
			}
			
			// Pages 1 to 4 load sprite numbers 2 to 5 into OpeningImg, while pages 0 to 4 play
			// sound effects 6 to 10.
			OpeningImg.GetComponent<FadeController>().ChangeSprite( 2 );
			OpeningImg.GetComponent<FadeController>().SetZeroAlfa();
			OpeningImg.GetComponent<FadeController>().isFadeIn = true;
			Invoke( "FinishFade", 1.0f );
			
		}else if( PageNo == 1 && FinishFadeIn == true && 
		OpeningImg.GetComponent<FadeController>().isFadeOut == false && 
		isProcessing == false ){
		
			isProcessing = true;
			
			Debug.Log( "Opening 2_2" );
			OpeningImg.GetComponent<FadeController>().isFadeOut = true;
			PageNo = 2;
			
			Debug.Log("No:" + PageNo );
			
			Invoke( "FinishFade", 1.0f );
		}
		
		
		if( PageNo == 2 && FinishFadeIn == false && 
			OpeningImg.GetComponent<FadeController>().isFadeIn == false && 
			isProcessing == false )
		{
			
			Debug.Log( "Opening 3_1" );
			
			isProcessing = true;
			
			if( SoundManager != null )
			{
				SoundManager.GetComponent<SoundManager>().StopBGM();
				SoundManager.GetComponent<SoundManager>().PlaySE( 8 );
			}
			
			OpeningImg.GetComponent<FadeController>().ChangeSprite( 3 );
			OpeningImg.GetComponent<FadeController>().SetZeroAlfa();
			OpeningImg.GetComponent<FadeController>().isFadeIn = true;
			Invoke( "FinishFade", 1.0f );
			
		}else if( PageNo == 2 && FinishFadeIn == true && 
		OpeningImg.GetComponent<FadeController>().isFadeOut == false && isProcessing == false ){
		
			isProcessing = true;
			
			Debug.Log("Opening 3_2" );
			Op02.SetActive( false );
			OpeningImg.GetComponent<FadeController>().isFadeOut = true;
			PageNo = 3;
			
			Debug.Log("No:" + PageNo );
			
			Invoke( "FinishFade", 1.0f );
		}
		
		if( PageNo == 3 && FinishFadeIn == false && 
			OpeningImg.GetComponent<FadeController>().isFadeIn == false && 
			isProcessing == false )
		{
			
			Debug.Log( "Opening 4_1" );
			
			isProcessing = true;
			
			OpeningImg.GetComponent<FadeController>().ChangeSprite( 4 );
			
			if( SoundManager != null )
			{
				SoundManager.GetComponent<SoundManager>().StopBGM();
				SoundManager.GetComponent<SoundManager>().PlaySE( 9 );
			}
			
			OpeningImg.GetComponent<FadeController>().SetZeroAlfa();
			OpeningImg.GetComponent<FadeController>().isFadeIn = true;
			Invoke( "FinishFade", 1.0f );
			
		}else if( PageNo == 3 && FinishFadeIn == true && 
		OpeningImg.GetComponent<FadeController>().isFadeOut == false && isProcessing == false ){
		
			isProcessing = true;
			
			Debug.Log( "Opening 4_2" );
			Op03.SetActive( false );
			OpeningImg.GetComponent<FadeController>().isFadeOut = true;
			PageNo = 4;
			
			Debug.Log("No:" + PageNo );
			
			Invoke( "FinishFade", 1.0f );
		}
		
		if( PageNo == 4 && FinishFadeIn == false && 
			OpeningImg.GetComponent<FadeController>().isFadeIn == false && 
			isProcessing == false )
		{
			
			Debug.Log( "Opening 5_1" );
			
			isProcessing = true;
			
			OpeningImg.GetComponent<FadeController>().ChangeSprite( 5 );
			
			if( SoundManager != null )
			{
				SoundManager.GetComponent<SoundManager>().StopBGM();
				SoundManager.GetComponent<SoundManager>().PlaySE( 10 );
			}
			
			OpeningImg.GetComponent<FadeController>().SetZeroAlfa();
			OpeningImg.GetComponent<FadeController>().isFadeIn = true;
			Invoke( "FinishFade", 1.0f );
			
		}else if( PageNo == 4 && FinishFadeIn == true && 
		OpeningImg.GetComponent<FadeController>().isFadeOut == false && isProcessing == false ){
		
			isProcessing = true;
			
			Debug.Log( "Opening 5_2" );
			Op04.SetActive( false );
			OpeningImg.GetComponent<FadeController>().isFadeOut = true;
			PageNo = 5;
			
			Debug.Log("No:" + PageNo );
			
			Invoke( "FinishFade", 1.0f );
		}else if( PageNo >= 5 )
		{
			// Reached on the call FinishFade makes after page 4 fades out (PageNo 5); isProcessing
			// stays true so no tap re-enters Opening while the scene loads.
			isProcessing = true;
			SceneManager.LoadScene( "TitleScene" );
		}
	}
	
	public void TapScreen(){
		// Taps are ignored while FadeController reports a fade-in, fade-out or Loading, or while a
		// transition waits for FinishFade; an accepted tap plays sound effect 1 before advancing.
		if( OpeningImg.GetComponent<FadeController>().isFadeIn == false && 
			OpeningImg.GetComponent<FadeController>().Loading == false && 
			OpeningImg.GetComponent<FadeController>().isFadeOut == false && 
			isProcessing == false )
		{
			if( SoundManager != null )
			{
				SoundManager.GetComponent<SoundManager>().PlaySE( 1 );
			}
			Opening();
		}
	}
}
