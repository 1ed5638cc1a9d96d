/*
 * Sends the local player back to the main menu when the average Photon round-trip time stays too
 * high; a Globals.pingLimit of 0 removes the object and turns the check off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PingCheck : MonoBehaviour
{
    /// <summary>
    /// Rolling window of the latest round-trip samples, trimmed to pingQueueLimit at each check.
    /// </summary>
    private Queue<int> ping;
    private readonly int pingQueueLimit = 30;
    private readonly int interval = 1;

    // Use this for initialization
    void Start()
    {
        if (Globals.pingLimit == 0)
        {
            Destroy(gameObject);
            return;
        }

        Debug.Log("Starting ping check");
        ping = new Queue<int>(pingQueueLimit);
        // Samples once every interval seconds for as long as the object lives.
        StartCoroutine(DoCheck());
    }

    IEnumerator DoCheck()
    {
        while (true)
        {
            if (PhotonHelper.peer != null)
            {
                ping.Enqueue(PhotonHelper.peer.RoundTripTime);
                // No average is taken until the 31st sample, about 31 seconds after start; from
                // then on, each new sample drops the oldest.
                if (ping.Count > pingQueueLimit)
                {
                    ping.Dequeue();
                    int avg = 0;
                    foreach (int time in ping)
                    {
                        avg += time;
                    }
                    // The dequeue leaves exactly 30 samples. Example: with pingLimit 50, an
                    // average above 100 sends the player to the menu.
                    avg = avg / pingQueueLimit;
                    // The average uses integer division, so it is truncated.
                    if (avg > Globals.pingLimit * 2)
                    {
                        Debug.Log("Ping Limit");
                        GuiError.errorMessage = "Your ping is too high for this server";
                        Application.LoadLevel("MainMenu_NGUI");
                    }
                }
            }
            yield return new WaitForSeconds(interval);
        }
    }
}
