using UnityEngine;
using UnityEngine.UI;
using SeventyOneSquared;
using B = Build;

/// <summary>
/// The gameplay scene as its scene file lays it out: the tube and its three balls, the walls,
/// floor and roof, three hoops on each wall, the stars, the round's UI with the continue and
/// no-internet popups, and GameLogic, created last so that its Start runs after every other Start.
/// World units assume the preload camera: orthographic, size 5, centred on 0, 0.
/// </summary>
public static class GameplayScene
{
    const float CANVAS_SCALE = 1125f / 1242f;
    const float OFF_SCREEN_X = -1504f;

    public static void Build()
    {
        GameObject canvas = B.Canvas("Canvas_gameplay", CANVAS_SCALE);
        canvas.AddComponent<GameplayCanvas>();
        GameObject ui = B.UI("gameUI", canvas);
        GameUI gameUI = ui.AddComponent<GameUI>();
        gameUI.score = B.Text("gameScore", ui, "0", 0, 900);
        gameUI.stars = B.Text("gameStars", ui, "0", 420, 1000);

        GameObject emittersPrefab = emitters();
        B.Obj("Emitters");

        // The tube: the trajectory dots and the rests swing with it, and the target at its mouth
        // is where a shot is aimed.
        GameObject tube = B.Obj("tube");
        tube.AddComponent<SpriteRenderer>();
        BallTube tubeSc = tube.AddComponent<BallTube>();
        tubeSc.circle = B.Obj("tubeCircle");
        tubeSc.circle.AddComponent<SpriteRenderer>();
        tubeSc.traj = B.Obj("traj", tube);
        for (int i = 0; i < 6; i++)
        {
            GameObject dot = B.Obj("trajDot" + (i + 1), tubeSc.traj, 0, 1.2f + 0.45f * i);
            dot.AddComponent<SpriteRenderer>();
            dot.AddComponent<Alpha>();
        }
        B.Obj("target", tube, 0, 2f);
        // rest6, on the pivot, holds the loaded ball; rests 1 to 5 the waiting ones.
        GameObject[] rests = new GameObject[6];
        for (int i = 0; i < 5; i++)
        {
            rests[i] = B.Obj("rest" + (i + 1), tube, -0.5f - 0.55f * i, -0.35f);
        }
        rests[5] = B.Obj("rest6", tube);

        PhysicsMaterial2D resting = new PhysicsMaterial2D { name = "resting", bounciness = 0, friction = 0.4f };
        PhysicsMaterial2D bouncy = new PhysicsMaterial2D { name = "bouncy", bounciness = 0.8f, friction = 0 };
        Ball[] balls = new Ball[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = B.Obj("ball" + (i + 1));
            go.tag = "Ball";
            go.AddComponent<SpriteRenderer>();
            Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Kinematic;
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            col.radius = 0.25f;
            go.AddComponent<Alpha>();
            Ball ball = go.AddComponent<Ball>();
            ball.canvasGo = canvas;
            ball.emitters_prefab = emittersPrefab;
            ball.rest_1 = rests[0];
            ball.rest_2 = rests[1];
            ball.rest_3 = rests[2];
            ball.rest_4 = rests[3];
            ball.rest_5 = rests[4];
            ball.rest_6 = rests[5];
            ball.bTube = tube;
            ball.restingMat = resting;
            ball.bouncyMat = bouncy;
            ball.uniqueId = i;
            balls[i] = ball;
        }

        GameObject marker = B.Obj("marker");
        marker.AddComponent<SpriteRenderer>();
        marker.AddComponent<Alpha>();

        Wall wallL = wall("wallL", "wallSensorL", 0f, -1);
        Wall wallR = wall("wallR", "wallSensorR", 1f, 1);

        GameObject floor = B.Obj("floor", null, 0, -5f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        floor.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f);
        Floor floorSc = floor.AddComponent<Floor>();

        GameObject roof = B.Obj("roof", null, 0, 6f);
        BoxCollider2D roofCol = roof.AddComponent<BoxCollider2D>();
        roofCol.size = new Vector2(10, 1);
        roofCol.isTrigger = true;
        roofScript roofSc = roof.AddComponent<roofScript>();

        // The net's ring and line prefabs, shared by the six nets.
        GameObject topDot = netDot("top_dot", true);
        GameObject sideDot = netDot("side_dot", false);
        GameObject midDot = netDot("mid_dot", false);
        GameObject sideDotR = netDot("side_dot_R", false);
        GameObject line = Engine.Prefab("line_");
        line.AddComponent<LineRenderer>();
        line.AddComponent<NetLine>();

        Hoop[] hoops = new Hoop[6];
        float[] heights = new float[] { 2.6f, 0.8f, -1.0f };
        for (int i = 0; i < 6; i++)
        {
            int side = i / 3;
            int n = i % 3;
            float dir = side == 0 ? -1 : 1;
            GameObject go = B.Obj((side == 0 ? "hoopL" : "hoopR") + (n + 1), null, 1.7f * dir, heights[n]);
            Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Kinematic;
            BoxCollider2D sensor = go.AddComponent<BoxCollider2D>();
            sensor.size = new Vector2(0.5f, 0.15f);
            sensor.offset = new Vector2(0, -0.2f);
            sensor.isTrigger = true;
            Hoop hoop = go.AddComponent<Hoop>();
            hoop.side = side;
            part("backboard", go, 0.5f * dir, 0.35f, new Vector2(0.1f, 1.2f));
            part("frontRim", go, -0.45f * dir, 0, new Vector2(0.1f, 0.1f));
            part("frameBar", go, 0.55f * dir, -0.5f, new Vector2(0.1f, 0.6f));
            GameObject netGo = B.Obj("net", go, 0.39f * dir, -0.05f);
            Net net = netGo.AddComponent<Net>();
            net.netId = n;
            net.top_dot = topDot;
            net.side_dot = sideDot;
            net.mid_dot = midDot;
            net.side_dot_R = sideDotR;
            net.line_ = line;
            hoops[i] = hoop;
        }

        StarScript[] stars = new StarScript[3];
        float[,] starAt = new float[,] { { 0, 2.2f }, { 0.6f, 0.4f }, { -0.6f, -1.2f } };
        for (int i = 0; i < 3; i++)
        {
            GameObject go = B.Obj("star" + (i + 1), null, starAt[i, 0], starAt[i, 1]);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ParticleSystem>();
            go.AddComponent<Alpha>();
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            col.radius = 0.3f;
            col.isTrigger = true;
            StarScript star = go.AddComponent<StarScript>();
            star.gameUI = ui;
            stars[i] = star;
        }

        GameObject encourage = B.UI("encourageManager", canvas);
        EncourageManager encourageSc = encourage.AddComponent<EncourageManager>();
        GameObject[] texts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            texts[i] = B.Text("encourage" + (i + 1), encourage, "NICE!");
            B.Flashing(texts[i], 0);
            texts[i].AddComponent<Encourage>();
        }
        encourageSc.encourage_1 = texts[0];
        encourageSc.encourage_2 = texts[1];
        encourageSc.encourage_3 = texts[2];

        // Blank until GameLogic sets "EXTRA BALL" on it.
        GameObject alert = B.Text("alert", canvas, "", 0, 500);
        alert.AddComponent<Alert>();

        ContinueOverlay_new continueSc = continuePopup(canvas);
        NoAdsOverlay noInternetSc = noInternetPopup(canvas);

        GameObject logic = B.Obj("GameLogic");
        GameLogic gLogic = logic.AddComponent<GameLogic>();
        gLogic.balls = new GameObject[] { balls[0].gameObject, balls[1].gameObject, balls[2].gameObject };
        gLogic.ballTube = tube;
        gLogic.floor = floor;
        gLogic.marker = marker;
        gLogic.encourageManager = encourage;
        gLogic.alert = alert;
        gLogic.hoops = hoops;
        gLogic.stars = stars;
        gLogic.gameUI = ui;
        gLogic.continueOverlay = continueSc.gameObject;
        gLogic.noInternetOverlay = noInternetSc.gameObject;

        for (int i = 0; i < 3; i++)
        {
            balls[i].gameLogic = logic;
        }
        wallL.gameLogic = logic;
        wallR.gameLogic = logic;
        floorSc.gameLogic = logic;
        roofSc.gLogic = gLogic;
        for (int i = 0; i < 6; i++)
        {
            hoops[i].gameLogic = logic;
        }
        continueSc.gameLogic = logic;
        noInternetSc.gameLogic = logic;
        // The no-internet OK button ends the round, as wired on the button in the scene.
        noInternetSc.ok.GetComponent<Button>().onClick.AddListener(gLogic.NoThanksTap);
    }

    // The emitter prefab each ball clones: a manager with its ten particle emitters.
    static GameObject emitters()
    {
        GameObject prefab = Engine.Prefab("emitters");
        EmitterManager manager = prefab.AddComponent<EmitterManager>();
        GameObject[] e = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            e[i] = B.Obj("emitter" + (i + 1), prefab);
            e[i].AddComponent<PDUnity>();
            e[i].AddComponent<Emitter>();
        }
        manager.emitterObject_1 = e[0];
        manager.emitterObject_2 = e[1];
        manager.emitterObject_3 = e[2];
        manager.emitterObject_4 = e[3];
        manager.emitterObject_5 = e[4];
        manager.emitterObject_6 = e[5];
        manager.emitterObject_7 = e[6];
        manager.emitterObject_8 = e[7];
        manager.emitterObject_9 = e[8];
        manager.emitterObject_10 = e[9];
        return prefab;
    }

    // A wall placed by viewport x at mid height, its body just off the screen edge (dir -1 left,
    // 1 right) and its sensor beyond the body.
    static Wall wall(string name, string sensorName, float viewportX, float dir)
    {
        GameObject go = B.Obj(name);
        BoxCollider2D body = go.AddComponent<BoxCollider2D>();
        body.size = new Vector2(1, 12);
        body.offset = new Vector2(0.5f * dir, 0);
        GameObject sensor = B.Obj(sensorName, go, 1.5f * dir, 0);
        BoxCollider2D trigger = sensor.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(1, 12);
        trigger.isTrigger = true;
        sensor.AddComponent<WallSensor>();
        Wall wall = go.AddComponent<Wall>();
        wall.wallGameObject = sensor;
        wall.wallParent = go;
        wall.toWorldX = viewportX;
        wall.toWorldY = 0.5f;
        return wall;
    }

    static void part(string name, GameObject hoop, float x, float y, Vector2 size)
    {
        GameObject go = B.Obj(name, hoop, x, y);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = size;
    }

    // A ring of the net; the top row is pinned by a fixed joint, the others get springs from Net.
    static GameObject netDot(string name, bool top)
    {
        GameObject go = Engine.Prefab(name);
        go.AddComponent<Rigidbody2D>();
        if (top)
        {
            go.AddComponent<FixedJoint2D>();
        }
        go.AddComponent<CircleCollider2D>().radius = 0.05f;
        return go;
    }

    // The continue popup waits off screen to the left and slides in. ContinueOverlay_new finds
    // the meter as its child 4, and the revive label and icon as children 2 and 3 of continueBu.
    static ContinueOverlay_new continuePopup(GameObject canvas)
    {
        GameObject popup = B.UI("continuePopup", canvas, OFF_SCREEN_X);
        popup.AddComponent<CanvasGroup>();
        ContinueOverlay_new sc = popup.AddComponent<ContinueOverlay_new>();
        sc.header = B.Text("continueHeader", popup, "CONTINUE?", 0, 500);
        sc.ball = B.Image("continueBall", popup, 0, 150);
        sc.circleMeter = B.Image("circleMeter", popup, 0, 150);
        sc.continueGame = B.Button("continueBu", popup, sc.ContinueBool, 0, -250);
        B.Text("continueText", sc.continueGame, "CONTINUE");
        B.Text("continueVideo", sc.continueGame, "WATCH VIDEO", 0, -50);
        B.Image("revive", sc.continueGame, -150, 0);
        B.Flashing(B.Image("reviveIcon", sc.continueGame, 150, 0), 1);
        B.Button("continueMeter", popup, sc.ContinueBool, 0, 150);
        sc.noThanks = B.Button("noThanksBu", popup, sc.NoThanksBool, 0, -500);
        B.Text("noThanksText", sc.noThanks, "NO THANKS");
        sc.pieColors = new Color[] { Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red };
        return sc;
    }

    // The popup shown when no video can be played; its OK button ends the round.
    static NoAdsOverlay noInternetPopup(GameObject canvas)
    {
        GameObject popup = B.UI("gameplayNoInternet", canvas, OFF_SCREEN_X);
        NoAdsOverlay sc = popup.AddComponent<NoAdsOverlay>();
        sc.panel = B.Image("gameplayNoInternetPanel", popup);
        sc.panel_under = B.Image("gameplayNoInternetUnder", popup);
        sc.header = B.Text("gameplayNoInternetHeader", popup, "NO INTERNET", 0, 200);
        sc.ok = B.Button("gameplayNoInternetOkBu", popup, sc.YesOkTapTap, 0, -200);
        sc.ok.GetComponent<Button>().onClick.AddListener(sc.Close);
        return sc;
    }
}
