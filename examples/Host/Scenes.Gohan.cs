// The host's rice stages GohanStage01 and GohanStage02, and the Sequences animation.
using UnityEngine;

public static partial class Scenes
{
    static void GohanStage01() => Behaviour<GameManager_G05>("GameManager");

    static void GohanStage02() => Behaviour<GameManager_G02>("GameManager");

    static void Sequences() => Behaviour<global::Sequences>("Sequences");
}
