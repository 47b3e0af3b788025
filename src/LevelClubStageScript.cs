/*
 * Sets up the club stage scene. Init adds a ControllerClubStage at the spawner and shows the fight
 * panel. The static clubBoss setter copies the level's stored boss hp onto the assigned creature
 * and registers it in PveFightPanel.bossList under its creature entry.
 */
using UnityEngine;



public class LevelClubStageScript : LevelScript {

    public Transform spawner;

    private static Creature _clubBoss;
    public static Creature clubBoss{   //昏睡虫王
        get { return _clubBoss; }
        set { 
            _clubBoss = value;
            if (LevelClubStage.current != null) {
                _clubBoss.SetMaxHp(LevelClubStage.current.bossMaxHp);
                _clubBoss.hp = LevelClubStage.current.bossCurHp;
            }
            BossCreature bossC = new BossCreature(_clubBoss, 0);
            PveFightPanel.bossList.Add(_clubBoss.creatureEntry, bossC);
        }
    }

    ControllerClubStage controller;

    public GameObject[] vecStage;    //关卡

    public override void Init()
    {
        Instance = this;
        KofJoystickEvent.isForceHide = false;
        base.Init();

        // The spawner's position and rotation are copied now, before the controller's Start runs
        // and spawns warriors there.
        controller = gameObject.AddComponent<ControllerClubStage>();
        controller.spawnPosition = spawner.position;
        controller.spawnRotation = spawner.rotation;

        ShowUI();
    }

    public override void ShowUI()
    {
        UIUtility.ShowPanel("CJYX2_PveFightPanel");
        base.ShowUI();
    }
}
