/*
 * Defines an experience-stage spawn record keyed by entry, whose Init parses the ','-separated
 * lootWeights into floats. A data class also indexes every record by its (stageEntry, spawnEntry)
 * pair so GetTemplate can look records up by that pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class StageExpSpawnTemplate : ITemplate<int>
{
    public int entry;
    public int stageEntry;
    public int spawnEntry;
    public int creatureEntry;
    public string lootWeights;
    [NonSerialized]
    public float[] lootWeightTable;
    public void Init()
    {
        lootWeightTable = TypeParser.ParseArray<float>(lootWeights, ',');
    }
    public int GetKey()
    {
        return entry;
    }
}

public class StageExpSpawnTemplateData : TemplateDict<int, StageExpSpawnTemplate>
{
	static private Dictionary<KeyValuePair<int, int>, StageExpSpawnTemplate> templateMap = new Dictionary<KeyValuePair<int, int>, StageExpSpawnTemplate>();
	protected override void OnRowFinished (StageExpSpawnTemplate template)
	{
		// Dictionary.Add throws if two records share the same stage and spawn pair, so that pair
		// must be unique across the table.
		templateMap.Add (new KeyValuePair<int, int> (template.stageEntry, template.spawnEntry), template);
	}
	
	static public StageExpSpawnTemplate GetTemplate (int stageEntry, int spawnEntry)
	{
		StageExpSpawnTemplate tmpl = null;
		if (!templateMap.TryGetValue (new KeyValuePair<int, int> (stageEntry, spawnEntry), out tmpl)) {
			Debug.Log ("Can't find StageExpSpawnTemplate with " + stageEntry + " and " + spawnEntry);
			return null;
		}
		return tmpl;
	}
}
