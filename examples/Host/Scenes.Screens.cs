// The host's screens: opening, title, stage select, collection, result, boss screen and the
// Sequences animation.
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

    static void Menu() => Behaviour<MenuManager>("MenuManager");

    static void Result() => Behaviour<ResultManager>("ResultManager");

    static void Transform() => Behaviour<TransformManager>("TransformManager");

    static void Sequences() => Behaviour<global::Sequences>("Sequences");
}
