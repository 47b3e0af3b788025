using UnityEngine;

/// <summary>
/// A creature's fight: it goes for the nearest enemy within agroRadius and casts at it in range.
/// While the level's creature AI is off (LevelBase.IsNormalCreatureAIOn) it stands still.
/// </summary>
public class NormalCreatureAI : MonoBehaviour
{
    public float agroRadius = 8f;
    private GameUnit unit;
    private GameUnit target;

    void Start()
    {
        unit = GetComponent<GameUnit>();
    }

    void Update()
    {
        if (unit == null || unit.isDead || FightMgr.pause || unit.isSpellProcessing)
        {
            return;
        }
        if (!LevelBase.IsNormalCreatureAIOn)
        {
            unit.Stop();
            return;
        }
        if (!GameUnit.IsValidEnemy(unit, target))
        {
            target = unit.FindNearestEnemy(agroRadius);
            if (target == null)
            {
                return;
            }
        }
        int spellIndex = DefaultSpellCastRule.GetDefault().SelectAutoSpell(unit);
        if (spellIndex < 0)
        {
            return;
        }
        if (unit.IsTargetInSpellRange(spellIndex, target))
        {
            unit.Stop();
            unit.Cast(spellIndex, target);
        }
        else
        {
            unit.RunTo(target.transform.position);
        }
    }

    void OnDead()
    {
        enabled = false;
    }
}
