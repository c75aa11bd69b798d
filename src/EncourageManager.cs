/*
 * Holds three Encourage texts and forwards each Show to the one chosen by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class EncourageManager : MonoBehaviour
{
    public GameObject encourage_1;
    Encourage e_sc_1;
    
    public GameObject encourage_2;
    Encourage e_sc_2;
    
    public GameObject encourage_3;
    Encourage e_sc_3;

    List<Encourage> encourages = new List<Encourage>();
    List<Encourage> activeEncourages = new List<Encourage>();


    void Awake()
    {
        e_sc_1 = encourage_1.GetComponent<Encourage>();
        e_sc_2 = encourage_2.GetComponent<Encourage>();
        e_sc_3 = encourage_3.GetComponent<Encourage>();
    }

    void Start()
    {
        encourages.Add(e_sc_1);
        encourages.Add(e_sc_2);
        encourages.Add(e_sc_3);
    }
    
    void Update()
    {
    }

    /// <summary>
    /// id must be 0, 1 or 2, matching the order encourages was filled in Start. Before Start the
    /// list is empty.
    /// </summary>
    public void Show(Vector3 p, int id, string s, bool perfectShot)
    {
       encourages[id].Show(p, s, perfectShot);
    }
}
