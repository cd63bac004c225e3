/*
 * Runs the results screen shown after a stage. It reads the finished run from MainController's
 * static fields (mode, stage, score and challenge flag), compares the score with a per-stage
 * failure ceiling, and builds either a localized game-over layout or a result layout. Start first
 * sets up visibility for normal or challenge play, then, for stages 1 to 5, calls
 * SetGameOverWindow or SetResultWindow, whose hides override that setup. SetResultWindow calls
 * GetItem to award a tiered item. Best scores, cleared stages and unlocked items are written to
 * PlayerPrefs, and the button handlers leave, retry, play a reward video to continue, or share the
 * result.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG;
using SocialConnector;

/// <summary>
/// Scene component whose public fields are wired in the inspector. Its private flags last for one
/// visit to the results scene, because each navigation handler loads another scene.
/// </summary>
public class ResultManager : MonoBehaviour {
	/// <summary>
	/// Item sprites for Gohan mode. GetItem indexes them as 4 × (stage − 1) + tier, where tier 0 to
	/// 3 rises with the score, so the array needs 20 entries in the same order as the g_Item_Text
	/// arrays. Example: stage 3, second tier gives index 9.
	/// </summary>
	public Sprite[] gohan_Item_Img;
	/// <summary>
	/// Pan-mode counterpart of gohan_Item_Img. It is indexed the same way and kept parallel to the
	/// p_Item_Text arrays, so stage 5's top tier reads index 19.
	/// </summary>
	public Sprite[] pan_Item_Img;

	/// <summary>
	/// UI Text that SetResultWindow fills with MainController.resultScore and SetGameOverWindow
	/// hides.
	/// </summary>
	public GameObject ScoreText;
	/// <summary>
	/// UI Text for the stored best score of the current stage. Start shows it only in challenge
	/// mode, and a game over hides it again.
	/// </summary>
	public GameObject BestScoreText;
	/// <summary>
	/// Start turns the three CL_Image objects on only for challenge mode. CL_Image02 gets the
	/// mode's face sprite and CL_Image03 gets the localized best-score label, both through a
	/// SpriteRenderer.
	/// </summary>
	public GameObject CL_Image01;
	public GameObject CL_Image02;
	public GameObject CL_Image03;
	/// <summary>
	/// Sprite-rendered label. SetResultWindow localizes its sprite, and the ChineseTraditional
	/// branch also moves it 30 units left.
	/// </summary>
	public GameObject Text01;
	/// <summary>
	/// Sprite-rendered label shown only outside challenge mode. Several language branches in
	/// SetResultWindow move it, trading places with ItemImage.
	/// </summary>
	public GameObject Text02;
	/// <summary>
	/// Its SpriteRenderer switches between BackGameOver and BackNomal, depending on which layout
	/// Start picks.
	/// </summary>
	public GameObject BackImage;
	/// <summary>
	/// Only SetGameOverWindow enables the game-over face and text, and SetResultWindow disables
	/// them. Once a layout is chosen, their starting state in the scene has no effect.
	/// </summary>
	public GameObject GameOverFace;
	public GameObject GameOverText;
	/// <summary>
	/// Both buttons are UI Images whose sprites are swapped per language. Japanese, and any
	/// language not matched, keeps the sprite assigned in the inspector.
	/// </summary>
	public GameObject RewardButton;
	public GameObject RetryButton;

	/// <summary>
	/// Backgrounds for the failed layout and the cleared layout.
	/// </summary>
	public Sprite BackGameOver;
	public Sprite BackNomal;

	/// <summary>
	/// GohanFace and PanFace go on CL_Image02 in challenge mode. The GameOver_ pair goes on
	/// GameOverFace.
	/// </summary>
	public Sprite GohanFace;
	public Sprite PanFace;
	public Sprite GameOver_GohanFace;
	public Sprite GameOver_PanFace;

	/// <summary>
	/// Localized sprites follow one suffix rule: _E for English, _K for Korean, _S for Chinese or
	/// ChineseSimplified, and _T for ChineseTraditional. These sets have no Japanese variant, so
	/// the sprite assigned in the scene acts as the default.
	/// </summary>
	public Sprite GameOverText_E;
	public Sprite GameOverText_K;
	public Sprite GameOverText_S;
	public Sprite GameOverText_T;
	public Sprite RewardButton_E;
	public Sprite RewardButton_K;
	public Sprite RewardButton_S;
	public Sprite RewardButton_T;
	public Sprite RetryButton_E;
	public Sprite RetryButton_K;
	public Sprite RetryButton_S;
	public Sprite RetryButton_T;

	/// <summary>
	/// BestText_J is the only explicit Japanese sprite. SetResultWindow assigns it in its last else
	/// branch, which takes every language not matched before it.
	/// </summary>
	public Sprite BestText_J;
	public Sprite BestText_E;
	public Sprite BestText_K;
	public Sprite BestText_S;
	public Sprite BestText_T;
	public Sprite Text01_E;
	public Sprite Text01_K;
	public Sprite Text01_S;
	public Sprite Text01_T;
	public Sprite Text02_E;
	public Sprite Text02_K;
	public Sprite Text02_S;
	public Sprite Text02_T;

	/// <summary>
	/// Only SetGameOverWindow sets this. SNSShare reads it to choose between failure wording and
	/// clear wording with score and image.
	/// </summary>
	private bool isGameOver = false;
	/// <summary>
	/// Picks the route in HandleShowResult. When false, a finished video continues the stage; when
	/// true, either outcome exits through BackMethod. The callback in SelectReword sets it to false
	/// before delegating.
	/// </summary>
	private bool isIntersticial = false;
	/// <summary>
	/// Set when a reward video is requested and cleared on a FAILURE status. While it is true,
	/// SelectCollection and SelectRetry return without acting, so their buttons do nothing during
	/// the video.
	/// </summary>
	private bool isRewardPlaying = false;

	/// <summary>
	/// Japanese Gohan item names: 20 entries, laid out as five stages with four tiers each. The
	/// same index picks the sprite in gohan_Item_Img and the name in the other g_Item_Text arrays,
	/// so all of them must keep one order and length. These names are also the fallback for any
	/// language not matched.
	/// </summary>
	private string[] g_Item_Text_j = new string[] { "古めのみそ", "つんできた茶葉", "カニのみそ汁", "高級玉露", "海苔のカス",
		"カピカピごはん", "有明産上級海苔", "高級ブランド米", "梅干しの種", "めざし",
		"紀州の梅干し", "脂がのった関サバ", "たらこの粒", "卵の白身", "博多辛子明太子",
		"築地の卵焼き", "漬物石", "納豆のワラ", "特選京漬物", "高級 水戸の納豆" };

	/// <summary>
	/// English names, used when systemLanguage is English.
	/// </summary>
	private string[] g_Item_Text_e = new string[] { "Old Miso", "Freshly Picked Tea Leaves", "Crab Miso Soup", "High-Quality Green Tea", "Bits of Seaweed",
		"Dried-out Rice", "High-Grade Seaweed", "High-Quality Brand Rice", "Pickled Plum Pit", "Dried Sardine",
		"High-Quality Pickled Plum", "Fatty Mackerel", "Cod Eggs", "Egg White", "Spicy Cod Roe",
		"Fluffy Rolled Egg", "Pickling Stone", "Natto Straw", "Special Selection of Pickles", "High-Quality Natto" };

	/// <summary>
	/// Korean names, same index layout.
	/// </summary>
	private string[] g_Item_Text_k = new string[] { "오래된 된장", "갓 딴 찻잎", "꽃게 된장국", "고급 녹차", "김가루",
		"바싹 마른 밥", "고급 김", "고급 브랜드 쌀", "매실장아찌 씨", "말린 정어리",
		"고급 매실장아찌", "오동통한 고등어", "명란젓 부스러기", "계란 흰자", "매운 명란젓",
		"폭신폭신 계란말이", "누름돌", "낫토용 볏짚", "특선 장아찌", "최고급 낫토" };

	/// <summary>
	/// Names shown for both SystemLanguage.Chinese and ChineseSimplified.
	/// </summary>
	private string[] g_Item_Text_s = new string[] { "较旧的味噌", "采摘的茶叶", "螃蟹味噌汤", "高级绿茶", "海苔碎屑",
		"干米饭", "高级海苔", "高级品牌大米", "梅干的核", "咸沙丁鱼干串",
		"高级梅干", "肥青花鱼", "鳕鱼子的颗粒", "蛋白", "芥末明太子",
		"嫩煎蛋", "压咸菜的石头", "做纳豆用的稻草", "精选酱菜", "最高级纳豆" };

	/// <summary>
	/// Names for ChineseTraditional.
	/// </summary>
	private string[] g_Item_Text_t = new string[] { "放有點久的味噌", "摘來的茶葉", "螃蟹味噌湯", "高級綠茶", "海苔渣",
		"乾巴巴的白飯", "高級海苔", "高級品牌米", "梅乾籽", "鹹沙丁魚串",
		"高級梅乾", "油脂肥美的鯖魚", "鱈魚子的顆粒", "蛋白", "辣明太子",
		"鬆軟的煎蛋卷", "重石", "納豆的稻草", "特選醬菜", "頂級納豆" };

	/// <summary>
	/// Japanese Pan item names, with the same 20-entry, four-per-stage layout as the Gohan arrays.
	/// They are the fallback text for any language not matched.
	/// </summary>
	private string[] p_Item_Text_j = new string[] { "トマトのヘタ", "こげたベーコン", "オーガニックサラダ", "熟成ベーコン", "コーンスープ粉末",
		"フランスパン用紙袋", "粒たっぷりコーンスープ", "高級フランスパン", "卵の殻", "りんごのヘタ",
		"ダブル目玉焼き", "高級Aランクりんご", "パンの耳", "牛乳パック", "焼きたて食パン1斤",
		"しぼりたて牛乳", "賞味期限切れかけバター", "ジャムのビンのフタ", "手作りジャム", "フランス産バター" };

	/// <summary>
	/// The _e, _k, _s and _t Pan arrays map to languages exactly as their Gohan counterparts do.
	/// </summary>
	private string[] p_Item_Text_e = new string[] { "Tomato Cap", "Burnt Bacon", "Organic Salad", "Aged Bacon", "Corn Soup Powder",
		"Paper Bag for Baguettes", "Thick Corn Soup", "High-Quality Baguette", "Egg Shell", "Apple Stem",
		"Double Fried Egg", "High-Quality Apple", "Bread Crust", "Milk Carton", "Fresh Loaf of Bread",
		"Fresh Milk", "Expired Butter", "Jam Jar Lid", "Homemade Jam", "French Butter" };

	private string[] p_Item_Text_k = new string[] { "토마토 꼭지", "탄 베이컨", "유기농 샐러드", "숙성 베이컨", "콘 수프 분말",
		"바게트빵용 종이 봉투", "옥수수알이 씹히는 콘 수프", "고급 바게트빵", "계란 껍데기", "사과 꼭지",
		"쌍란 프라이", "고급 사과", "식빵 가장자리", "우유 팩", "갓 구운 식빵 한 덩어리",
		"갓 짠 우유", "유통기한 만료 직전의 버터", "잼병 뚜껑", "수제 잼", "프랑스산 버터" };

	private string[] p_Item_Text_s = new string[] { "番茄的柄", "煎焦了的培根", "有机沙拉", "熟成培根", "即食玉米汤干粉",
		"法式面包用纸袋", "料足味美玉米汤", "高级法式面包", "蛋壳", "苹果的柄",
		"煎双蛋", "高级苹果", "面包边", "盒装牛奶", "刚烤熟的面包1斤",
		"刚挤出的牛奶", "快过期的黄油", "果酱瓶的盖子", "手工果酱", "法国产黄油" };

	private string[] p_Item_Text_t = new string[] { "蕃茄的蒂", "焦掉的培根", "有機沙拉", "熟成培根", "玉米濃湯粉",
		"法國麵包用紙袋", "滿滿玉米粒的玉米濃湯", "高級法國麵包", "蛋殼", "蘋果的蒂",
		"雙蛋黃荷包蛋", "高級蘋果", "吐司邊", "牛奶盒", "剛出爐的吐司1斤",
		"現擠的牛奶", "快要過期的奶油", "果醬的瓶蓋", "手工果醬", "法國產奶油" };

	/// <summary>
	/// ItemImage is a UI Image and ItemText a UI Text. Both are shown only outside challenge mode
	/// and hidden on game over, yet GetItem fills them on every clear.
	/// </summary>
	public GameObject ItemImage;
	public GameObject ItemText;

	/// <summary>
	/// Start finds this by tag and caches it. Every use checks it for null, so the screen still
	/// runs when no active object carries the tag.
	/// </summary>
	private GameObject SoundManager;
	/// <summary>
	/// Tagged ad controller, also null-checked before each use. Start swaps the banner for the
	/// rectangle. SelectCollection, SelectRetry, BackMethod and a continued stage swap them back;
	/// SelectBack does not.
	/// </summary>
	private GameObject AdMobManager;

	// Use this for initialization
	void Start () {
		// The tag lookup returns an active object with the tag. The reference is kept for the
		// button handlers.
		SoundManager = GameObject.FindGameObjectWithTag("Sound");
		if (SoundManager != null)
		{
			// Background music stops on entry, before the chosen layout plays its own effect.
			SoundManager.GetComponent<SoundManager>().StopBGM();
		}

		AdMobManager = GameObject.FindGameObjectWithTag("AdMob");
		if (AdMobManager != null)
		{
			// The banner is hidden and the rectangle shown while results are on screen. The exits
			// listed on the field undo this with HideRectangle and ShowBanner.
			AdMobManager.GetComponent<AdMobManager>().HideBanner();
			AdMobManager.GetComponent<AdMobManager>().ShowRectangle();
		}

		// Visibility for the play mode is set first. SetGameOverWindow, called after this block,
		// hides most of these objects again, so the order has to stay as it is.
		if (MainController.isChallengeMode == false) {
			
			// Normal mode: no challenge decorations and no best score; Text02 and the item display
			// are shown.
			CL_Image01.SetActive (false);
			CL_Image02.SetActive (false);
			CL_Image03.SetActive (false);
			Text02.SetActive (true);
			BestScoreText.SetActive (false);

			// Only for Japanese, ItemText switches to the font loaded from Resources at
			// Fonts/07Gosic-Bold, and its fontStyle is reset to Normal. Other languages keep the
			// inspector font.
			if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				Font GothicFont = (Font)Resources.Load ("Fonts/07Gosic-Bold", typeof(Font));
				ItemText.GetComponent<Text> ().font = GothicFont;
				ItemText.GetComponent<Text>().fontStyle = FontStyle.Normal;
			}

			// Turned on here, but SetGameOverWindow hides both again when the run failed.
			ItemText.SetActive (true);
			ItemImage.SetActive (true);
		} else {
			
			// Challenge mode: the decorations are shown; Text02 and the item display are hidden.
			CL_Image01.SetActive (true);
			CL_Image02.SetActive (true);
			CL_Image03.SetActive (true);
			Text02.SetActive (false);

			// Best score per mode and stage, under keys such as Best_G_S2 or Best_P_S4. This runs
			// before the failure check, so a challenge run records its best even when it ends in
			// game over.
			if (MainController.isModeGohan) {
				// The comparison uses <=, so an equal score just rewrites the same value and a
				// lower score leaves the stored best. Example: with 30 stored, a score of 27 keeps
				// 30 and a score of 35 stores 35.
				if (PlayerPrefs.GetInt ("Best_G_S" + MainController.selectStage, 0) <= MainController.resultScore) {
					PlayerPrefs.SetInt ("Best_G_S" + MainController.selectStage, MainController.resultScore);
				}
				// Reads the value back from PlayerPrefs, so the label shows the stored best. After
				// the update above, that value is never lower than this run's score.
				BestScoreText.GetComponent<Text> ().text = "" + PlayerPrefs.GetInt ("Best_G_S" + MainController.selectStage, 0);
			} else {
				if (PlayerPrefs.GetInt ("Best_P_S" + MainController.selectStage, 0) <= MainController.resultScore) {
					PlayerPrefs.SetInt ("Best_P_S" + MainController.selectStage, MainController.resultScore);
				}
				BestScoreText.GetComponent<Text> ().text = "" + PlayerPrefs.GetInt ("Best_P_S" + MainController.selectStage, 0);
			}
			// Turned on for challenge mode. SetGameOverWindow turns it off again if the run
			// failed.
			BestScoreText.SetActive (true);

			// The face on CL_Image02 matches the mode.
			if (MainController.isModeGohan) {
				CL_Image02.GetComponent<SpriteRenderer> ().sprite = GohanFace;
			} else {
				CL_Image02.GetComponent<SpriteRenderer> ().sprite = PanFace;
			}
			// The item display stays hidden in challenge mode. SetResultWindow still calls
			// GetItem, so the tier's unlock flag is written anyway.
			ItemText.SetActive (false);
			ItemImage.SetActive (false);
		}

		// ごはん01
		if(MainController.isModeGohan){ if (MainController.selectStage == 1) {

				// Each stage has a failure ceiling: a score from 0 up to it is a game over, and
				// anything higher is a clear. Gohan stage 1: a score of 5 fails and 6 clears,
				// which is where GetItem's first tier begins. When selectStage is outside 1 to 5,
				// neither layout is called and only Start's visibility setup applies.
				if (0 <= MainController.resultScore && MainController.resultScore <= 5) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// ごはん02
			} else if (MainController.selectStage == 2) {

				// Gohan stage 2 fails at 9 or less; its lowest item tier begins at 10.
				if (0 <= MainController.resultScore && MainController.resultScore <= 9) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// ごはん03
			} else if (MainController.selectStage == 3) {

				// Gohan stage 3 ceiling is 4; items start at 5.
				if (0 <= MainController.resultScore && MainController.resultScore <= 4) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// ごはん04
			} else if (MainController.selectStage == 4) {

				// Gohan stage 4 ceiling is 49; items start at 50.
				if (0 <= MainController.resultScore && MainController.resultScore <= 49) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// ごはん05
			} else if (MainController.selectStage == 5) {

				// Gohan stage 5 ceiling is 3; items start at 4.
				if (0 <= MainController.resultScore && MainController.resultScore <= 3) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}
			}

		// パン
		} else {

			// パン01
			if (MainController.selectStage == 1) {

				// Pan stage 1 ceiling is 100; items start at 101.
				if (0 <= MainController.resultScore && MainController.resultScore <= 100) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// パン02
			} else if (MainController.selectStage == 2) {

				// Pan stage 2 ceiling is 20; items start at 21.
				if (0 <= MainController.resultScore && MainController.resultScore <= 20) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// パン03
			} else if (MainController.selectStage == 3) {

				// Pan stage 3 ceiling is 2; items start at 3.
				if (0 <= MainController.resultScore && MainController.resultScore <= 2) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// パン04
			} else if (MainController.selectStage == 4) {

				// Pan stage 4 ceiling is 4; items start at 5.
				if (0 <= MainController.resultScore && MainController.resultScore <= 4) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}

			// パン05
			} else if (MainController.selectStage == 5) {

				// Pan stage 5 ceiling is 1; items start at 2.
				if (0 <= MainController.resultScore && MainController.resultScore <= 1) {
					SetGameOverWindow ();
				} else {
					SetResultWindow ();
				}
			}

		}

	}

	/// <summary>
	/// Builds the failure layout. It marks the run as failed for SNSShare and hides the score,
	/// labels, challenge decorations and item display. It then swaps the background, localizes the
	/// headline and both buttons, and shows the mode's game-over face. It awards no item and writes
	/// no cleared-stage progress.
	/// </summary>
	private void SetGameOverWindow() {
		// SNSShare reads this later and then leaves out the score and the image.
		isGameOver = true;
		// Hides the item display that Start turned on in normal mode.
		ItemText.SetActive (false);
		ItemImage.SetActive (false);
		if (SoundManager != null)
		{
			SoundManager.GetComponent<SoundManager> ().PlaySE (5);
		}
		// Swaps in the failure background in place of whatever the scene started with.
		BackImage.GetComponent<SpriteRenderer> ().sprite = BackGameOver;
		// Overrides Start's challenge-mode setup, including the best-score label it has just
		// filled.
		CL_Image01.SetActive (false);
		CL_Image02.SetActive (false);
		CL_Image03.SetActive (false);
		Text01.SetActive (false);
		Text02.SetActive (false);
		BestScoreText.SetActive (false);
		ScoreText.SetActive (false);

		// Japanese and any unlisted language skip every branch and keep the inspector sprites.
		// Chinese and ChineseSimplified share the _S set.
		if (Application.systemLanguage  == SystemLanguage.English) {
			GameOverText.GetComponent<SpriteRenderer> ().sprite = GameOverText_E;
			RewardButton.GetComponent<Image> ().sprite = RewardButton_E;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_E;
		} else if (Application.systemLanguage == SystemLanguage.Korean) {
			GameOverText.GetComponent<SpriteRenderer> ().sprite = GameOverText_K;
			RewardButton.GetComponent<Image> ().sprite = RewardButton_K;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_K;
		} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			GameOverText.GetComponent<SpriteRenderer> ().sprite = GameOverText_S;
			RewardButton.GetComponent<Image> ().sprite = RewardButton_S;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_S;
		} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			GameOverText.GetComponent<SpriteRenderer> ().sprite = GameOverText_T;
			RewardButton.GetComponent<Image> ().sprite = RewardButton_T;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_T;
		}

		// Shown once the sprites are in place; the face sprite is picked just below.
		GameOverText.SetActive (true);
		GameOverFace.SetActive (true);

		// The face matches the mode, the same way CL_Image02 does in Start.
		if (MainController.isModeGohan) {
			GameOverFace.GetComponent<SpriteRenderer> ().sprite = GameOver_GohanFace;
		} else {
			GameOverFace.GetComponent<SpriteRenderer> ().sprite = GameOver_PanFace;
		}
	}

	/// <summary>
	/// Builds the clear layout. It plays its effect and localizes the buttons and labels, moving
	/// the item row for languages whose labels are laid out differently. It then shows the score
	/// and normal background, awards an item through GetItem, and raises the stored cleared-stage
	/// marker for the mode and play type.
	/// </summary>
	private void SetResultWindow() {
		if (SoundManager != null)
		{
			SoundManager.GetComponent<SoundManager> ().PlaySE (4);
		}

		// Each language branch reads the positions before it moves anything, because the later
		// assignments need the values from before the move.
		if (Application.systemLanguage  == SystemLanguage.English) {
			RewardButton.GetComponent<Image> ().sprite = RewardButton_E;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_E;
			CL_Image03.GetComponent<SpriteRenderer> ().sprite = BestText_E;
			Text01.GetComponent<SpriteRenderer> ().sprite = Text01_E;

			Vector3 itemImagePos = ItemImage.transform.localPosition;
			Vector3 text02Pos = Text02.transform.localPosition;

			// English: Text02 moves to 50 units right of ItemImage's old x, and ItemText and
			// ItemImage both move to 80 units right of Text02's old x. Example: ItemImage at x 100
			// and Text02 at x 300 give Text02 x 150 and both item objects x 380. ItemText keeps
			// its own y and z, while ItemImage takes Text02's old y and z.
			Text02.transform.localPosition = new Vector3(itemImagePos.x + 50, itemImagePos.y, itemImagePos.z);
			ItemText.transform.localPosition = new Vector3(text02Pos.x + 80, ItemText.transform.localPosition.y, ItemText.transform.localPosition.z);
			ItemImage.transform.localPosition = new Vector3(text02Pos.x + 80, text02Pos.y, text02Pos.z);
			Text02.GetComponent<SpriteRenderer> ().sprite = Text02_E;

		} else if (Application.systemLanguage == SystemLanguage.Korean) {
			// Korean keeps the layout and only changes sprites and x positions.
			RewardButton.GetComponent<Image> ().sprite = RewardButton_K;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_K;
			CL_Image03.GetComponent<SpriteRenderer> ().sprite = BestText_K;
			Text01.GetComponent<SpriteRenderer> ().sprite = Text01_K;
			Text02.GetComponent<SpriteRenderer> ().sprite = Text02_K;

			Vector3 itemImagePos = ItemImage.transform.localPosition;
			Vector3 itemTextPos = ItemText.transform.localPosition;
			Vector3 text02Pos = Text02.transform.localPosition;

			// Shifts the item image and item text 70 units left and Text02 30 units left.
			ItemImage.transform.localPosition = new Vector3 (itemImagePos.x - 70, itemImagePos.y, itemImagePos.z);
			ItemText.transform.localPosition = new Vector3 (itemTextPos.x - 70, itemTextPos.y, itemImagePos.z);
			Text02.transform.localPosition = new Vector3 (text02Pos.x - 30, text02Pos.y, itemImagePos.z);
		} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			RewardButton.GetComponent<Image> ().sprite = RewardButton_S;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_S;
			CL_Image03.GetComponent<SpriteRenderer> ().sprite = BestText_S;
			Text01.GetComponent<SpriteRenderer> ().sprite = Text01_S;

			// Chinese and ChineseSimplified: positions are read before the swap below.
			Vector3 itemImagePos = ItemImage.transform.localPosition;
			Vector3 text02Pos = Text02.transform.localPosition;

			// ItemImage and Text02 trade positions, and ItemText moves to Text02's old x while
			// keeping its own y and z.
			ItemImage.transform.localPosition = text02Pos;
			Text02.transform.localPosition = itemImagePos;
			ItemText.transform.localPosition = new Vector3( text02Pos.x, ItemText.transform.localPosition.y, ItemText.transform.localPosition.z );
			Text02.GetComponent<SpriteRenderer> ().sprite = Text02_S;
		} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			RewardButton.GetComponent<Image> ().sprite = RewardButton_T;
			RetryButton.GetComponent<Image> ().sprite = RetryButton_T;
			CL_Image03.GetComponent<SpriteRenderer> ().sprite = BestText_T;
			Text01.GetComponent<SpriteRenderer> ().sprite = Text01_T;

			// ChineseTraditional does the same swap as the branch above, and also reads Text01's
			// position.
			Vector3 itemImagePos = ItemImage.transform.localPosition;
			Vector3 text02Pos = Text02.transform.localPosition;
			Vector3 text01Pos = Text01.transform.localPosition;

			ItemImage.transform.localPosition = text02Pos;
			Text02.transform.localPosition = itemImagePos;
			ItemText.transform.localPosition = new Vector3( text02Pos.x, ItemText.transform.localPosition.y, ItemText.transform.localPosition.z );
			Text02.GetComponent<SpriteRenderer> ().sprite = Text02_T;
			// Only this language moves Text01, 30 units left.
			Text01.transform.localPosition = new Vector3 (text01Pos.x - 30, text01Pos.y, text01Pos.z);
		} else {
			// Japanese and unlisted languages keep every inspector sprite and position except the
			// best-score label.
			CL_Image03.GetComponent<SpriteRenderer> ().sprite = BestText_J;
		}

		// Hides the game-over objects, whatever state the scene started in.
		GameOverFace.SetActive (false);
		GameOverText.SetActive (false);
		// Adding the int score to an empty string turns it into the label text.
		ScoreText.GetComponent<Text> ().text = "" + MainController.resultScore;
		BackImage.GetComponent<SpriteRenderer> ().sprite = BackNomal;

		// Runs in both play modes, so the item is unlocked in PlayerPrefs even when challenge mode
		// keeps it hidden.
		GetItem ();

		// Cleared progress is kept separately for normal and challenge play, under CLEAR_G,
		// CLEAR_P, CL_CLEAR_G and CL_CLEAR_P.
		if (MainController.isChallengeMode == false) {

			if (MainController.isModeGohan) {
				// Stores the highest stage cleared and never lowers it. With CLEAR_G at 3,
				// clearing stage 2 leaves 3 and clearing stage 4 stores 4.
				if (PlayerPrefs.GetInt ("CLEAR_G", 0) <= MainController.selectStage) {
					PlayerPrefs.SetInt ("CLEAR_G", MainController.selectStage);
				}
			} else {
				if (PlayerPrefs.GetInt ("CLEAR_P", 0) <= MainController.selectStage) {
					PlayerPrefs.SetInt ("CLEAR_P", MainController.selectStage);
				}
			}
		} else {

			// The challenge keys follow the same raise-only rule.
			if (MainController.isModeGohan) {
				if (PlayerPrefs.GetInt ("CL_CLEAR_G", 0) <= MainController.selectStage) {
					PlayerPrefs.SetInt ("CL_CLEAR_G", MainController.selectStage);
				}
			} else {
				if (PlayerPrefs.GetInt ("CL_CLEAR_P", 0) <= MainController.selectStage) {
					PlayerPrefs.SetInt ("CL_CLEAR_P", MainController.selectStage);
				}
			}
		}
	}

	/// <summary>
	/// Maps mode, stage and score to one of four tiers, shows that tier's sprite and localized
	/// name, and sets a PlayerPrefs flag to 1. The index is 4 × (stage − 1) + tier, and the key is
	/// G or P, the two-digit stage, _Item_, then tier + 1. Example: Gohan stage 3 with score 10
	/// falls in 9 to 12, so tier 1, index 9, key G03_Item_2. The top tier of each stage is an open
	/// else, so every score above the third range lands there.
	/// </summary>
	private void GetItem () {
		if (MainController.isModeGohan) {

			// ごはん01
			if (MainController.selectStage == 1) {

				// The ranges start just above Start's failure ceiling and follow on without gaps:
				// 6 to 10, 11 to 15, 16 to 19, then 20 and up.
				if (6 <= MainController.resultScore && MainController.resultScore <= 10) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [0];

					// Every tier repeats this language chain in the same order used elsewhere:
					// English, Korean, Chinese or ChineseSimplified, ChineseTraditional, then
					// Japanese for the rest.
					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [0];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [0];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [0];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [0];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [0];
					}

					// The flags are only ever set to 1 and never cleared here, so repeated clears
					// keep earlier unlocks.
					PlayerPrefs.SetInt ("G01_Item_1", 1);
				} else if (11 <= MainController.resultScore && MainController.resultScore <= 15) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [1];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [1];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [1];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [1];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [1];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [1];
					}

					PlayerPrefs.SetInt ("G01_Item_2", 1);
				} else if (16 <= MainController.resultScore && MainController.resultScore <= 19) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [2];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [2];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [2];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [2];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [2];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [2];
					}

					PlayerPrefs.SetInt ("G01_Item_3", 1);
				} else {
					// Top tier for Gohan stage 1, index 3, reached by any score of 20 or more.
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [3];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [3];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [3];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [3];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [3];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [3];
					}

					PlayerPrefs.SetInt ("G01_Item_4", 1);
				}

				// ごはん02
			} else if (MainController.selectStage == 2) {

				// Gohan stage 2 tiers: 10–19, 20–24, 25–29, then 30 and up, indices 4 to 7.
				if (10 <= MainController.resultScore && MainController.resultScore <= 19) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [4];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [4];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [4];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [4];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [4];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [4];
					}

					PlayerPrefs.SetInt ("G02_Item_1", 1);
				} else if (20 <= MainController.resultScore && MainController.resultScore <= 24) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [5];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [5];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [5];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [5];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [5];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [5];
					}

					PlayerPrefs.SetInt ("G02_Item_2", 1);
				} else if (25 <= MainController.resultScore && MainController.resultScore <= 29) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [6];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [6];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [6];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [6];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [6];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [6];
					}

					PlayerPrefs.SetInt ("G02_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [7];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [7];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [7];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [7];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [7];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [7];
					}

					PlayerPrefs.SetInt ("G02_Item_4", 1);
				}

				// ごはん03
			} else if (MainController.selectStage == 3) {

				// Gohan stage 3: 5–8, 9–12, 13–16, then 17 and up, indices 8 to 11.
				if (5 <= MainController.resultScore && MainController.resultScore <= 8) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [8];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [8];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [8];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [8];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [8];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [8];
					}

					PlayerPrefs.SetInt ("G03_Item_1", 1);
				} else if (9 <= MainController.resultScore && MainController.resultScore <= 12) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [9];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [9];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [9];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [9];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [9];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [9];
					}

					PlayerPrefs.SetInt ("G03_Item_2", 1);
				} else if (13 <= MainController.resultScore && MainController.resultScore <= 16) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [10];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [10];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [10];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [10];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [10];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [10];
					}

					PlayerPrefs.SetInt ("G03_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [11];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [11];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [11];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [11];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [11];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [11];
					}

					PlayerPrefs.SetInt ("G03_Item_4", 1);
				}

				// ごはん04
			} else if (MainController.selectStage == 4) {

				// Gohan stage 4: 50–119, 120–159, 160–199, then 200 and up, indices 12 to 15.
				if (50 <= MainController.resultScore && MainController.resultScore <= 119) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [12];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [12];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [12];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [12];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [12];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [12];
					}

					PlayerPrefs.SetInt ("G04_Item_1", 1);
				} else if (120 <= MainController.resultScore && MainController.resultScore <= 159) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [13];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [13];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [13];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [13];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [13];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [13];
					}

					PlayerPrefs.SetInt ("G04_Item_2", 1);
				} else if (160 <= MainController.resultScore && MainController.resultScore <= 199) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [14];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [14];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [14];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [14];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [14];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [14];
					}

					PlayerPrefs.SetInt ("G04_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [15];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [15];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [15];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [15];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [15];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [15];
					}

					PlayerPrefs.SetInt ("G04_Item_4", 1);
				}

				// ごはん05
			} else if (MainController.selectStage == 5) {

				// Gohan stage 5: 4–7, 8–11, 12–14, then 15 and up, indices 16 to 19.
				if (4 <= MainController.resultScore && MainController.resultScore <= 7) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [16];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [16];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [16];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [16];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [16];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [16];
					}

					PlayerPrefs.SetInt ("G05_Item_1", 1);
				} else if (8 <= MainController.resultScore && MainController.resultScore <= 11) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [17];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [17];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [17];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [17];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [17];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [17];
					}

					PlayerPrefs.SetInt ("G05_Item_2", 1);
				} else if (12 <= MainController.resultScore && MainController.resultScore <= 14) {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [18];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [18];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [18];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [18];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [18];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [18];
					}

					PlayerPrefs.SetInt ("G05_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = gohan_Item_Img [19];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_e [19];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_k [19];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_s [19];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = g_Item_Text_t [19];
					} else {
						ItemText.GetComponent<Text> ().text = g_Item_Text_j [19];
					}

					PlayerPrefs.SetInt ("G05_Item_4", 1);
				}
			}

		// パン
		} else {

			// パン01
			if (MainController.selectStage == 1) {

				// Pan stage 1: 101–250, 251–350, 351–430, then 431 and up, indices 0 to 3.
				if (101 <= MainController.resultScore && MainController.resultScore <= 250) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [0];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [0];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [0];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [0];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [0];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [0];
					}

					PlayerPrefs.SetInt ("P01_Item_1", 1);
				} else if (251 <= MainController.resultScore && MainController.resultScore <= 350) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [1];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [1];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [1];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [1];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [1];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [1];
					}

					PlayerPrefs.SetInt ("P01_Item_2", 1);
				} else if (351 <= MainController.resultScore && MainController.resultScore <= 430) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [2];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [2];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [2];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [2];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [2];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [2];
					}

					PlayerPrefs.SetInt ("P01_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [3];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [3];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [3];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [3];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [3];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [3];
					}

					PlayerPrefs.SetInt ("P01_Item_4", 1);
				}

				// パン02
			} else if (MainController.selectStage == 2) {

				// Pan stage 2: 21–30, 31–40, 41–50, then 51 and up, indices 4 to 7.
				if (21 <= MainController.resultScore && MainController.resultScore <= 30) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [4];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [4];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [4];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [4];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [4];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [4];
					}

					PlayerPrefs.SetInt ("P02_Item_1", 1);
				} else if (31 <= MainController.resultScore && MainController.resultScore <= 40) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [5];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [5];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [5];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [5];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [5];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [5];
					}

					PlayerPrefs.SetInt ("P02_Item_2", 1);
				} else if (41 <= MainController.resultScore && MainController.resultScore <= 50) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [6];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [6];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [6];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [6];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [6];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [6];
					}

					PlayerPrefs.SetInt ("P02_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [7];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [7];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [7];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [7];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [7];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [7];
					}

					PlayerPrefs.SetInt ("P02_Item_4", 1);
				}

				// パン03
			} else if (MainController.selectStage == 3) {

				// Pan stage 3: 3–4, 5–6, 7–9, then 10 and up, indices 8 to 11.
				if (3 <= MainController.resultScore && MainController.resultScore <= 4) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [8];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [8];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [8];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [8];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [8];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [8];
					}

					PlayerPrefs.SetInt ("P03_Item_1", 1);
				} else if (5 <= MainController.resultScore && MainController.resultScore <= 6) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [9];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [9];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [9];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [9];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [9];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [9];
					}

					PlayerPrefs.SetInt ("P03_Item_2", 1);
				} else if (7 <= MainController.resultScore && MainController.resultScore <= 9) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [10];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [10];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [10];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [10];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [10];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [10];
					}

					PlayerPrefs.SetInt ("P03_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [11];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [11];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [11];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [11];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [11];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [11];
					}

					PlayerPrefs.SetInt ("P03_Item_4", 1);
				}

				// パン04
			} else if (MainController.selectStage == 4) {

				// Pan stage 4: 5–9, 10–14, 15–19, then 20 and up, indices 12 to 15.
				if (5 <= MainController.resultScore && MainController.resultScore <= 9) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [12];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [12];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [12];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [12];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [12];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [12];
					}

					PlayerPrefs.SetInt ("P04_Item_1", 1);
				} else if (10 <= MainController.resultScore && MainController.resultScore <= 14) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [13];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [13];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [13];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [13];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [13];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [13];
					}

					PlayerPrefs.SetInt ("P04_Item_2", 1);
				} else if (15 <= MainController.resultScore && MainController.resultScore <= 19) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [14];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [14];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [14];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [14];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [14];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [14];
					}

					PlayerPrefs.SetInt ("P04_Item_3", 1);
				} else {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [15];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [15];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [15];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [15];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [15];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [15];
					}

					PlayerPrefs.SetInt ("P04_Item_4", 1);
				}

				// パン05
			} else if (MainController.selectStage == 5) {

				// Pan stage 5: 2–3, 4–5, 6–7, then 8 and up, indices 16 to 19.
				if (2 <= MainController.resultScore && MainController.resultScore <= 3) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [16];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [16];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [16];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [16];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [16];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [16];
					}

					PlayerPrefs.SetInt ("P05_Item_1", 1);
				} else if (4 <= MainController.resultScore && MainController.resultScore <= 5) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [17];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [17];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [17];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [17];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [17];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [17];
					}

					PlayerPrefs.SetInt ("P05_Item_2", 1);
				} else if (6 <= MainController.resultScore && MainController.resultScore <= 7) {
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [18];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [18];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [18];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [18];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [18];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [18];
					}

					PlayerPrefs.SetInt ("P05_Item_3", 1);
				} else {
					// Last entry of the Pan arrays; any Pan stage 5 score of 8 or more ends here.
					ItemImage.GetComponent<Image> ().sprite = pan_Item_Img [19];

					if (Application.systemLanguage == SystemLanguage.English) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_e [19];
					} else if (Application.systemLanguage == SystemLanguage.Korean) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_k [19];
					} else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_s [19];
					} else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
						ItemText.GetComponent<Text> ().text = p_Item_Text_t [19];
					} else {
						ItemText.GetComponent<Text> ().text = p_Item_Text_j [19];
					}

					PlayerPrefs.SetInt ("P05_Item_4", 1);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Returns to the title scene with a click sound. Unlike the other exits, it leaves the ad
	/// layout, getcards and the CopyObj children as they are.
	/// </summary>
	public void SelectBack () {

		if (SoundManager != null)
		{
			SoundManager.GetComponent<SoundManager> ().PlaySE (1);
		}
		// Loaded by name, so the scene must be in the build under TitleScene.
		SceneManager.LoadScene ("TitleScene");
	}

	/// <summary>
	/// Exit to stage selection, called from HandleShowResult when isIntersticial is set. It
	/// restores the banner, empties the collected-card list, destroys the children of the
	/// CopyObj-tagged object, then loads SelectStageScene.
	/// </summary>
	private void BackMethod () {
		if (AdMobManager != null)
		{
			AdMobManager.GetComponent<AdMobManager>().HideRectangle();
			AdMobManager.GetComponent<AdMobManager>().ShowBanner();
		}
						
		// A new empty list replaces the static one, so the next run starts with no cards.
		MainController.getcards = new List<int>();

		// Only the children are destroyed and the tagged object itself remains. Nothing happens
		// when no active object carries the tag.
		if (GameObject.FindGameObjectWithTag ("CopyObj") != null) {
			foreach (Transform n in GameObject.FindGameObjectWithTag ("CopyObj").transform) {
				Destroy (n.gameObject);
			}
		}

		// Loaded by name; the cleanup above runs first.
		SceneManager.LoadScene ("SelectStageScene");
	}

	/// <summary>
	/// Opens the collection menu unless a reward video is pending, restoring the banner and
	/// emptying getcards first.
	/// </summary>
	public void SelectCollection () {
		if (!isRewardPlaying) {
			if (AdMobManager != null)
			{
				AdMobManager.GetComponent<AdMobManager>().HideRectangle();
				AdMobManager.GetComponent<AdMobManager>().ShowBanner();
			}

			MainController.getcards = new List<int>();

			if (SoundManager != null)
			{
				SoundManager.GetComponent<SoundManager> ().PlaySE (1);
			}
			// A static field, so the value written here is still set after the scene load below.
			MainController.collection_back_type = 1;
			SceneManager.LoadScene ("MenuScene");
		}
	}

	/// <summary>
	/// Requests a reward video to continue the stage. It plays a click and sets isRewardPlaying to
	/// block the other exits. The callback it passes clears isIntersticial and hands the status to
	/// HandleShowResult.
	/// </summary>
	public void SelectReword () {
		if (SoundManager != null)
		{
			SoundManager.GetComponent<SoundManager> ().PlaySE (1);
		}

		Debug.Log ("動画リワード");
		// Set before the request, so the other buttons are already blocked when the video starts.
		isRewardPlaying = true;
		ADManage.Instance.ShowADVideo((status) => 
		{
			// Cleared on every callback, so HandleShowResult takes its continue path for videos
			// started here.
			isIntersticial = false;
			HandleShowResult(status);
		});
		// Checked right after the request; when the ad manager reports no video, a toast is shown.
		// isRewardPlaying stays set until a FAILURE status comes back through the callback.
		if (!ADManage.Instance.GetVideoFlag())
		{
		    ADManage.Instance.ShowToast("暂无广告");
		}
	}

	/// <summary>
	/// Handles the video outcome. SUCCEED with isIntersticial false sets MainController.isContinue
	/// and reloads the same stage; FAILURE with it false only unblocks the buttons. With
	/// isIntersticial true, both outcomes clear their flags and exit through BackMethod. Status
	/// values other than these two fall through the switch with no action.
	/// </summary>
	private void HandleShowResult(CallBackStatus status)
	{
		switch (status)
    	{
        	case CallBackStatus.SUCCEED:
				Debug.Log ("動画を最後まで見た");

				if (isIntersticial == false) {
					// Static flag set before the load, so it is already set when the stage scene
					// starts.
					MainController.isContinue = true;
					if (AdMobManager != null)
					{
						AdMobManager.GetComponent<AdMobManager>().HideRectangle();
						AdMobManager.GetComponent<AdMobManager>().ShowBanner();
					}

					if (MainController.isModeGohan) {
						// The scene name is a prefix, then 0, then the stage: Gohan stage 3 gives
						// GohanStage03. This form only fits single-digit stages.
						SceneManager.LoadScene ("GohanStage0" + MainController.selectStage);
					} else {
						SceneManager.LoadScene ("PanStage0" + MainController.selectStage);
					}
				} else {
					// The flag is cleared before BackMethod loads the selection scene.
					isIntersticial = false;
					BackMethod ();
				}
				break;
			case CallBackStatus.FAILURE:
				Debug.Log ("途中で終了した");

				if (isIntersticial == false) {
					// Clearing isRewardPlaying lets SelectCollection and SelectRetry work again
					// after an unfinished video.
					isRewardPlaying = false;
				} else {
					isRewardPlaying = false;
					isIntersticial = false;
					BackMethod ();
				}
				break;
		}
	}

	/// <summary>
	/// Reloads the current stage. Like BackMethod, it restores the banner, empties getcards and
	/// destroys the CopyObj children, and it does nothing while a reward video is pending. Unlike
	/// the continue path, it leaves isContinue as it was.
	/// </summary>
	public void SelectRetry () {
		if (!isRewardPlaying) {
			if (AdMobManager != null)
			{
				AdMobManager.GetComponent<AdMobManager>().HideRectangle();
				AdMobManager.GetComponent<AdMobManager>().ShowBanner();
			}

			MainController.getcards = new List<int> ();

			if (SoundManager != null)
			{
				SoundManager.GetComponent<SoundManager> ().PlaySE (1);
			}

			// Same child cleanup as BackMethod, done before the scene load.
			if (GameObject.FindGameObjectWithTag ("CopyObj") != null) {
				foreach (Transform n in GameObject.FindGameObjectWithTag ("CopyObj").transform) {
					Destroy (n.gameObject);
				}
			}

			Debug.Log ("リトライ");

			// Same scene-name rule as the continue path, for example PanStage02 for Pan stage 2.
			if (MainController.isModeGohan) {
				SceneManager.LoadScene ("GohanStage0" + MainController.selectStage);
			} else {
				SceneManager.LoadScene ("PanStage0" + MainController.selectStage);
			}
		}
	}

	/// <summary>
	/// Shares through SocialConnector.Share with text, link and image.
	/// </summary>
	public void SelectTwitter () {
		SNSShare(false);
	}

	/// <summary>
	/// Shares through the isLine path, which opens a URL with the escaped text.
	/// </summary>
	public void SelectLine () {
		SNSShare(true);
	}

	/// <summary>
	/// Builds the share message from the system language, mode, challenge flag and isGameOver, then
	/// sends it down one of two paths. Layout: app name, newline, stage label and number, result,
	/// newline, download marker. Example in English after a Gohan clear of stage 2 with 27:
	/// #RicevsBread app, newline, Rice Mode Stage2Clear!! Score27 followed by a space, newline,
	/// DL↓.
	/// </summary>
	private void SNSShare(bool isLine)
	{
		if (SoundManager != null)
		{
			SoundManager.GetComponent<SoundManager> ().PlaySE (1);
		}

		// All parts start empty; imgPath is filled only when the run cleared.
		string sharedText = string.Empty;
		string linkUrl = string.Empty;
		string imgPath = string.Empty;

		string appName = string.Empty;
		string stageText = string.Empty;
		string resultText = string.Empty;
		string appInstallText = string.Empty;

		// Chained conditionals pick one of four localized names, and any other language gets the
		// last one.
		appName = Application.systemLanguage == SystemLanguage.English ? "#RicevsBread app" : 
					Application.systemLanguage == SystemLanguage.Korean ? "앱 #밥vs빵" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "App #白飯vs麵包" :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "应用 #米饭vs面包" : "アプリ #ごはんvsパン";

		// The marker differs by path. On the isLine path the link is added to the same text after
		// a space.
		appInstallText = isLine ? "DL→" : "DL↓";
		// ごはんモード
		if (MainController.isModeGohan) {
			// A failed run shares the stage and result only, with no score and no image.
			if (isGameOver) {
				resultText = Application.systemLanguage == SystemLanguage.English ? "Game Over" : 
						Application.systemLanguage == SystemLanguage.Korean ? "게임 오버" : 
						Application.systemLanguage == SystemLanguage.ChineseTraditional ? "遊戲結束" :
						Application.systemLanguage == SystemLanguage.ChineseSimplified ? "游戏结束" : "ゲームオーバー";

				if (MainController.isChallengeMode) {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Rice Challenge Mode Stage" : 
					Application.systemLanguage == SystemLanguage.Korean ? "밥 도전 모드 스테이지" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "白飯的挑戰模式 過第" :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "米饭的挑战模式 第" : "ごはんのチャレンジモード ステージ";
					// Game-over form: a space separates the stage number from the result text.
					sharedText = appName + "\n" + stageText + MainController.selectStage + " " + resultText + "\n" + appInstallText;
				} else {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Rice Mode Stage" : 
					Application.systemLanguage == SystemLanguage.Korean ? "밥 모드 스테이지" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "白飯模式 過第" :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "米饭模式 第" : "ごはんモード ステージ";
					sharedText = appName + "\n" + stageText + MainController.selectStage + " " + resultText + "\n" + appInstallText;
				}
			} else {
				resultText = Application.systemLanguage == SystemLanguage.English ? "Clear!! Score" : 
						Application.systemLanguage == SystemLanguage.Korean ? "클리어!! 기록" :
						Application.systemLanguage == SystemLanguage.ChineseTraditional ? "關！！紀錄分數" :
						Application.systemLanguage == SystemLanguage.ChineseSimplified ? "关闯关成功！！记录" : "クリア! 記録 ";
				
				if (MainController.isChallengeMode) {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Rice Challenge Mode Stage" : 
					Application.systemLanguage == SystemLanguage.Korean ? "밥 도전 모드 스테이지" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "白飯的挑戰模式 過第" :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "米饭的挑战模式 第" : "ごはんのチャレンジモード ステージ";
					// Clear form: the result text follows the stage number directly, then the
					// score and a space before the newline.
					sharedText = appName + "\n" + stageText + MainController.selectStage + resultText + MainController.resultScore + " \n" + appInstallText;
				} else {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Rice Mode Stage" : 
					Application.systemLanguage == SystemLanguage.Korean ? "밥 모드 스테이지" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "白飯模式 過第" :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "米饭模式 第" : "ごはんモード ステージ";
					sharedText = appName + "\n" + stageText + MainController.selectStage + resultText + MainController.resultScore + " \n" + appInstallText;
				}

				// Points into StreamingAssets: sns_g.png for Gohan, set only on a clear.
				imgPath = Application.streamingAssetsPath + "/sns_g.png";
			}

		// パンモード
		} else {
			if (isGameOver) {
				resultText = Application.systemLanguage == SystemLanguage.English ? "Game Over" : 
						Application.systemLanguage == SystemLanguage.Korean ? "게임 오버" :
						Application.systemLanguage == SystemLanguage.ChineseTraditional ? "遊戲結束" :
						Application.systemLanguage == SystemLanguage.ChineseSimplified ? "游戏结束" : "ゲームオーバー";

				if (MainController.isChallengeMode) {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Bread Challenge Mode Stage" : 
					Application.systemLanguage == SystemLanguage.Korean ? "빵 도전 모드 스테이지 " : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "麵包的挑戰模式 過第 " :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "面包的挑战模式 第 " : "パンのチャレンジモード ステージ";
					sharedText = appName + "\n" + stageText + MainController.selectStage + " " + resultText + "\n" + appInstallText;
				} else {
					// Pan game-over text is built the same way as for Gohan, with Pan labels.
					stageText = Application.systemLanguage == SystemLanguage.English ? "Bread  Mode Stage " : 
					Application.systemLanguage == SystemLanguage.Korean ? "빵 모드 스테이지" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "麵包模式 過第 " :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "面包模式 第 " : "パンモード ステージ";
					sharedText = appName + "\n" + stageText + MainController.selectStage + " " + resultText + "\n" + appInstallText;
				}
			} else {
				resultText = Application.systemLanguage == SystemLanguage.English ? "Clear!! Score" : 
						Application.systemLanguage == SystemLanguage.Korean ? "클리어!! 기록" : 
						Application.systemLanguage == SystemLanguage.ChineseTraditional ? "關！！紀錄分數" :
						Application.systemLanguage == SystemLanguage.ChineseSimplified ? "关闯关成功！！记录" : "クリア! 記録 ";

				if (MainController.isChallengeMode) {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Bread Challenge Mode Stage" : 
					Application.systemLanguage == SystemLanguage.Korean ? "빵 도전 모드 스테이지 " : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "麵包的挑戰模式 過第 " :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "面包的挑战模式 第 " : "パンのチャレンジモード ステージ";
					sharedText = appName + "\n" + stageText + MainController.selectStage + resultText + MainController.resultScore + " \n" + appInstallText;
				} else {
					stageText = Application.systemLanguage == SystemLanguage.English ? "Bread  Mode Stage " : 
					Application.systemLanguage == SystemLanguage.Korean ? "빵 모드 스테이지" : 
					Application.systemLanguage == SystemLanguage.ChineseTraditional ? "麵包模式 過第 " :
					Application.systemLanguage == SystemLanguage.ChineseSimplified ? "面包模式 第 " : "パンモード ステージ";
					sharedText = appName + "\n" + stageText + MainController.selectStage + resultText + MainController.resultScore + " \n" + appInstallText;
				}
				
				// sns_p.png for Pan, also only on a clear.
				imgPath = Application.streamingAssetsPath + "/sns_p.png";
			}
		}

		// One link value for every case; both paths send it together with the text.
		linkUrl = "http://share.example/app";

		if (isLine)
		{
			var escapedText = WWW.EscapeURL(sharedText + " " + linkUrl, Encoding.UTF8).Replace("+", "%20");
			// The escaped text is added to a message URL and passed to the platform's URL opener.
			Application.OpenURL("http://line.naver.jp/R/msg/text/?" + escapedText);
		}
		else
		{
			// Passes the text, link and image path separately; after a game over, imgPath still
			// holds its initial value.
			SocialConnector.SocialConnector.Share(sharedText, linkUrl, imgPath);
		}
	}
}
