/*
 * Populates the fruit machine when the scene starts, and again when Unity calls `Reset` on the
 * component in the editor.
 */
using UnityEngine;

public class Test : MonoBehaviour
{   
    public FruitMachine fruitMachine;
    public WheelOfFortune wheelOfFortune;

    // Use this for initialization
    void Start()
    {
        fruitMachine.Populate();
    }

    void Reset()
    {
        fruitMachine.Populate();
    }
}
