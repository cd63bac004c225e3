/*
 * Builds one DOTween sequence on target at Start: it rises while turning, then squashes, with a
 * relative X slide running across the whole chain, and loops back and forth.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {
    public Transform target;

    void Start() {
        // The inserted X tween uses the Duration() read at that point, which is 2 seconds.
        var sequence = DOTween.Sequence();

        // 1秒かけてY座標が2の位置に移動
        sequence.Append(target.DOMoveY(2f, 1f));

        // Y座標が2の位置に移動すると同時に、Y軸を135度回転
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1f));

        // Y軸を135度回転し終わったら、今度はY方向に縮小させる
        sequence.Append(target.DOScaleY(0.2f, 1f));

        // Sequenceのスタート時に、Sequence全体の時間をかけてX座標が＋4の位置に移動するTweenを挿入（Insert）します
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative());

        // 4回ループさせる
        sequence.SetLoops(4, LoopType.Yoyo);
    }
}
