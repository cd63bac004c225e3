// The host's result screen, collection menu and boss screen.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Twenty items a mode: four score bands for each of the five stages.
    static void Result() => Fill(new GameObject("ResultManager").AddComponent<ResultManager>(), ("gohan_Item_Img", 20), ("pan_Item_Img", 20));

    static void Menu()
    {
        var menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        Fill(menu, ("gohan_stageItem", 20), ("pan_stageItem", 20));
        // Items not yet won are dark silhouettes until SetItems lights them.
        foreach (var item in menu.gohan_stageItem.Concat(menu.pan_stageItem)) item.GetComponent<Image>().color = Color.black;
    }

    static void Transform()
    {
        // The copy dragged onto the board: an image with a 100 x 100 canvas-unit collider, found under the pointer by its tag.
        var copy = Prefab("movePrefab", typeof(RectTransform), typeof(Image), typeof(MovingObject), typeof(BoxCollider2D));
        copy.tag = "MoveObj";
        copy.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
        var boss = new GameObject("TransformManager").AddComponent<TransformManager>();
        boss.movePrefab = copy;
        Fill(boss, ("gohan_items", 20), ("pan_items", 20));
        // The play canvas spans the camera's view: one canvas unit is a screen pixel from the centre.
        Transform canvas = boss.CanvasTransform.transform;
        canvas.localScale = new Vector3(1 / 192f, 1 / 192f, 1);
        // The 800 x 800 picture and, in its middle, the rice face where nothing may be put.
        var capture = (RectTransform)boss.CaptureArea.transform;
        var face = (RectTransform)boss.FaceArea.transform;
        capture.SetParent(canvas, false);
        face.SetParent(canvas, false);
        capture.localPosition = face.localPosition = new Vector3(0, -80, 0);
        capture.sizeDelta = new Vector2(800, 800);
        face.sizeDelta = new Vector2(300, 300);
    }
}
