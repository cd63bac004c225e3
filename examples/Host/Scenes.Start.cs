// The host's first screens: opening, title and stage select.
using UnityEngine;

public static partial class Scenes
{
    static void Opening()
    {
        var opening = Behaviour<OpeningManager>("OpeningManager");
        opening.OpeningImg.AddComponent<FadeController>();
    }

    static void Title() => Behaviour<TitleManager>("TitleManager");

    static void SelectStage() => Behaviour<StageSelectManager>("StageSelectManager");
}
