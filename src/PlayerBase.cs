/*
 * Holds a player's profile, warrior cards and team layout, and PlayerUtility fills players from a
 * Lua table or from web responses. Profile getters read HeroData while it is set and fall back to
 * their backing fields otherwise. Cards live in warriorInventory keyed by entry, and teams lists
 * entry ids by slot. fullTeam and sortWarriors are snapshots that change only when BuildFullTeam,
 * BuildFullTeamByAll or SortWarriorCard run, while the team getters resolve teams on each call.
 * Loading runs in order: fill the player, init cards, BuildFullTeam, then BuildAllProperty.
 */
using System.Collections.Generic;
using FastBuf;
using System.Linq;
using Galaxy;

public class PlayerBase
{

	/// <summary>
	/// Keyed by each card's entry; the warriors setter replaces a card with the same entry instead
	/// of adding a duplicate.
	/// </summary>
	public Dictionary<int, WarriorCard> warriorInventory;

	/// <summary>
	/// Does not follow later changes to teams or the inventory until rebuilt, and is the default
	/// team for the star and quality counters.
	/// </summary>
	public List<WarriorCard> fullTeam;

	/// <summary>
	/// Browse order for GetPrevWarriorCard and GetNextWarriorCard; stale until SortWarriorCard runs
	/// again.
	/// </summary>
	protected List<WarriorCard> sortWarriors;

	public string token = string.Empty;

	[RetrieveData("uid")]
	public int pid;
	private string  _nickname = string.Empty;
	private int _icon;

	public int warriorCaptain
	{
		get
		{
			// teams[0] is the captain slot; an empty list yields -1 rather than throwing.
			return teams.Count <= 0 ? -1 : teams[0];
		}
	}

	public WarriorCard captainWarriorCard
	{
		get
		{
			return GetWarriorCard(warriorCaptain);
		}
	}

	public WarriorCard GetWarriorCard(int id)
	{
		// Invalid ids return null without a lookup; a valid id missing from the inventory also
		// yields null through TryGetValue.
		if (!WarriorCard.IsValidId(id))
		{
			return null;
		}

		WarriorCard card;
		warriorInventory.TryGetValue(id, out card);
		return card;
	}

	public IEnumerable<WarriorCard> GetWarriorCards()
	{
		// Iterates the live dictionary lazily, so changing warriorInventory while a caller is
		// still enumerating throws.
		foreach (var card in warriorInventory.Values)
		{
			yield return card;
		}
	}

	private string _createTime = "1467032473";
	
	[RetrieveData("name")]
	public string nickname
	{
		get
		{
			// Once HeroData is set it wins, and values written through the setter are no longer
			// returned.
			if(HeroData != null)
				return (string)HeroData.rawget("name");
			return _nickname;
		}
		set
		{
			_nickname = value;
		}
	}

	[RetrieveData("icon")]
	public int icon
	{
		get
		{
			// Lua numbers come back as double, so the value is unboxed as double before narrowing
			// to int; 3.7 becomes 3.
			if(HeroData != null)
				return (int)(double)HeroData.rawget("icon");
			return _icon;
		}
		set
		{
			_icon = value;
		}
	}

	private int _level;
    [RetrieveData("level")]
	public int level
	{
		get
		{
			if(HeroData != null)
				return (int)(double)HeroData.rawget("level");
			return _level;
		}
		set
		{
			_level = value;
		}
	}

	[RetrieveData("createTime", converter = typeof(WarriorCardDataStructConverter))]
	public string createTime 
	{
		get
		{
			// Uses as rather than a cast, so a non-string value yields null instead of an invalid
			// cast exception.
			if(HeroData != null)
				return HeroData.rawget("createTime") as string;
			return _createTime;
		}
		set
		{
			_createTime = value;
		}
	}

	public  int idServer { get; set; }
	public  int wbServer { get; set; }

	public LuaInterface.LuaTable HeroData{get;set;}
	
	private int _exp;
	[RetrieveData("exp")]
	public int exp
	{
		get
		{
			if( HeroData != null)
				return (int)(double)HeroData.rawget("exp");
			return _exp;
		}
		set
		{
			_exp = value;
		}
	}

	public int combatPower;

	public int sex;

	public string alias = string.Empty;

	public int money;

	private int _vipLevel;
	[RetrieveData("viplv")]
	public int vipLevel
	{
		get
		{
			if(HeroData != null)
				return (int)(double)HeroData.rawget("viplv");
			return _vipLevel;
		}
		set
		{
			_vipLevel = value;
		}
	}
	private int _diamond;
    [RetrieveData("diamond")]
	public int diamond
	{
		get
		{
			if(HeroData != null)
				return (int)(double)HeroData.rawget("diamond");
			return _diamond;
		}
		set
		{
			_diamond = value;
		}
	}

	public int skillPoint;

	protected float skillLastTime;

	public int skillPointAt
	{
		get
		{
			// Returns the stored time point truncated, not the time elapsed since it.
			return (int)skillLastTime;
		}
		set
		{
			// Stores the moment value seconds before now: with Time.time 100.5 and value 30 it
			// stores 70.5, and the getter returns 70.
			skillLastTime = UnityEngine.Time.time - value;
		}
	}
	
	public List<WarriorCard> warriors
	{
		set
		{
			foreach (var card in value)
			{
				card.player = this;
				// An existing card with the same entry is removed first, so Add cannot throw on a
				// duplicate key and the newest card wins.
				if( warriorInventory.ContainsKey(card.entry) )
				{
					warriorInventory.Remove(card.entry);
				}
				
				warriorInventory.Add(card.entry, card);
			}
			// Sorts once after the whole batch so browsing order includes the new cards.
			SortWarriorCard();
		}
	}

	public List<ShipCard> ships
	{
		get;
		set;
	}

	private string _clubName = string.Empty;

	[RetrieveData("clubname")]
	public string clubName
	{
		get
		{
			if(HeroData != null)
				return (string)HeroData.rawget("clubname");
			return _clubName;
		}
		set
		{
			_clubName = value;
		}
	}

	/// <summary>
	/// Slot list of warrior entry ids: index 0 is the captain, indices 0 to 2 the first team, 3
	/// onward the second; GetTrimmedFightTeamCard skips 0 entries.
	/// </summary>
	public List<int> teams = new List<int>();

	public MountCard mountCard = null;

	public WingCard wingCard = null;

	public List<int> passivetalent{get;set;}

	public WorldBattleCard worldBattleCard = null;

    public CooldownField fightInviteCD = new CooldownField();
    
    public void SortWarriorCard()
	{
		sortWarriors = new List<WarriorCard>(warriorInventory.Values);
		sortWarriors.Sort(delegate (WarriorCard card1, WarriorCard card2)
		{
			// Team cards come first in slot order; the rest follow by quality descending, then
			// level descending, then entry ascending. With teams [5, 2], card 5 precedes card 2
			// and both precede every other card.
			var index1 = teams.IndexOf(card1.entry);
			var index2 = teams.IndexOf(card2.entry);
			if (index1 >= 0 && index2 >= 0)
			{
				return index1 - index2;
			}
			else if (index1 >= 0)
			{
				return -1;
			}
			else if (index2 >= 0)
			{
				return 1;
			}
			else
			{
				var quality1 = card1.quality;
				var quality2 = card2.quality;
				if (quality1 == quality2)
				{
					if (card1.level == card2.level)
					{
						return card1.entry - card2.entry;
					}
					else
					{
						return card2.level - card1.level;
					}
				}
				return quality2 - quality1;
			}
		});
    }

	public WarriorCard[] GetFightTeamCard()
	{
		// One element per slot, keeping positions; a slot whose id fails lookup gives null.
		var result = new WarriorCard[teams.Count];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = GetWarriorCard(teams[i]);
		}
		return result;
	}

	public WarriorCard[] GetFirstTeamCard()
	{
		var result = new WarriorCard[UnityEngine.Mathf.Min(3, teams.Count)];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = GetWarriorCard(teams[i]);
		}
		return result;
	}

	public WarriorCard[] GetSecondTeamCard()
	{
		// Five slots give two cards from indices 3 and 4; three or fewer give an empty array.
		var result = new WarriorCard[teams.Count <= 3 ? 0 : teams.Count - 3];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = GetWarriorCard(teams[3 + i]);
		}
		return result;
	}

	public void BuildFullTeam()
	{
		fullTeam.Clear();
		// fullTeam keeps slot order without 0 entries, but may still hold null for ids that fail
		// lookup.
		fullTeam.AddRange(GetTrimmedFightTeamCard());
	}

	public WarriorCard[] GetTrimmedFightTeamCard()
	{
		var rt = new List<WarriorCard>();
		foreach (var entry in teams)
		{
			// Dropping zeros shifts positions: teams [7, 0, 9] yields two cards, not three.
			if (entry == 0)
				continue;
			rt.Add(GetWarriorCard(entry));
		}
		return rt.ToArray();
	}

	public void BuildFullTeamByAll()
	{
		fullTeam.Clear();
		foreach (var card in warriorInventory.Values)
		{
			if (card == null)
				continue;
			fullTeam.Add(card);
		}
	}

	public void BuildTeamProperty(List<WarriorCard> team = null)
	{
		// Unlike the star and quality counters, a null team does not fall back to fullTeam.
		if (team == null)
			return;
        foreach (var card in team)
		{
			if (card == null)
				continue;

			// Each card's bonus is computed against the whole list passed in.
			card.BuildProperty(card.GetTeamAddition(team));
		}
	}

	public int[] GetTeamStarNumber(List<WarriorCard> team = null)
	{
		var starNumber = new int[WarriorStarPropTemplateData.warriorMaxStar];
		if (team == null)
			team = fullTeam;
		foreach (var card in team)
		{
			if (card == null)
				continue;
			for (int i = 0; i < starNumber.Length; i++)
			{
				// Slot i counts cards with more than i stars, a cumulative tally: cards with 3 and
				// 1 stars and a maximum of 5 give [2, 1, 1, 0, 0].
				if (card.stars > i)
					starNumber[i]++;
			}
		}

		return starNumber;
	}

	public int[] GetTeamQualityNumber(List<WarriorCard> team = null)
	{
		var qualityNumber = new int[WarriorQualityTemplateData.maxQuality];
		if (team == null)
			team = fullTeam;
		foreach (var card in team)
		{
			if (card == null)
				continue;
			for (int i = 0; i < qualityNumber.Length; i++)
			{
				// Same cumulative count as for stars: slot i holds cards whose quality exceeds i.
				if (card.quality > i)
					qualityNumber[i]++;
			}
		}

		return qualityNumber;
	}

	public WarriorCard GetPrevWarriorCard(WarriorCard card)
	{
		WarriorCard prevCard = null;
		// Remembers the last card before the match; if the card is first, the second loop wraps to
		// the last card, and if it is absent the first loop already ends on the last. With [A, B,
		// C], the previous of A is C; an empty list gives null.
		foreach (var warriorCard in sortWarriors)
		{
			if (warriorCard != card)
			{
				prevCard = warriorCard;
			}
			else
				break;
		}
		if (prevCard == null)
		{
			foreach (var warriorCard in sortWarriors)
			{
				prevCard = warriorCard;
			}
		}
		return prevCard;
	}

	public WarriorCard GetNextWarriorCard(WarriorCard card)
	{
		WarriorCard found = null;
		WarriorCard nextCard = null;
		// Takes the card right after the match; if the card is last or absent, the second loop
		// wraps to the first, so with [A, B, C] the next of C is A.
		foreach (var warriorCard in sortWarriors)
		{
			if (warriorCard == card)
			{
				found = warriorCard;
			}
			else if (found != null)
			{
				nextCard = warriorCard;
				break;
			}

		}

		if (nextCard == null)
		{
			foreach (var warriorCard in sortWarriors)
			{
				nextCard = warriorCard;
				break;
			}
		}
		return nextCard;
	}

	public int GetTeamSlotCountLimit()
	{
		var count = 0;
		// Counts how many level thresholds in the table the current level reaches, in any order:
		// needs [1, 10, 20] at level 15 give 2; a missing table gives 0.
		var needs = ConstantTemplateData.GetTable("TEAM_SLOT_NEED_LEVEL");
		if (needs != null)
		{
			for (int i = 0; i < needs.Length; i++)
			{
				if (level >= needs[i])
					count++;
			}
		}
		return count;
	}

	public bool isMainPlayer
	{
		get
		{
			// GameClient.pid is set by CreatePlayer and CreateMainPlayer.
			return pid == GameClient.pid;
		}
	}

	public TextureEx GetIcon()
	{
		var icon = TemplateDict<int, IconTemplate>.GetTemplate(this.icon);
		return new TextureEx(icon == null ? string.Empty : icon.iconPath);
	}

	public PlayerBase()
	{
		warriorInventory = new Dictionary<int, WarriorCard>();
		fullTeam = new List<WarriorCard>();
		sortWarriors = new List<WarriorCard>();
	}
}
public class PlayerUtility
	{
		public static void LogoutMainPlayer()
		{
			// The logout hook fires only when a main player is actually cleared.
			if (Player.mainPlayer != null)
			{
				Player.mainPlayer = null;
				PlatformUtils.OnMainPlayerLogout();
			}
		}

		public static void SetGuidePlayer(Player player)
		{
			Player.mainPlayer = player;
			// BuildFullTeam resolves team ids through warriorInventory, so it follows
			// InitWarriorCards, and properties come last. A null player just clears mainPlayer
			// without the logout hook.
			if (player != null)
			{
				player.InitWarriorCards();
				player.BuildFullTeam();
				player.BuildAllProperty();
			}
		}

		public static void CreatePlayer(LuaInterface.LuaTable heroData)
        {
			Player player = new Player();
			if (player != null)
			{
				// A missing key fails here, since a null cannot be unboxed to double.
				player.pid =(int) (double)heroData.rawget("uid");
        		player.token = (string)heroData.rawget("token");
				player.idServer = (int)(double)heroData.rawget("idservice");
				player.wbServer = (int)(double)heroData.rawget("wbid");
				
				player.title.level= (int)(double)heroData.rawget("title");
				player.HeroData = heroData;
				// Unlike the request path, no cards are initialized or teams built; GameClient and
				// mainPlayer are set before the login hook and chat setup.
				GameClient.pid = player.pid;
				GameClient.token = player.token;
				Player.mainPlayer = player;
				PlatformUtils.OnMainPlayerLogin();
				ChatClient.instance.SetupChat();
			}

        }

		public static void CreateMainPlayer(int job, string nickname, System.Action<Player> onResponsed)
		{
			// A positive GameClient.pid blocks creation.
			if (GameClient.pid > 0)
			{
				UnityEngine.Debug.LogError("Can not create MainPlayer, Duplicated!!!");
				return;
			}
			
			WebRequest.Post("player/create",
				delegate(int code,string result)
				{
					// On any failure only a log line is written and the callback is never invoked.
					if (code != 0)
						{
							UnityEngine.Debug.Log("create player error.");
							return;
						}
					
					int pid = (int)JsonHelper.ToObject(result,false)["pid"];
					if (pid <=0)
						{
							UnityEngine.Debug.Log("create player error pid <= 0.");
							return;
						}
					
					// Stored first because RequestMainPlayer refuses to run without a positive
					// GameClient.pid.
					GameClient.pid = pid;
					RequestMainPlayer(onResponsed);
					return;
				},
				"accountId", GameClient.account.id,
				"job", job,
				"nickname", nickname);
		}

		public static void RequestMainPlayer(System.Action<Player> onResponsed = null)
		{
			// Player.mainPlayer stays null until the response succeeds, and remains null if it
			// fails.
			LogoutMainPlayer();

			if (GameClient.pid <= 0)
			{
				UnityEngine.Debug.LogError("Can not query MainPlayer, Non-Pid!!!");
				return;
			}
			
			WebRequest.Post("player/query",
				delegate(int code,string result)
				{
					if (code != 0)
						{
							UnityEngine.Debug.Log("process player error.");	
							return;
						}
					Player player = JsonHelper.ToObject<Player>(result,false);					
					if (player !=null)
					{
						// The callback runs once cards, team and properties are ready, but before
						// the login hook and chat setup.
						Player.mainPlayer = player;
						player.InitWarriorCards();
						player.InitShipCards();
						player.BuildFullTeam();
						player.BuildAllProperty();
						if (onResponsed != null)
							onResponsed(player);
						PlatformUtils.OnMainPlayerLogin();
						ChatClient.instance.SetupChat();
					}
				},
				"pid", GameClient.pid);
        }

		public static void RequestPlayer(int targetPid, System.Action<Player> onResponsed = null)
		{
			// Leaves Player.mainPlayer and GameClient untouched and skips ship cards; a failed
			// request leaves the callback uncalled.
			WebRequest.PostTrivial("player/queryBase",
				delegate(int code,string result)
				{
					if (code != 0)
						{
							UnityEngine.Debug.Log("process player error.");
							return;
						}
					Player player = JsonHelper.ToObject<Player>(result,false);	
					if (player !=null)
					{
						player.InitWarriorCards();
						player.BuildFullTeam();
						player.BuildAllProperty();
						if (onResponsed != null)
							onResponsed(player);
					}
				},
				"targetPid", targetPid);
        }
	}
