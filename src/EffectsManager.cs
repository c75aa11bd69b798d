/*
 * Flashes the background of a camera on the same object when a basket is scored, and holds
 * per-sheet colour tables. One instance survives scene loads, and later copies destroy their
 * objects. BasketScoredDel picks the flash colour: the ball's colour from the current sheet when
 * the player is on fire, defaultColor otherwise. BasketScored then blends from color1 towards it,
 * holds, and BasketScoredOut blends back.
 */
using UnityEngine;
using System.Collections;

public class EffectsManager : MonoBehaviour 
{
    public static EffectsManager instance = null;
    
    public Color defaultColor;
    public Color[] standard;
    public Color[] soccer;
    public Color[] donuts;
    public Color[] pool;
    public Color[] monsters;

    public Color[] lSelectBackColors;
    public Color[] lSelectFrontColors;



    public Color[] lSelectBackColors_bball;
    public Color[] lSelectFrontColors_bball;

    public Color[] lSelectBackColors_soccer;
    public Color[] lSelectFrontColors_soccer;

    public Color[] lSelectBackColors_donuts;
    public Color[] lSelectFrontColors_donuts;

    public Color[] lSelectBackColors_pool;
    public Color[] lSelectFrontColors_pool;

    public Color[] lSelectBackColors_monsters;
    public Color[] lSelectFrontColors_monsters;

    public Color lSelectNext;
    public Color lSelectInactive;

    public Color[][] lSelectBackColors_array;
    public Color[][] lSelectFrontColors_array;



    public Color lSelectSoon;

    public Color lSelectFace;
    public Color lSelectFaceSoon;

    public Color nextButtonColor;
    public Color nextButtonColorDark;

    public Color replayButtonColor;
    public Color replayButtonColorDark;

    public Color whiteButtonColor;
    public Color whiteButtonColorDark;

    private Color[][] allColors;
    private Color curentColor;

    public Camera cam;

    public Color color1 = Color.red;
    public Color color2 = Color.blue;

    float fadeInTime = 0.2f;
    float fadeOutTime = 2.0f;
    float fadeDelay = 0.1f;
    
    void Awake ()
        {   
            if(instance == null)
            {
                DontDestroyOnLoad(gameObject);
                instance = this;
            }
            else if(instance != this )
            {
                Destroy(gameObject);
            }

        // Rows follow sheet order standard, soccer, donuts, pool, monsters. Each row is indexed by
        // ball number, so every row needs an entry for each ball.
        allColors = new Color[][]{ standard, 
                                  soccer,
                                  donuts,
                                  pool,
                                  monsters};
    }

	// Use this for initialization
	void Start ()
    {
        // Needs a Camera on this object; it replaces whatever was assigned to cam.
        cam = GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.SolidColor;
        
        if(Manager.instance.playMode == 0)
        {
            color2 = allColors[Manager.instance.currentSheet][Manager.instance.ballNum];
        }
        else
        {
            color2 = allColors[Manager.instance.currentSheet][Manager.instance.ballNum];
        }

        curentColor = color2;

        // These jagged tables exist only after Start, and reading them earlier gives null. Their
        // row order matches allColors.
        lSelectBackColors_array = new Color[][]{ lSelectBackColors_bball,
                                                 lSelectBackColors_soccer,
                                                 lSelectBackColors_donuts,
                                                lSelectBackColors_pool,
                                                lSelectBackColors_monsters};

        lSelectFrontColors_array = new Color[][]{ lSelectFrontColors_bball,
                                                 lSelectFrontColors_soccer,
                                                 lSelectFrontColors_donuts,
                                                 lSelectFrontColors_pool,
                                                 lSelectFrontColors_monsters};
    }

    void BasketScoredDel_test()
    {
            StartCoroutine(BasketScored());
    }

    void Update()
    {
    }


    /// <summary>
    /// On fire, the sheet index comes from currentSheet in play mode 0 and from
    /// seqLevelCurrentSheet in any other mode.
    /// </summary>
    public void BasketScoredDel()
    {
        if(Manager.instance.onFire)
        {
            if(Manager.instance.playMode == 0)
            {
                curentColor = allColors[Manager.instance.currentSheet][Manager.instance.ballNum];
            }
            else
                curentColor = allColors[Manager.instance.seqLevelCurrentSheet][Manager.instance.ballNum];
        }
        else
        {
            curentColor = defaultColor;
        }

        StartCoroutine(BasketScored());
    }

    IEnumerator BasketScored()
    {
        // Advances per frame, not per second. With fadeInTime 0.2 the loop runs for t 0.01 and
        // 0.11, blending 5% then 55%, so the fade in takes two frames before the colour is set in
        // full.
        for (float t=0.01f; t<fadeInTime; t+=0.1f )
        {
            color2 = curentColor;
            cam.backgroundColor = Color.Lerp(color1, color2, t/fadeInTime);
            yield return null;
        }
        
        cam.backgroundColor = color2;
        // Holds the full flash colour for fadeDelay before fading back.
        yield return new WaitForSeconds(fadeDelay);
        StartCoroutine(BasketScoredOut());
    }

    IEnumerator BasketScoredOut()
    {
        // With fadeOutTime 2.0 the loop runs twenty frames, t 0.01 to 1.91, then lands exactly on
        // color1.
        for (float t=0.01f; t<fadeOutTime; t+=0.1f )
        {
            color2 = curentColor;
            cam.backgroundColor = Color.Lerp(color2, color1, t/fadeOutTime);
            yield return null;
        }
        
        cam.backgroundColor = color1;
    }
}
