// The host's first screens: opening, title and stage select.
using UnityEngine;

public static partial class Scenes
{
    static void Opening()
    {
        var opening = Behaviour<OpeningManager>("OpeningManager");
        // The fader is filled on its own, so its sprite fields get placeholders named after them.
        Fill(opening.OpeningImg.AddComponent<FadeController>());
        // Naming the first picture lets show print it before any ChangeSprite.
        opening.OpeningImg.GetComponent<UnityEngine.UI.Image>().sprite = new Sprite { name = "Opening01" };
    }

    static void Title() => Behaviour<TitleManager>("TitleManager");

    static void SelectStage() => Behaviour<StageSelectManager>("StageSelectManager");
}
