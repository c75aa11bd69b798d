/*
 * Drives ten Emitter objects. counter picks which one RunEmitter and StopEmitter act on, and
 * callers move it with incrementCounter, restartCounter or SetCounter. UpdateEmitter reloads all
 * ten, one per frame.
 */
using UnityEngine;
using System.Collections;


public class EmitterManager : MonoBehaviour
{        
    public GameObject emitterObject_1;
    Emitter emitter_1;
    
    public GameObject emitterObject_2;
    Emitter emitter_2;
    
    public GameObject emitterObject_3;
    Emitter emitter_3;
    
    public GameObject emitterObject_4;
    Emitter emitter_4;
    
    public GameObject emitterObject_5;
    Emitter emitter_5;
    
    public GameObject emitterObject_6;
    Emitter emitter_6;
    
    public GameObject emitterObject_7;
    Emitter emitter_7;
    
    public GameObject emitterObject_8;
    Emitter emitter_8;
    
    public GameObject emitterObject_9;
    Emitter emitter_9;
    
    public GameObject emitterObject_10;
    Emitter emitter_10;

    /// <summary>
    /// Ordered 1 to 10, so counter 0 selects emitter_1 and counter 9 selects emitter_10.
    /// </summary>
    Emitter[] emitters;
        
    /// <summary>
    /// Nothing here bounds counter. Callers must keep it between 0 and 9 before RunEmitter or
    /// StopEmitter, or the index falls outside the array.
    /// </summary>
    int counter = 0;

    void Awake()
    {
        emitter_1 = emitterObject_1.GetComponent<Emitter>();
        emitter_2 = emitterObject_2.GetComponent<Emitter>();
        emitter_3 = emitterObject_3.GetComponent<Emitter>();
        emitter_4 = emitterObject_4.GetComponent<Emitter>();
        emitter_5 = emitterObject_5.GetComponent<Emitter>();
        emitter_6 = emitterObject_6.GetComponent<Emitter>();
        emitter_7 = emitterObject_7.GetComponent<Emitter>();
        emitter_8 = emitterObject_8.GetComponent<Emitter>();
        emitter_9 = emitterObject_9.GetComponent<Emitter>();
        emitter_10 = emitterObject_10.GetComponent<Emitter>();

        emitters = new Emitter[]{   emitter_1,
                                    emitter_2,
                                    emitter_3,
                                    emitter_4,
                                    emitter_5,
                                    emitter_6,
                                    emitter_7,
                                    emitter_8,
                                    emitter_9,
                                    emitter_10
                                };
    }

    void Start()
    {

    }
    
    // Controls
    public void RunEmitter()
    {
        emitters[counter].RunEmitter();
    }
    
    public void StopEmitter()
    {
        emitters[counter].StopEmitter();
    }

    /// <summary>
    /// Ten calls from 0 take counter past 9; restartCounter brings it back to 0.
    /// </summary>
    public void incrementCounter()
    {
        counter++;
    }
    
    public void restartCounter()
    {
        counter = 0;
    }
    public void SetCounter(int b)
    {
        counter = b;
    }


    public void UpdateEmitter()
    {   
        StartCoroutine (UpdateEmitterCo());
    }
    
    /// <summary>
    /// Yields before each reload, so the first emitter reloads on the next frame and the tenth on
    /// the tenth frame, after which the index passes 9 and the loop ends.
    /// </summary>
    IEnumerator UpdateEmitterCo()
    {
        bool workDone = false;
        int emitterIndex = 0;
        
        while (!workDone)
        { 
            yield return null;

            emitters[emitterIndex].UpdateEmitter();

            emitterIndex++;
            if(emitterIndex > 9)
            {
                workDone = true;
            }
        }
    }
}
