using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 启动：builds what the Unity scene and its prefabs held, then hands it to the engine stand-in's command loop.
/// </summary>
public static class Program
{
    public static void Main()
    {
        BuildScene();
        Host.Run(Console.In);
    }

    /// <summary>
    /// The Canvas goes active last, so every field is set before Awake. UIManager.Awake then opens Title.
    /// </summary>
    public static GameObject BuildScene()
    {
        var prefabs = Root("Prefabs");
        var canvas = Root("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = canvas.AddComponent<UIManager>();

        var title = Panel<Title>(canvas);
        title.soundOn = Button("soundOn", title, title.Sound);
        title.soundOff = Button("soundOff", title, title.Sound);
        title.levelButton_1 = Button("levelButton_1", title, title.Level_1);
        title.levelButton_2 = Button("levelButton_2", title, title.Level_2);
        title.levelButton_3 = Button("levelButton_3", title, title.Level_3);
        title.point = PointHint(title.gameObject);
        title.payBtn = Button("payBtn", title, title.Pay);

        var level = Panel<Level>(canvas);
        level.levelRoot = Make("levelRoot", level.gameObject);
        level.payBtn = Button("payBtn", level, level.Pay);
        Button("Back", level, level.Back);
        var item = Make("levelPrefab", prefabs, typeof(Image), typeof(Button), typeof(LevelItem)).GetComponent<LevelItem>();
        item.locking = Make("locking", item.gameObject, typeof(Image));
        item.pass = Make("pass", item.gameObject, typeof(Image));
        item.levelNum = Label("levelNum", item.gameObject);
        item.point = PointHint(item.gameObject);
        level.levelPrefab = item.gameObject;

        var game = Panel<Game>(canvas);
        foreach (var field in typeof(Game).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
            field.SetValue(game, Enumerable.Range(1, 10).Select(i => new Sprite { name = field.Name + " " + i }).ToArray());
        game.bgRoot = Make("bgRoot", game.gameObject);
        game.holeRoot = Make("holeRoot", game.gameObject);
        game.shapeRoot = Make("shapeRoot", game.gameObject);
        game.shapePrefab = Make("shapePrefab", prefabs, typeof(DragItem), typeof(Image), typeof(CircleCollider2D), typeof(Rigidbody2D));
        game.shapePrefab.GetComponent<CircleCollider2D>().radius = 100;
        var guide = Make("guidePrefab", prefabs, typeof(Guide)).GetComponent<Guide>();
        guide.hand = Make("hand", guide.gameObject, typeof(Image));
        guide.circle = Make("circle", guide.gameObject, typeof(Image), typeof(CanvasGroup));
        game.guidePrefab = guide.gameObject;
        var pause = Make("pausePanel", game.gameObject, typeof(PausePanel), typeof(CanvasGroup)).GetComponent<PausePanel>();
        pause.GetComponent<CanvasGroup>().alpha = 0;
        pause.levelNum = Label("levelNum", pause.gameObject);
        pause.starRoot = Stars(pause.gameObject, out pause.star_1, out pause.star_2, out pause.star_3);
        Button("Continue", pause, pause.Continue);
        Button("Restart", pause, pause.Restart);
        Button("BackToMain", pause, pause.BackToMain);
        Button("Last", pause, pause.Last);
        Button("Next", pause, pause.Next);
        Button("Close", pause, pause.Close);
        pause.gameObject.SetActive(false);
        game.pausePanel = pause.gameObject;
        Button("Pause", game, pause.ShowPause);

        var finish = Panel<Finish>(canvas);
        finish.levelNum = Label("levelNum", finish.gameObject);
        finish.starRoot = Stars(finish.gameObject, out finish.star_1, out finish.star_2, out finish.star_3);
        finish.playBtn = Button("playBtn", finish, finish.NextLevel);
        finish.playTip = Make("playTip", finish.gameObject, typeof(Image));
        finish.unlockBtn = Button("unlockBtn", finish, finish.Pay);
        finish.unlockTip = Make("unlockTip", finish.gameObject, typeof(Image));
        Button("Restart", finish, finish.Restart);
        Button("BackToMain", finish, finish.BackToMain);
        Button("Last", finish, finish.Last);
        Button("Next", finish, finish.Next);

        var pay = Make("pay", canvas, typeof(Pay)).GetComponent<Pay>();
        pay.question = Label("question", pay.gameObject);
        pay.answer = Label("answer", pay.gameObject);
        for (int n = 0; n < 10; n++)
        {
            int num = n;
            Button(n.ToString(), pay, () => pay.InputNum(num));
        }
        Button("Close", pay, pay.Close);
        pay.gameObject.SetActive(false);
        title.pay = level.pay = finish.pay = pay.gameObject;

        var hint = Make("Hint", canvas, typeof(Hint), typeof(CanvasGroup)).GetComponent<Hint>();
        hint.GetComponent<CanvasGroup>().alpha = 0;
        hint.tip = Label("tip", hint.gameObject);
        Button("Close", hint, hint.Close);

        ui.panels = new System.Collections.Generic.List<GameObject> { title.gameObject, level.gameObject, game.gameObject, finish.gameObject };
        canvas.SetActive(true);
        return canvas;
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>Parented first, so that Awake waits until the object is active in the scene.</summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    static T Panel<T>(GameObject canvas) where T : Component
    {
        var panel = Make(typeof(T).Name, canvas, typeof(T));
        panel.SetActive(false);
        return panel.GetComponent<T>();
    }

    static GameObject Button(string name, Component parent, UnityAction onClick)
    {
        var button = Make(name, parent.gameObject, typeof(Image), typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent, typeof(Text)).GetComponent<Text>();
    }

    static GameObject Stars(GameObject parent, out GameObject star_1, out GameObject star_2, out GameObject star_3)
    {
        var starRoot = Make("starRoot", parent);
        star_1 = Make("star_1", starRoot, typeof(Image));
        star_2 = Make("star_2", starRoot, typeof(Image));
        star_3 = Make("star_3", starRoot, typeof(Image));
        return starRoot;
    }

    /// <summary>The tap hint: a Point with hand and circle, inactive.</summary>
    static GameObject PointHint(GameObject parent)
    {
        var point = Make("point", parent, typeof(Point)).GetComponent<Point>();
        point.hand = Make("hand", point.gameObject, typeof(Image));
        point.circle = Make("circle", point.gameObject, typeof(Image), typeof(CanvasGroup));
        point.gameObject.SetActive(false);
        return point.gameObject;
    }
}
