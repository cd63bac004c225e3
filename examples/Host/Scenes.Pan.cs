// The host's bread stages PanStage01 to PanStage03.
using UnityEngine;

public static partial class Scenes
{
    static void PanStage01() => Behaviour<GameManager_P02>("GameManager");

    static void PanStage02() => Behaviour<GameManager_P05>("GameManager");

    static void PanStage03() => Behaviour<GameManager_P03>("GameManager");
}
