/*
 * At round over, finds the player hurt by the most distinct attackers this round and gives them
 * the DamageReceiver stat with that count if it is at least 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatDamageReceiver : BaseRoundStat
{
    private RoundStatDamageManager damageManager;

    public RoundStatDamageReceiver(RoundStatManager roundStatManager) : base(roundStatManager)
    {
        damageManager = roundStatManager.damageManager;
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
    }

    protected void OnEventRoundOver(EventRoundOver e)
    {
        // Each attacker counts once per victim however often they hit; for example, victim 3 in
        // the tables of attackers 1, 2, 5 and 7 counts 4. Attackers who left were removed from
        // PlayerDamage and no longer count.
        Dictionary<int, int> attackerCountList = new Dictionary<int, int>();     // <playerId, players that hit them>
        //target dictionary in 1st dictionary of PlayerDamage
        foreach(int attacker in damageManager.PlayerDamage.Keys){
            foreach (int victim in damageManager.PlayerDamage[attacker].Keys)
            {
                if(!attackerCountList.ContainsKey(victim)){
                    attackerCountList.Add(victim, 0);
                }
                attackerCountList[victim]++; //num players that hit the key
            }
        }

        int maxAttackerCount;
        int playerIdWithMostAttackers = RoundStatUtil.GetBestPlayer(attackerCountList, out maxAttackerCount);

        // Exactly 4 maps to MeatShield, and 5 or more to BulletMagnet.
        if (playerIdWithMostAttackers != -1 && maxAttackerCount >= 4)
        {
            roundStatManager.Add(playerIdWithMostAttackers, RoundStatEnum.DamageReceiver, maxAttackerCount);
        }
    }

    public override string GetString(object stat)
    {
        if ((int)stat <= 4)
        {
            return "MeatShield";
        }
        else
        {
            return "BulletMagnet";
        }
    }
}
