/*
 * Computes stat points per level and their sum over levels 1 to Level.
 */
using UnityEngine;

public class StatFormula : MonoBehaviour {

    public StatFormula()
    {

    }
	public long GetStatPoint(int Level, int type)
	{
		// Level 1, type 0: 1000+1000*2*0.48=1960.
		return 1000 + (int)(1000 * (Level + 1) * (0.48f - type * 0.1f));
	}

    public long GetHackCheck(int Level, int type)
    {
        long hackPoint = 0;
        for (int i = 1; i <= Level; i++)
        {
            hackPoint += GetStatPoint(i, type);
        }

        return hackPoint;
    }
}
