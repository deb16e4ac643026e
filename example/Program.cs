// The host's part of the game, which the Unity editor and player do in Unity: it builds the two scenes
// (no scene files, no art), loads CampScene, and reads commands from standard input, one a line:
// click X Y, wait S, GoField, BackCamp, SaveInJson. After each it prints the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine(Start());

        string line;
        // A null from ReadLine ends the run at the end of input; a blank line falls to default as
        // not known.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    // A new run of the game: CampScene and its first frame.
    public static string Start()
    {
        // Registered before LoadScene, since Engine.Load calls scenes[name]; because the indexer
        // overwrites, a second Start can register them again.
        Engine.scenes["CampScene"] = CampScene;
        Engine.scenes["FieldScene"] = FieldScene;

        // Wipes all objects, kept ones too, so each Start in one process begins from nothing.
        Engine.Reset();
        SceneManager.LoadScene("CampScene");
        // One frame runs the Start of every new behaviour before the state is read.
        Engine.Frame();
        return State();
    }

    // A click or a button runs one frame; wait S runs S seconds of frames.
    public static string Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that is not a number becomes NaN, which makes numbers false: click 10 x gives
        // [10, NaN] and falls to default.
        float[] number = word.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        bool numbers = number.All(float.IsFinite);

        // Null where the scene lacks them, so GoField in FieldScene falls to default.
        GameManagerCamp camp = Object.FindObjectsOfType<GameManagerCamp>().FirstOrDefault();
        Data data = Object.FindObjectsOfType<Data>().FirstOrDefault();

        switch (word.FirstOrDefault())
        {
            case "click" when number.Length == 2 && numbers:
                Engine.Click(number[0], number[1]);
                break;
            case "wait" when number.Length == 1 && numbers:
                // The frame after the switch counts as one of the S seconds: wait 2 gives
                // Round(120) = 120, the loop runs 119 frames and that frame is the last; wait 0
                // runs only that one.
                for (int frame = (int)Math.Round(number[0] / Time.deltaTime); frame > 1; frame--)
                {
                    Engine.Frame();
                }
                break;
            case "GoField" when camp != null:
                camp.GoField();
                break;
            case "BackCamp" when camp != null:
                camp.BackCamp();
                break;
            case "SaveInJson" when data != null:
                data.SaveInJson();
                break;
            // An unknown command runs no frame and prints no state.
            default:
                return "not known here: " + line;
        }

        // A click takes effect here: this frame's Update reads the button as down, then Frame
        // clears it.
        Engine.Frame();
        return State();
    }

    static string State()
    {
        GameObject player = GameObject.Find("Player");
        Vector3 position = player.transform.position;

        if (Engine.scene == "CampScene")
        {
            GameManagerCamp camp = GameObject.Find("GameManager").GetComponent<GameManagerCamp>();
            return $"CampScene player {position} camera {Camera.main.transform.position} panel {(camp.obeliskUI.activeSelf ? "shown" : "hidden")}";
        }

        GameManagerArcade manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();
        PlayerArcade arcade = player.GetComponent<PlayerArcade>();
        return $"{Engine.scene} player {position} quad ({arcade.x}, {arcade.y}) enemies {Object.FindObjectsOfType<EnemyArcade>().Length}"
            + $" level {manager.textLevel.text} exp {manager.textExp.text} expToLevelUp {manager.textExpToLevelUp.text}";
    }

    static void CampScene()
    {
        // With this camera at (0, 0), screen point (960, 540) is world (0, 0) and 108 pixels make
        // one unit, so click 1500 540 aims at x = 5.
        Camera camera = Spawn<Camera>("Main Camera", 0, 0, -10);

        PlayerCamp player = Spawn<PlayerCamp>("Player");
        player.mainCamera = camera;
        Box(player, 1);

        // A 1 by 1 box at y = 3; it touches the player's box once their centres are less than 1
        // apart on both axes.
        Spawn<BoxCollider2D>("Obelisk", 0, 3);

        GameManagerCamp manager = Spawn<GameManagerCamp>("GameManager");
        manager.player = player;
        manager.obeliskUI = new GameObject("ObeliskUI");

        Spawn<Data>("Data");
    }

    static void FieldScene()
    {
        Spawn<Camera>("Main Camera", 4, 4, -10);

        GameManagerArcade manager = Spawn<GameManagerArcade>("GameManager");
        manager.miniQuadList = new List<GameObject>();

        for (int i = 0; i < 81; i++)
        {
            // i % 9 is the column and i / 9 the row: i = 10 lies at (1, 1), and the list fills row
            // by row.
            MiniQuad quad = Spawn<MiniQuad>("MiniQuad", i % 9, i / 9);
            // Triggers, so boxes entering a quad get OnTriggerEnter2D, not OnCollisionEnter2D.
            Box(quad, 1).isTrigger = true;
            manager.miniQuadList.Add(quad.gameObject);
        }

        PlayerArcade player = Spawn<PlayerArcade>("Player", 4, 4);
        Box(player, 0.5f);
        manager.player = player;

        // Not among the live objects, so it gets no frames; Instantiate copies its components
        // after the Transform.
        manager.enemyBasic = Engine.Prefab("Enemy");
        Box(manager.enemyBasic.AddComponent<EnemyArcade>(), 0.5f);

        FireBallArcade fireBall = Engine.Prefab("FireBall").AddComponent<FireBallArcade>();
        fireBall.speedBullet = 10;
        fireBall.fireExplosion = Engine.Prefab("Explosion");
        player.fireBall = fireBall.gameObject;

        manager.textLevel = Spawn<TextMeshProUGUI>("TextLevel");
        manager.textExp = Spawn<TextMeshProUGUI>("TextExp");
        manager.textExpToLevelUp = Spawn<TextMeshProUGUI>("TextExpToLevelUp");
    }

    // A new object of the scene at (x, y, z), with a component T.
    static T Spawn<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject.AddComponent<T>();
    }

    static BoxCollider2D Box(Component owner, float size)
    {
        BoxCollider2D box = owner.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        return box;
    }
}
