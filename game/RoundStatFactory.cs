using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Its list is created empty and nothing is added to it, so Update does no work.
/// </summary>
public class RoundStatFactory : MonoBehaviour
{
    private List<BaseRoundStat> roundStats;

    // Use this for initialization
    void Start()
    {
        roundStats = new List<BaseRoundStat>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (BaseRoundStat stat in roundStats)
            stat.Update();
    }
}
