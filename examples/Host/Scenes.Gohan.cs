// The host's rice stages, GohanStage01 to GohanStage05.
using UnityEngine;

public static partial class Scenes
{
    static void GohanStage01() => Behaviour<GameManager_G05>("GameManager");

    static void GohanStage02() => Behaviour<GameManager_G02>("GameManager");

    static void GohanStage03() => Behaviour<GameManager_G01>("GameManager");

    static void GohanStage04() => Behaviour<GameManager_G04>("GameManager");

    static void GohanStage05() => Behaviour<GameManager_G03>("GameManager");
}
