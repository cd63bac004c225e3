// The host's rice stages GohanStage01 and GohanStage02, and the Sequences animation.
using UnityEngine;

public static partial class Scenes
{
    // The side dishes and tea are only spawned here: GetOcha and HitOkazu are pressed like buttons, the Goal's Move too.
    static void GohanStage01() => Behaviour<GameManager_G05>("GameManager").Goal.AddComponent<GoalMoving>();

    // The player at the bottom; the punches above it reach (0, -2.5), where every falling path passes.
    static void GohanStage02()
    {
        var gm = Behaviour<GameManager_G02>("GameManager");
        gm.baseObj.transform.position = new Vector3(0, -3.5f, 0);
        gm.hitObj.SetActive(false);
        Punch(gm.punch, gm, new Vector2(1.2f, 1.2f));
        Punch(gm.dowblepunch, gm, new Vector2(2.4f, 2.4f));
        Faller<NoriMoving>(gm.noriPrefab, "Nori");
        Faller<ComeMoving>(gm.comePrefab, "Come");
        Faller<BombMoving>(gm.bombPrefab, "Bomb");
    }

    static void Punch(GameObject punch, GameManager_G02 gm, Vector2 size)
    {
        punch.transform.position = new Vector3(0, -2.5f, 0);
        punch.SetActive(false);
        punch.AddComponent<PunchManager>().gameManager = gm.gameObject;
        var box = punch.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
    }

    static void Faller<T>(GameObject prefab, string tag) where T : MonoBehaviour
    {
        prefab.tag = tag;
        prefab.AddComponent<T>();
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<Rigidbody2D>().isKinematic = true;
    }

    static void Sequences() => Behaviour<global::Sequences>("Sequences").target.position = new Vector3(-2, -2, 0);
}
