using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved best score. When Manager flags a new best, it starts flashing on the best text
/// and the trophy and reveals the new-best label.
/// </summary>
public class BestScoreManager : MonoBehaviour 
{

	public GameObject bestText_go;
	private Text bestText;
	private ColorFlashing best_cf;
	// trophy
	public GameObject trophy_go;
	private ColorFlashing trophy_cf;
	// new best
	public GameObject newBestText_go;
	private Text newBestText;
	private ColorFlashing newBest_cf;

	// Use this for initialization
	void Awake () 
	{
		bestText = bestText_go.GetComponent<Text>();
		newBestText = newBestText_go.GetComponent<Text>();
		best_cf = bestText_go.GetComponent<ColorFlashing>();
		trophy_cf = trophy_go.GetComponent<ColorFlashing>();
		newBest_cf = newBestText_go.GetComponent<ColorFlashing>();
	}
	
	void Start () 
	{
		// GetInt returns 0 when no best score has been saved yet.
		bestText.text = PlayerPrefs.GetInt("bestScore").ToString();
		if(Manager.instance.newBestTriggered) 
		{
			best_cf.startAnimation();
			trophy_cf.startAnimation();
			newBest_cf.startAnimation();
			newBestText_go.SetActive(true);
		}
		else 
		{
			bestText.text = PlayerPrefs.GetInt("bestScore").ToString();
		}

	}

	public void setBestScore()
	{
	}
}
