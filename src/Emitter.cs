/*
 * Wraps a PDUnity particle component on the same object: it starts stopped, and callers switch it
 * on and off or reload its emitter file.
 */
using UnityEngine;
using SeventyOneSquared;

public class Emitter : MonoBehaviour
{
    PDUnity pdSc;

    public TextAsset newPdEmitter;
    
    void Awake()
    {
        pdSc = gameObject.GetComponent<PDUnity>();
    }
    
    void Start()
    {
        pdSc.Running = false;
    }
    
    
    public void RunEmitter()
    {
        pdSc.Running = true;
        pdSc.RunInEditor = true;
    }
    
    public void StopEmitter()
    {
        pdSc.Running = false;
    }
    
    public void UpdateEmitter()
	{
        pdSc.LoadEmitterFileAfterFact();
    }
}
