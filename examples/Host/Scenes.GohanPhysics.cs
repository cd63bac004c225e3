// The host's rice stages GohanStage03 (stacking), GohanStage04 (running) and GohanStage05 (pulling).
using UnityEngine;

public static partial class Scenes
{
    static void GohanStage03() => Behaviour<GameManager_G01>("GameManager");

    static void GohanStage04() => Behaviour<GameManager_G04>("GameManager");

    static void GohanStage05() => Behaviour<GameManager_G03>("GameManager");
}
