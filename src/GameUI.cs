/*
 * Shows the round score and the saved star total, where each collected star adds one to the
 * "stars" PlayerPrefs value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's score and star count.
/// </summary>
public class GameUI : MonoBehaviour
{
    public GameObject score;
    Text scoreText;
    public GameObject stars;
    Text starsText;

    void Awake()
    {
        scoreText = score.GetComponent<Text>();
        starsText = stars.GetComponent<Text>();
    }

    void Start()
    {
        starsText.text = PlayerPrefs.GetInt("stars").ToString();
    }

    public void ShowScore(int s)
    {
        scoreText.text = s.ToString();
    }

    public void StarCollect()
    {
        // Reads the saved total afresh on every collect, so with 7 stored a collect saves and
        // shows 8.
        int s = PlayerPrefs.GetInt("stars") + 1;
        PlayerPrefs.SetInt("stars", s);
        starsText.text = s.ToString();
    }
}
