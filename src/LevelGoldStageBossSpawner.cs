/*
 * After spawnDelay, loads the boss asynchronously and replaces its NormalCreatureAI with the
 * waypoint AI, starting at bossWaypointHead. It registers the boss as an auto objective and sets
 * up the gold payouts. goldPerc of the scene's remaining gold is taken out of the scene pool for
 * the boss. Each hit then credits collected and killed gold in proportion to the damage dealt. On
 * death, the boss object is destroyed after its disappear time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KFrame;

[System.Serializable]
public class LevelGoldStageBossGoldConfig
{
    public float goldDropPerc = 0;
    public float loseHpPerc = 0.1f;

}

public class LevelGoldStageBossSpawner : MonoBehaviour
{
    public float spawnDelay = 0;
    public float goldPerc = 0.7f;
    public int bossEntry = 0;
    public LevelGoldStageBossWaypoint bossWaypointHead;
    public LevelGoldStageBossGoldConfig[] goldConfig;
    private int autoObjectivePri;
    private AutoObjectiveTypes autoObjectiveType;



    private IEnumerator Start()
    {
        yield return new WaitForSeconds(spawnDelay);

        CreatureLoader2.LoadCreatureAsync(bossEntry, transform, boss =>
        {
            NormalCreatureAI cai = boss.GetComponent<NormalCreatureAI>();
            if (cai != null)
            {
                GameObject.Destroy(cai);
                cai = null;
            }
            LevelGoldStageBossAI ai = NGUITools.AddMissingComponent<LevelGoldStageBossAI>(boss.gameObject);
            ai.waypoint = this.bossWaypointHead;

            AutoObjective objective = NGUITools.AddMissingComponent<AutoObjective>(boss.gameObject);
            objective.priority = autoObjectivePri;
            objective.objectiveType = autoObjectiveType;
            LevelPvEScript script = LevelScript.Instance as LevelPvEScript;
            script.controller.AutoObjectiveMgr.Add(objective);

            BossGoldLoot bossGoldLoot = boss.gameObject.AddComponent<BossGoldLoot>();
            GameUnitMessageProxy msgProxy = boss.gameObject.AddComponent<GameUnitMessageProxy>();
            HudTarget hudTarget = boss.hudTarget;
            int sceneGoldLeft = LevelTreasureStage.current.GetSceneGold();
            int reservedGoldForBoss = (int)(sceneGoldLeft * goldPerc);
            int reserveGold = LevelTreasureStage.current.rewardGold;
            boss.lootWeight = -1;
            script.AddItemLoot(boss);
            // StealSceneGold clamps the amount to the gold that is left, so the scene pool never
            // goes below zero.
            LevelTreasureStage.current.StealSceneGold(reservedGoldForBoss);

            msgProxy.onGetDamageEvent += delegate(GetDamageEventParam param)
            {
                // The payout is based on the stage's rewardGold, not on the reserved amount.
                // Example: with rewardGold 1000, maxHp 5000 and a 250-damage hit, the payout is
                // 50; any hit that works out to less than one pays 1.
                int lootAmount = (int)(reserveGold * param.dmgAmount / boss.maxHp);
                if (lootAmount <= 0)
                    lootAmount = 1;

                reservedGoldForBoss -= lootAmount;

                // Both delegates are rebound on every hit so that they capture the latest
                // lootAmount.
                bossGoldLoot.getGoldAmountFunc = () => lootAmount;
                bossGoldLoot.collectedGoldFunc = delegate(int goldAmount)
                {
                    if(hudTarget != null)
                        hudTarget.hudPanel.AddFloatingText("+" + goldAmount.ToString(), FloatingTextBehavoir.FLY_TOP);

                    SoundManager.Play2DSound(55);

                    if(LevelTreasureStage.current != null)
                    {
                        LevelTreasureStage.current.collectedGold += goldAmount;
                        LevelTreasureStage.current.KilledGold += goldAmount;
                    }
                };

                if(lootAmount > 0)
                    bossGoldLoot.collectedGoldFunc(lootAmount);
            };

            msgProxy.onDeadEvent += delegate()
            {
                msgProxy.ExecuteAfter(new Action(() => 
                {
                    GameObject.Destroy(boss.gameObject);
                }), boss.deadDisappearTime);
            };


        }, checkRandom: true);
        
    }
}
