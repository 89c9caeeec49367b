/*
 * Builds the game's two scenes in code and registers them with Application, menu first, so the
 * menu is level 0 and play is level 1. Small helpers make objects, boxes, labels and buttons. Menu
 * and Play then fill the behaviours' public fields directly, linking the buttons, fish, touch
 * area, obstacle templates and HUD. Objects such as the obstacle templates, the fish and the
 * game-over panel start hidden.
 */
using UnityEngine;

// What NGUI's button message does in the scenes: a click sends functionName to target.
public class ButtonMessage : MonoBehaviour
{
    public GameObject target;

    public string functionName;

    void OnClick()
    {
        target.SendMessage(functionName);
    }
}

/// <summary>
/// The game's two scenes as Unity's scene files would have held them. World units are design
/// pixels; the camera at the origin shows about x -240..240 and y -427..427.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The order fixes the indices: Host.Start loads index 0, so the menu must stay registered
        // first, and registering a name again replaces its builder in place.
        Application.AddScene("MenuScene", Menu);
        Application.AddScene("PlayScene", Play);
    }

    /// <summary>
    /// The position is set before the parent, and the parent setter keeps the world position, so x
    /// and y are world coordinates even under a parent; z always starts at 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static Collider2D Box(GameObject go, float width, float height)
    {
        var box = go.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static UILabel Label(string name, float x, float y, GameObject parent)
    {
        return Make(name, x, y, parent).AddComponent<UILabel>();
    }

    // Buttons sit in front of the touch area (lower z).
    static GameObject Button(string name, float x, float y, GameObject parent, GameObject target, string message)
    {
        var go = Make(name, x, y, parent);
        // Make leaves z at 0, so this moves the button to z -1. The pointer hit test takes the
        // lowest z first, so it picks the button over the touch area behind it at z 0.
        go.transform.position = new Vector3(x, y, -1f);
        // This 120 by 60 box is what the pointer hit test and the host's click command check;
        // disabling it makes the button refuse clicks.
        go.AddComponent<BoxCollider>().size = new Vector3(120f, 60f, 0f);
        var button = go.AddComponent<ButtonMessage>();
        button.target = target;
        button.functionName = message;
        return go;
    }

    static Camera MakeCamera()
    {
        var go = Make("Camera", 0f, 0f);
        var camera = go.AddComponent<Camera>();
        go.AddComponent<CCamera>().m_pDefaultResolution = new Vector2(480f, 800f);
        go.AddComponent<UICamera>();
        return camera;
    }

    static void Menu()
    {
        MakeCamera();
        var go = Make("UI", 0f, 0f);
        var ui = go.AddComponent<UI>();
        ui.Logo = Make("Logo", 0f, 250f, go);
        ui.Logo.AddComponent<UISprite>().spriteName = "Logo";
        // Every menu button targets the UI object itself, so its message reaches the UI behaviour
        // there.
        ui.Play = Button("Play", 0f, -100f, go, go, "PlayGame");
        ui.Info = Button("Info", -150f, -300f, go, go, "OnCredits");
        ui.Rate = Button("Rate", 150f, -300f, go, go, "OnRate");
        ui.Credits = Button("Credits", 0f, 0f, go, go, "CloseCredits");
        ui.Credits.AddComponent<UILabel>().text = "Credits";
        ui.Credits.SetActive(false);
        Label("HiScore", 0f, 100f, null).gameObject.AddComponent<HiScore>();
        Make("CallAdMob", 0f, 0f).AddComponent<CallAdMob>();
    }

    // A pooled obstacle's template: hidden above the top edge, with a point zone across the screen.
    static Transform Obstacle(string name, float width, GameObject parent, GameObject resetPoint)
    {
        // Built inactive at y 500, above the visible top at about 427, so the template itself
        // neither updates nor collides.
        var go = Make(name, 0f, 500f, parent, false);
        go.tag = "Obstacle";
        Box(go, width, 40f);
        go.AddComponent<Fall>().FallSpeed = 300f;
        go.AddComponent<Rotate>();
        var zone = Make("PointZone", 0f, 500f, go);
        zone.tag = "PointZone";
        // Centred on its obstacle, this 960-wide strip still spans the whole 480-wide view while
        // the obstacle's x stays within ±240. As a trigger, it sends OnTriggerEnter2D rather than
        // collision messages.
        Box(zone, 960f, 10f).isTrigger = true;
        var reset = go.AddComponent<ResetZone>();
        // PointZone lies inside the template, so a copy made with Object.Instantiate points to its
        // own zone; ResetPoint lies outside and stays the one shared object.
        reset.PointZone = zone.transform;
        reset.ResetPoint = resetPoint.transform;
        return go.transform;
    }

    static void Play()
    {
        Camera camera = MakeCamera();
        var flash = Make("Flash", 0f, 0f, null, false);
        flash.AddComponent<Flash>().AAlpha = flash.AddComponent<AnimatedAlpha>();

        var fish = Make("Fish", 0f, 0f, null, false);
        fish.AddComponent<UISprite>().spriteName = "Fish";
        fish.AddComponent<Fall>();
        fish.AddComponent<EndZone>().FlashSprite = flash;
        fish.AddComponent<PointZone>();
        Box(fish, 40f, 40f);

        var touch = Make("TouchArea", 0f, 0f);
        // At 480 by 854, the box matches the view of about ±240 by ±427, so a tap anywhere on
        // screen lands here unless a button in front takes it.
        touch.AddComponent<BoxCollider>().size = new Vector3(480f, 854f, 0f);
        var control = touch.AddComponent<FishControl>();
        control.Fish = fish.transform;
        control.PlayCamera = camera;
        control.JumpSpeed = 600f;
        var marker = Make("TouchSprite", 0f, 0f, touch, false);
        marker.AddComponent<UISprite>().spriteName = "Touch";
        marker.AddComponent<RemainTime>();
        control.TouchSprite = marker.transform;

        var resetPoint = Make("ResetPoint", 0f, -500f);
        // A 20-high box at y -437 spans -447 to -427, so its top edge lies on the bottom edge of
        // the view.
        var bottom = Make("Bottom", 0f, -437f);
        bottom.tag = "EndZone";
        Box(bottom, 960f, 20f);

        var manager = Make("ObstacleManager", 0f, 0f);
        var om = manager.AddComponent<ObstacleManager>();
        om.Target = fish.transform;
        om.maincamera = camera;
        om.ObstaclePrefabs.Add(Obstacle("Obstacle1", 100f, manager, resetPoint));
        om.ObstaclePrefabs.Add(Obstacle("Obstacle2", 160f, manager, resetPoint));

        var go = Make("HUD", 0f, 0f);
        var hud = go.AddComponent<HUD>();
        hud.OM = om;
        hud.Fish = fish;
        hud.Tutorial = Make("Tutorial", 0f, 0f, go);
        Button("Play", 0f, -200f, hud.Tutorial, go, "OnPlay");
        hud.GameOver = Make("GameOver", 0f, 0f, go, false);
        hud.ValueScore = Label("ValueScore", 0f, 100f, hud.GameOver);
        Label("Best", 0f, 50f, hud.GameOver).gameObject.AddComponent<HiScore>();
        hud.ButtonAgain = Button("Again", -100f, -200f, hud.GameOver, go, "OnAgain");
        hud.ButtonShare = Button("Share", 100f, -200f, hud.GameOver, go, "OnFBShare");
        hud.ShareWatting = Make("ShareWatting", 0f, 0f, go, false);
        hud.ShareCompleted = Make("ShareCompleted", 0f, 0f, go, false);
        // Both Close buttons share one name. GameObject.Find returns the first active match in
        // creation order, so with both panels shown the host's click reaches the one under
        // ShareCompleted.
        Button("Close", 0f, -100f, hud.ShareCompleted, go, "OnClose");
        hud.ShareFailed = Make("ShareFailed", 0f, 0f, go, false);
        Button("Close", 0f, -100f, hud.ShareFailed, go, "OnClose");
        hud.Score = Label("Score", 0f, 380f, go);
        hud.HighScore = Label("HighScore", 180f, 380f, go);
        Label("Points", -180f, 380f, go).gameObject.AddComponent<Score>();

        var gizmo = Make("DrawGizmo", 0f, 0f).AddComponent<DrawGizmo>();
        gizmo.DrawObject.AddRange(new[] { fish.transform, resetPoint.transform, bottom.transform });
        Make("CallAdMob2", 0f, 0f).AddComponent<CallAdMob2>();
        Make("SNS_Facebook", 0f, 0f).AddComponent<SNS_Facebook>();
    }
}
