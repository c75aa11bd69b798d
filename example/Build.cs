using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to lay out objects as the editor would.
/// </summary>
public static class Build
{
    // A plain object under parent (or at the root) at local x, y.
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        place(go, parent, x, y);
        return go;
    }

    // A UI object (RectTransform) under parent at local x, y.
    public static GameObject UI(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        place(go, parent, x, y);
        return go;
    }

    static void place(GameObject go, GameObject parent, float x, float y)
    {
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
    }

    // A screen-space canvas: centred on the screen and scaled by its scale factor.
    public static GameObject Canvas(string name, float scaleFactor)
    {
        GameObject go = UI(name);
        go.AddComponent<Canvas>().scaleFactor = scaleFactor;
        go.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
        go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return go;
    }

    public static GameObject Text(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        GameObject go = UI(name, parent, x, y);
        go.AddComponent<Text>().text = text;
        return go;
    }

    public static GameObject Image(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = UI(name, parent, x, y);
        go.AddComponent<Image>();
        return go;
    }

    // An image button; onClick is what the scene wires to it, or nothing when its script does.
    public static GameObject Button(string name, GameObject parent, UnityAction onClick = null, float x = 0, float y = 0)
    {
        GameObject go = Image(name, parent, x, y);
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return go;
    }

    // A ColorFlashing on go's Text (source 0) or Image (source 1), resting at white.
    public static void Flashing(GameObject go, int source)
    {
        ColorFlashing cf = go.AddComponent<ColorFlashing>();
        cf.sourceInt = source;
        cf.origColor = Color.white;
        cf.gradient = new Gradient();
    }

    public static Sound Sound(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return new Sound { name = name, clip = clip, volume = 1, pitch = 1 };
    }

    public static Color[] Colors(int count, Color color)
    {
        Color[] colors = new Color[count];
        for (int i = 0; i < count; i++)
        {
            colors[i] = color;
        }
        return colors;
    }
}
