using UnityEngine;

[System.Serializable]
public class Sound
{
    /// <summary>
    /// Hidden in the Inspector, so it is not set per sound in the editor.
    /// </summary>
    public string name;
    public AudioClip clip;

    [Range(0, 1)]
    public float volume;
    [Range(.1f, 3)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;

}
