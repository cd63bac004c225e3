/*
 * Moves the Image's alpha toward 1 or 0 at fadeSpeed per second while a flag is set, and swaps the
 * shown sprite on request. alfa keeps the alpha between frames.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * オープニング画像のフェード
 * isFadeIn：透明から不透明へ、isFadeOut：不透明から透明へ。終わればフラグを下ろす。
 * OpeningManager は 1 秒後に FinishFade を呼ぶので、フェードはその前に終わる。
 */
public class FadeController : MonoBehaviour {

	// 1 秒あたりのアルファの変化量（0.5 秒で終わる）
	public float fadeSpeed = 2.0f;

	public bool isFadeIn = false;
	public bool isFadeOut = false;

	// 読み込み中（タップを受け付けない）
	public bool Loading = false;

	// オープニング 2～5 枚目の画像
	public Sprite Opening02;
	public Sprite Opening03;
	public Sprite Opening04;
	public Sprite Opening05;

	float alfa;
	Image fadeImage;

	void Awake () {
		fadeImage = GetComponent<Image>();
		// Starting from the image's own alpha lets the first fade continue from whatever the scene
		// set.
		alfa = fadeImage.color.a;
	}

	void Update () {
		if( isFadeIn )
		{
			StartFadeIn();
		}
		if( isFadeOut )
		{
			StartFadeOut();
		}
	}

	void StartFadeIn(){
		// At 2 per second and 60 frames a second, each frame adds about 0.033, so 0 reaches 1 in
		// 30 frames.
		alfa += fadeSpeed * Time.deltaTime;
		// Clamping at 1 and clearing the flag stops the fade exactly at opaque.
		if( alfa >= 1.0f )
		{
			alfa = 1.0f;
			isFadeIn = false;
		}
		SetAlpha();
	}

	void StartFadeOut(){
		alfa -= fadeSpeed * Time.deltaTime;
		if( alfa <= 0.0f )
		{
			alfa = 0.0f;
			isFadeOut = false;
		}
		SetAlpha();
	}

	/// <summary>
	/// Sets the image transparent at once and leaves both fade flags as they are.
	/// </summary>
	public void SetZeroAlfa(){
		alfa = 0.0f;
		SetAlpha();
	}

	void SetAlpha(){
		Color c = fadeImage.color;
		fadeImage.color = new Color( c.r, c.g, c.b, alfa );
	}

	// オープニング画像の切り替え（2～5 枚目）
	public void ChangeSprite( int no ){
		// Numbers outside 2 to 5 keep the current sprite.
		if( no == 2 )
		{
			fadeImage.sprite = Opening02;
		}else if( no == 3 ){
			fadeImage.sprite = Opening03;
		}else if( no == 4 ){
			fadeImage.sprite = Opening04;
		}else if( no == 5 ){
			fadeImage.sprite = Opening05;
		}
	}
}
