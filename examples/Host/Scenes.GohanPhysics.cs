// The host's rice stages GohanStage03 (stacking), GohanStage04 (running) and GohanStage05 (pulling).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Stacking: pieces drop onto a base 3 wide at the bottom; the camera's zone covers y 1 to 3 above it.
    static void GohanStage03()
    {
        var gm = new GameObject("GameManager").AddComponent<GameManager_G01>();
        gm.objects = new[]
        {
            Piece("objects[0]", new Vector3(1, 1, 1)),
            Piece("objects[1]", new Vector3(1.5f, 0.6f, 1)),
            Piece("objects[2]", new Vector3(0.8f, 0.8f, 1)),
        };
        Fill(gm);
        gm.baseObj.AddComponent<BoxCollider2D>();
        Place(gm.baseObj, new Vector3(0, -3.5f, 0), new Vector3(3, 1, 1));
        gm.cameraController.AddComponent<CameraController>();
        gm.cameraController.AddComponent<BoxCollider2D>().isTrigger = true;
        Place(gm.cameraController, new Vector3(0, 2, 0), new Vector3(6, 2, 1));
        gm.CopyObjPrefab.tag = "CopyObj";
    }

    static GameObject Piece(string name, Vector3 scale)
    {
        var piece = Prefab(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(BalanceObject));
        piece.transform.localScale = scale;
        return piece;
    }

    static void Place(GameObject go, Vector3 position, Vector3 scale)
    {
        go.transform.position = position;
        go.transform.localScale = scale;
    }

    // Running: the ground's top is y 0 (layer Block); buildings and rice bowls stand on it from their pivot,
    // solid with a trigger of the same size; the egg floats at 1.5 as a trigger alone.
    const int Block = 8;

    static void GohanStage04()
    {
        var gm = new GameObject("GameManager").AddComponent<GameManager_G04>();
        var taraco = new GameObject("player", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer)).AddComponent<TaracoManager>();
        taraco.gameManager = gm.gameObject;
        taraco.blockLayer = 1 << Block;
        Fill(taraco);
        taraco.transform.position = new Vector3(-1.5f, 0, 0);
        var body = taraco.GetComponent<BoxCollider2D>();
        body.size = new Vector2(0.6f, 0.8f);
        body.offset = new Vector2(0, 0.4f);
        gm.player = taraco.gameObject;
        gm.bill01Prefab = Bill("bill01Prefab", "B01", 0.4f, 0.4f, 1.5f);
        gm.bill02Prefab = Bill("bill02Prefab", "B02", 1f, 0.8f);
        gm.bill03Prefab = Bill("bill03Prefab", "B03", 0.8f, 1.2f);
        gm.bill04Prefab = Bill("bill04Prefab", "B04", 1.2f, 0.4f);
        gm.gohan01Prefab = Bill("gohan01Prefab", "G01", 1f, 0.8f);
        gm.gohan02Prefab = Bill("gohan02Prefab", "G02", 1f, 0.6f);
        gm.gohan03Prefab = Bill("gohan03Prefab", "G03", 1f, 0.4f);
        Fill(gm);
        gm.Goal.AddComponent<GoalMoving>();
        var ground = new GameObject("Ground", typeof(BoxCollider2D)) { layer = Block };
        Place(ground, new Vector3(0, -0.5f, 0), new Vector3(12, 1, 1));
    }

    /// <summary>A runner's obstacle: an egg (lifted) is a trigger alone; the others are solid with a trigger on the block layer.</summary>
    static GameObject Bill(string name, string tag, float width, float height, float lift = 0)
    {
        var bill = Prefab(name, typeof(BillMoving));
        bill.tag = tag;
        foreach (bool trigger in lift > 0 ? new[] { true } : new[] { false, true })
        {
            var box = bill.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.offset = new Vector2(0, lift + height / 2);
            box.isTrigger = trigger;
        }
        if (lift == 0) bill.layer = Block;
        return bill;
    }

    // Pulling: a world canvas of one unit a pixel (1/192 of a world unit) holds the vegetable, its arrow and the
    // rice ball (tag Obj, a trigger); the vegetable is a body without gravity with the collider the host presses.
    static void GohanStage05()
    {
        var gm = new GameObject("GameManager").AddComponent<GameManager_G03>();
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.transform.localScale = Vector3.one / 192f;
        var ball = Placeholder("ball");
        ball.transform.SetParent(canvas.transform, false);
        ball.AddComponent<Rigidbody2D>().gravityScale = 0;
        ball.AddComponent<BoxCollider2D>().size = new Vector2(250, 130);
        var pull = ball.AddComponent<PullObjectManager>();
        pull.gameManager = gm.gameObject;
        Fill(pull);
        pull.Arrow.transform.SetParent(canvas.transform, false);
        gm.ball = ball;
        gm.obj01 = Placeholder("obj01");
        gm.obj01.tag = "Obj";
        gm.obj01.transform.SetParent(canvas.transform, false);
        var target = gm.obj01.AddComponent<BoxCollider2D>();
        target.size = new Vector2(200, 200);
        target.isTrigger = true;
        Fill(gm);
        foreach (var face in new[] { gm.Face01, gm.Face02, gm.Face03, gm.Face04 }) face.transform.SetParent(gm.obj01.transform, false);
    }
}
