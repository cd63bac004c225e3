/*
 * The piece fixes its start, path and speed once in Start, so setChallengeMode, setFast and
 * setFallType take effect only if called before its first frame; the tween destroys the piece when
 * it completes.
 */
using UnityEngine;
using DG.Tweening;

// 落ちてくる物（海苔・米・爆弾）の共通：落下タイプの道筋で画面の上からパンチの届く所を通り、画面の下へ落ちて消える
public class FallMoving : MonoBehaviour {

	bool isChallengeMode;
	bool isFast;
	protected int fallType;
	Tweener tween;

	// Use this for initialization
	void Start () {
		Vector3 start = new Vector3(StartX(), 6f, 0f);
		// パンチの届く所
		Vector3 reach = new Vector3(0f, -2.5f, 0f);
		// そのまま画面の外へ
		Vector3 end = reach + (reach - start) * 0.5f;

		float speed = 3f;
		if (isChallengeMode) speed *= 1.5f;
		if (isFast) speed *= 1.5f;

		transform.localPosition = start;
		Vector3[] path = new[] { reach, end };
		// end lies on the line through start and reach, so this distance is the path length:
		// fallType 0 gives 13.1 units, which takes 4.4 s at speed 3.
		tween = transform.DOLocalPath(path, (end - start).magnitude / speed, PathType.Linear).SetEase(Ease.Linear).OnComplete(Delete);
	}

	// 左からか右からか真ん中から
	protected virtual float StartX () {
		return fallType == 0 ? -2f : fallType == 1 ? 2f : 0f;
	}

	public void setChallengeMode(bool challenge) {
		isChallengeMode = challenge;
	}

	// 後半は速く落ちる
	public void setFast(bool fast) {
		isFast = fast;
	}

	public void setFallType(int type) {
		fallType = type;
	}

	public void Delete() {
		tween.Kill();
		Destroy(gameObject);
	}
}
