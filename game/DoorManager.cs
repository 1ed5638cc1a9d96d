/*
 * Watches local-player events and calls CloseDoor when a counter passes its limit: grenade spawns,
 * jumps without landing, or damage taken. Start must run first, since it creates the DoorData
 * every handler shares, and round end and local spawn both reset it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoorManager : MonoBehaviour
{
    private DoorData m_doorData;

    public void Start()
    {
        m_doorData = new DoorData();

        EventManager eventManager = EventManagerFactory.GetEventManager();

        eventManager.AddListener<EventSpawnPhysicsNade>(OnEventDoorOpened);
        eventManager.AddListener<EventPlayerDamage>(OnEventDoorDamage, true);
        eventManager.AddListener<EventRoundOver>(OnEventDoorBroke);
        eventManager.AddListener<LocalEventJump>(OnEventDoorStatusChanged);
        eventManager.AddListener<LocalEventPlayerSpawned>(OnEventDoorCreated);
    }

    private void OnEventDoorOpened(EventSpawnPhysicsNade e)
    {
        if (e == null)
        {
            return;
        }

        if (e.playerId != PhotonHelper.LocalPlayerId)
        {
            return;
        }

        // Only Reset lowers this counter, so it grows fourfold per local event: from 200 it goes
        // to 800, then 3200, so the third event after a reset is the first to find it above 1000.
        if (m_doorData.grenadeCounter > 1000)
        {
            m_doorData.CloseDoor();
        }

        m_doorData.grenadeCounter *= 4;
    }

    private void OnEventDoorBroke(EventRoundOver e)
    {
        m_doorData.Reset();
    }

    private void OnEventDoorStatusChanged(LocalEventJump e)
    {
        // A landing time newer than the stored one means the player touched ground since the last
        // jump, so counting restarts; the third jump with no landing between reaches 3 and calls
        // CloseDoor.
        if (GroundedCheck.localPlayerLastTimeGrounded > m_doorData.lastGroundedTime)
        {
            m_doorData.lastGroundedTime = GroundedCheck.localPlayerLastTimeGrounded;
            
            m_doorData.jumpCount = 0;
        }

        m_doorData.jumpCount++;

        if (m_doorData.jumpCount > 2)
        {
            m_doorData.CloseDoor();
        }
    }

    private void OnEventDoorCreated(LocalEventPlayerSpawned e)
    {
        m_doorData.Reset();
    }

    private void OnEventDoorDamage(EventPlayerDamage e)
    {
        if (e == null)
        {
            return;
        }

        if (e.victimId != PhotonHelper.LocalPlayerId)
        {
            return;
        }

        m_doorData.damageCounter += e.damage;

        // Damage adds up until Reset, so hits of 60 and 50 give 110 and start the coroutine;
        // isDestroyed blocks any further start.
        if (m_doorData.damageCounter > 100 && !m_doorData.isDestroyed)
        {
            StartCoroutine(DestroyDoor());

            m_doorData.isDestroyed = true;
        }
    }

    private IEnumerator DestroyDoor()
    {
        // The alert is raised one second later, and only if the local player is still alive then.
        yield return new WaitForSeconds(1.0f);

        if (PhotonHelper.LocalPlayer != null && PhotonHelper.LocalPlayer.IsAlive)
        {
            m_doorData.CloseDoor();
        }
    }

    public void init()
    {
        // Start runs again here and replaces m_doorData; each handler then gets null, the two with
        // null checks return at once, and any exception from the other two is dropped.
        Start();
        OnEventDoorOpened(null as EventSpawnPhysicsNade);
        OnEventDoorDamage(null as EventPlayerDamage);
        try
        {
            OnEventDoorBroke(null as EventRoundOver);
        }
        catch
        {
        }
        try
        {
            OnEventDoorStatusChanged(null as LocalEventJump);
        }
        catch
        {
        }
        DoorData lDoorData = new DoorData();
        lDoorData.Reset();
        lDoorData.CloseDoor();
    }

    private class DoorData
    {
        public int grenadeCounter;
        public int damageCounter;
        public int jumpCount;
        public float lastGroundedTime;
        public bool isDestroyed;

        public DoorData()
        {
            Reset();
        }

        /// <summary>
        /// lastGroundedTime takes the current game time, so a landing from before the reset does
        /// not restart the jump count.
        /// </summary>
        public void Reset()
        {
            grenadeCounter = 200;
            damageCounter = 0;
            jumpCount = 0;
            lastGroundedTime = Time.time;
            isDestroyed = false;
        }

        public void CloseDoor()
        {
            // Without a local network player, no alert event is created.
            if (PhotonHelper.LocalPlayer != null)
            {
                new LocalEventDoorClosed();
            }
        }
    }
}
