// The host's bread stages PanStage01 to PanStage03.
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    // Floating items: their own scripts are not part of this code, so the host presses GetFloat,
    // HitTaraco, HitBomb, OutArea and BaconJump like buttons. The Goal glides down into view.
    static void PanStage01()
    {
        var gm = Behaviour<GameManager_P02>("GameManager");
        gm.Goal.AddComponent<GoalMoving>();
        gm.Goal.transform.position = new Vector3(0, 5.5f, 0);
    }

    // Corns fall onto the field and the spoon (its trigger above it marks the corns lying there);
    // a drag anywhere is the touch: the finger follows the pointer and takes the corn it touches.
    static void PanStage02()
    {
        var gm = new GameObject("GameManager").AddComponent<GameManager_P05>();
        Fill(gm, ("corns", 30));
        for (int i = 0; i < gm.corns.Length; i++)
        {
            GameObject corn = gm.corns[i];
            corn.transform.position = new Vector3(-2 + i % 10 * 0.44f, -0.3f + i / 10 * 0.3f, 0);
            corn.AddComponent<CircleCollider2D>().radius = 0.12f;
            corn.AddComponent<Rigidbody2D>();
            corn.AddComponent<Corn>();
        }
        PanBlock("Field", 0, -2.5f, 6, 0.4f);
        PanBlock("Wall", -2.7f, 0, 0.2f, 8);
        PanBlock("Wall", 2.7f, 0, 0.2f, 8);
        gm.FrancePan.SetActive(false);
        gm.Spoon.tag = "Spoon";
        gm.Spoon.transform.position = new Vector3(1.2f, -1.2f, 0);
        gm.Spoon.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.1f);
        var bowl = gm.Spoon.AddComponent<BoxCollider2D>();
        (bowl.isTrigger, bowl.offset, bowl.size) = (true, new Vector2(0, 0.3f), new Vector2(1.6f, 0.5f));
        gm.Finger.AddComponent<Finger>().gameManager = gm.gameObject;
        var tip = gm.Finger.AddComponent<CircleCollider2D>();
        (tip.isTrigger, tip.radius) = (true, 0.1f);
        gm.Finger.AddComponent<Rigidbody2D>().isKinematic = true;
        gm.Finger.transform.position = new Vector3(0, 4, 0);
        var touch = new GameObject("TouchPanel", typeof(RectTransform)).AddComponent<EventTrigger>();
        touch.transform.SetParent(gm.CanvasUI.transform);
        ((RectTransform)touch.transform).sizeDelta = new Vector2(1080, 1920);
        touch.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag });
        touch.triggers[0].callback.AddListener(_ => gm.TouchStart());
        touch.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.EndDrag });
        touch.triggers[1].callback.AddListener(_ => gm.TouchEnd());
    }

    /// <summary>A static box: floor or wall.</summary>
    static void PanBlock(string name, float x, float y, float width, float height)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    // The player stands on the ground between two walls; eggs and apples (trigger circles on bodies)
    // are thrown from the middle of the screen to where he stands and fall through him.
    static void PanStage03()
    {
        var gm = Behaviour<GameManager_P03>("GameManager");
        GameObject player = gm.player;
        player.tag = "Player";
        player.transform.position = new Vector3(0, -3, 0);
        player.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        player.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        Fill(player.AddComponent<PanManager>());
        player.GetComponent<PanManager>().gameManager = gm.gameObject;
        PanBlock("Ground", 0, -4, 8, 0.5f);
        PanBlock("Wall", -3.05f, 0, 0.5f, 10);
        PanBlock("Wall", 3.05f, 0, 0.5f, 10);
        foreach (var (ball, tag) in new[] { (gm.eggPrefab, "Egg"), (gm.applePrefab, "Apple") })
        {
            ball.tag = tag;
            var shape = ball.AddComponent<CircleCollider2D>();
            (shape.isTrigger, shape.radius) = (true, 0.2f);
            ball.AddComponent<Rigidbody2D>().gravityScale = 0.5f;
            ball.AddComponent<BallMoving>();
        }
    }
}
