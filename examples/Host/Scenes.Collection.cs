// The host's result screen, collection menu and boss screen.
using UnityEngine;

public static partial class Scenes
{
    static void Result() => Behaviour<ResultManager>("ResultManager");

    static void Menu() => Behaviour<MenuManager>("MenuManager");

    static void Transform() => Behaviour<TransformManager>("TransformManager");
}
