/*
 * Models a club stage level built from a Lua stage template. Create looks up the template and
 * returns null when it is missing; OnStart loads the template's first scene. SetTmpBossInfo stores
 * the boss spawn details, which LoadCreature uses later. The boss hp properties push their values
 * onto LevelClubStageScript.clubBoss when it exists. Destroying the level loads the city scene.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// 昏睡虫王的口袋
/// </summary>
public class LevelClubStage : LevelBase
{
    int stageEntry;
    public LuaTable luatemplate;
    long _bossMaxHp;
    long _bossCurHp;
    int creatureEntry;
    Vector3 vPos;
    Quaternion rot;
    long id;
    int idCombatantProp;
    float argAgroRadius;

    public LevelClubStage(int stageEntry, LuaTable luatemplate)
    {
        levelType = LevelTypes.ClubStage;
        this.stageEntry = stageEntry;
        this.luatemplate = luatemplate;
    }

    /// <summary>
    /// Null when no level is loaded or the current level is of another type.
    /// </summary>
    public static LevelClubStage current
    {
        get{
            if(LevelLoader.Instance.CurLevel == null) return null;
            return LevelLoader.Instance.CurLevel as LevelClubStage;
        }
    }

    /// <summary>
    /// The value is stored even before the boss exists; the clubBoss setter copies it onto the boss
    /// when the boss is assigned.
    /// </summary>
    public long bossMaxHp{
        get{ return _bossMaxHp; }
        set{
            _bossMaxHp = value;
            if(LevelClubStageScript.clubBoss != null) {
                LevelClubStageScript.clubBoss.SetMaxHp(_bossMaxHp);
            }
        }
    }
    public long bossCurHp{
        get{ return _bossCurHp; }
        set{
            _bossCurHp = value;
            if(LevelClubStageScript.clubBoss != null) {
                LevelClubStageScript.clubBoss.hp = _bossCurHp;
            }
        }
    }
    
    public static LevelClubStage Create(int idStage)
    {
        LuaTable template = TemplateLuaData.GetStageTemplateData(idStage);
        if (template == null)
        {
            Debug.LogWarning("Lua Invalid stage for " + idStage);
            return null;
        }

        return new LevelClubStage(idStage, template);
    }

    protected override void OnStart()
    {
        LoadLevel(0);
    }

    protected bool LoadLevel(int index, System.Action onLoaded = null)
    {
        // A missing sceneEntryList or an out-of-range index logs a warning and returns false
        // without loading anything.
        LuaTable sceneEntryList = (LuaTable)luatemplate["sceneEntryList"];
        if (sceneEntryList == null)
        {
            Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);
            return false;
        }

        if (index < 0 || index >= sceneEntryList.Count)
        {
            Debug.LogWarning("Stage level index out of range " + index);
            return false;
        }
        // Lua tables are 1-based, so index 0 reads the first entry, which is parsed from a string
        // into a scene id.
        Scene.LoadScene(int.Parse(sceneEntryList[index + 1] as string), onLoaded);
        return true;
    }

    //要战斗的怪物信息
    public void SetTmpBossInfo(int creatureEntry, Vector3 vPos, Quaternion rot, long id, int idCombatantProp, float argAgroRadius)
    {
        this.creatureEntry = creatureEntry;
        this.vPos = vPos;
        this.rot = rot;
        this.id = id;
        this.idCombatantProp = idCombatantProp;
        this.argAgroRadius = argAgroRadius;
    }

    //装载 boss
    public void LoadCreature()
    {

        // creatureEntry stays 0 until SetTmpBossInfo sets it, and while it is 0 no boss is loaded.
        if(creatureEntry == 0) {
            Debug.LogError("creatureEntry is 0");
            return;
        }

        CreatureLoader.LoadCreatureFromServer(creatureEntry, vPos, rot, id, idCombatantProp, argAgroRadius);

    }


    protected override void OnDestroy(object param)
    {
        Scene.LoadScene(Scene.CITY_ID);
    }
}
