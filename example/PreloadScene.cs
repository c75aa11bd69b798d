using UnityEngine;
using B = Build;

/// <summary>
/// The preload scene as the editor's scene file lays it out: the objects that live for the whole
/// run (Manager, AudioManager, the camera with its effects, analytics, the debug overlay), the
/// preload cover and the scene manager that brings up the title.
/// </summary>
public static class PreloadScene
{
    // Every clip name the scripts play.
    static readonly string[] SOUNDS = {
        "click", "slide", "bounce", "backboard", "rim", "perfectScored", "newBest", "locked", "nextBall", "score"
    };

    public static void Build()
    {
        B.Obj("Manager").AddComponent<Manager>();

        AudioManager audio = B.Obj("AudioManager").AddComponent<AudioManager>();
        audio.sounds = new Sound[SOUNDS.Length];
        for (int i = 0; i < SOUNDS.Length; i++)
        {
            audio.sounds[i] = B.Sound(SOUNDS[i]);
        }

        camera();

        B.Obj("AnalyticsController").AddComponent<AnalyticsController>();

        debugOverlay();

        GameObject preload = B.Canvas("Canvas_preload", 1125f / 1242f);
        PreloadCanvas preload_sc = preload.AddComponent<PreloadCanvas>();
        preload_sc.nattyImage = B.Image("nattyImage", preload);
        preload_sc.sceneChangerOverlay = B.Image("sceneChangerOverlay_preload", preload);

        sManager scenes = B.Obj("sceneManager").AddComponent<sManager>();
        scenes.preloadCanvas = preload;
    }

    // The 2D camera; its background is what EffectsManager flashes on a basket.
    static void camera()
    {
        GameObject go = B.Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5;
        cam.backgroundColor = new Color(0.2f, 0.2f, 0.25f, 1);
        go.AddComponent<CamScript>();

        EffectsManager effects = go.AddComponent<EffectsManager>();
        effects.defaultColor = new Color(0.35f, 0.35f, 0.4f, 1);
        effects.color1 = cam.backgroundColor;
        effects.standard = B.Colors(9, new Color(1f, 0.55f, 0.1f, 1));
        effects.soccer = B.Colors(9, new Color(0.2f, 0.7f, 0.3f, 1));
        effects.donuts = B.Colors(9, new Color(1f, 0.5f, 0.7f, 1));
        effects.pool = B.Colors(9, new Color(0.1f, 0.4f, 0.9f, 1));
        effects.monsters = B.Colors(9, new Color(0.6f, 0.2f, 0.8f, 1));
    }

    // The testing overlay: a few debug read-outs kept across scene loads.
    static void debugOverlay()
    {
        GameObject go = B.Canvas("testing", 1125f / 1242f);
        testing t = go.AddComponent<testing>();
        t.rtDays = B.Text("rtDays", go, "", -400, 1100);
        t.rtDays_max = B.Text("rtDays_max", go, "", -400, 1060);
        t.date = B.Text("date", go, "", -400, 1020);
        t.safe = B.Text("safe", go, "", -400, 980);
        t.rewardTimeKey = B.Text("rewardTimeKey", go, "", -400, 940);
        t.level = B.Text("level", go, "", -400, 900);
    }
}
