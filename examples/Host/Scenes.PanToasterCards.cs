// The host's bread stages PanStage04 (toaster and milk) and PanStage05 (cards).
using UnityEngine;

public static partial class Scenes
{
    static void PanStage04() => Behaviour<GameManager_P01>("GameManager");

    // Twenty cards (tag Card, with colliders) on the game canvas: cards 0-9, the normal deal, in the two
    // middle columns, 10-19 in the outer ones; 240 x 300 pixels apart, centred on the screen.
    static void PanStage05()
    {
        var gm = new GameObject("GameManager").AddComponent<GameManager_P04>();
        Fill(gm, ("cards", 20));
        gm.Maru01.transform.SetParent(gm.CanvasGame.transform);
        gm.Maru02.transform.SetParent(gm.CanvasGame.transform);
        for (int i = 0; i < 20; i++)
        {
            GameObject card = gm.cards[i];
            card.tag = "Card";
            card.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1.25f);
            var moving = card.AddComponent<CardMoving>();
            Fill(moving, ("CardFront", 9));
            card.GetComponent<SpriteRenderer>().sprite = moving.CardBack;
            int column = i < 10 ? 1 + i % 2 : i % 2 * 3, row = (i < 10 ? i : i - 10) / 2;
            card.transform.SetParent(gm.CanvasGame.transform);
            card.transform.localPosition = new Vector3((column - 1.5f) * 1.25f, (2 - row) * 1.5625f, 0);
        }
    }
}
