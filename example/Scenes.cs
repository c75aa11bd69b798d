using UnityEngine;

/// <summary>
/// The game's three scenes, registered with the engine as Unity registers its scene files.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("preload", PreloadScene.Build);
        Engine.RegisterScene("title", TitleScene.Build);
        Engine.RegisterScene("gameplay", GameplayScene.Build);
    }
}
