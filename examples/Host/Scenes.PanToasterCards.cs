// The host's bread stages PanStage04 (toaster and milk) and PanStage05 (cards).
using UnityEngine;

public static partial class Scenes
{
    static void PanStage04() => Behaviour<GameManager_P01>("GameManager");

    static void PanStage05() => Behaviour<GameManager_P04>("GameManager");
}
