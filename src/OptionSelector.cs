/*
 * Cycles an index through a set of GameObjects and keeps only the current one active. It records
 * the previous index and sets a changed flag for the consumer to clear.
 */
using UnityEngine;

public class OptionSelector
{
    public int value;
    public int value0;
    public bool changed;
    public GameObject[] gobs;


    public void reset(int value, GameObject[] gobs)
    {
        this.value = value;
        this.value0 = value;
        this.gobs = gobs;
        changed = true;
        updateGobs();
    }

    public void increment()
    {
        value0 = value;
        // Wraps around, e.g. with four objects 3 goes back to 0; value0 keeps the old index for
        // transition checks.
        value = (value + 1) % gobs.Length;
        changed = true;
        updateGobs();
    }


    private void updateGobs()
    {
        for(int i=0;i<gobs.Length;i++)
        {
            gobs[i].SetActive(i == value);
        }
    }
}
