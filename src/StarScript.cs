/*
 * Collectible star that appears when Activate is called and disappears when collected. Collection
 * happens when a Ball enters its trigger after a shot while the star is active: it plays
 * particles, reports the pickup to GameUI and hides again. Visibility goes through the Alpha
 * component. The starActive flag, not the collider, decides whether a touch counts.
 */
using UnityEngine;

public class StarScript : MonoBehaviour
{
    SpriteRenderer spriteR;
    ParticleSystem ps;
    public GameObject gameUI;
    GameUI gameUI_sc;
    Alpha alpha;
    Collider2D col2d;
    bool starActive;


    void Awake()
    {
        spriteR = gameObject.GetComponent<SpriteRenderer>();
        ps = gameObject.GetComponent<ParticleSystem>();
        gameUI_sc = gameUI.GetComponent<GameUI>();
        alpha = gameObject.GetComponent<Alpha>();
        col2d = gameObject.GetComponent<Collider2D>();
    }

    void Start()
    {
        // Stars begin hidden and inactive until something calls Activate.
        deActivate();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == "Ball" && Manager.instance.hasShot && starActive) {
            ps.Play();
            gameUI_sc.StarCollect(); // send response to UI score script to increment start amount per view
            alpha.setAlpha(0);
            deActivate();
        }
    }


    // functions
    public void Activate() {
        alpha.setAlpha(1);
        starActive = true;
    }

    public void deActivate() {
        alpha.setAlpha(0);
        starActive = false;
    }
}
