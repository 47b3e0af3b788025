// Stand-in for the game server's player endpoints: player/*, wing/*, tournament/*, clubstage/enter,
// clubstage/quit, gve/quit. The players and the club stages' bosses live in memory; a request's
// account is the one whose login token it carries.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class GameRoutes
    {
        public const int NotSignedIn = 10003, PlayerExists = 10004, NoSuchPlayer = 10005, NotEnoughDiamond = 11001,
            WingMaxLevel = 15003, WingMaxRank = 15004, WingFusing = 15010, NoFreeEntry = 17001, NoFight = 17002, NoClubStage = 18001;
        public const int PayedEnterCost = 20, FreeEntries = 5, WingMaxLevelValue = 5, WingMaxRankValue = 3, FuseSeconds = 3600;

        class Fuse { public DateTime until; }
        class Fight { public long rival; }

        /// <summary>The players by pid, each as the JSON the client reads.</summary>
        public readonly Dictionary<long, JsonData> Players = new Dictionary<long, JsonData>();
        readonly Dictionary<long, int> freeEntries = new Dictionary<long, int>();
        readonly Dictionary<long, Fight> fights = new Dictionary<long, Fight>();
        readonly Dictionary<long, Fuse> fuses = new Dictionary<long, Fuse>();
        /// <summary>Where each player walks to in the city, by pid.</summary>
        public readonly Dictionary<long, JsonData> Walks = new Dictionary<long, JsonData>();
        long nextPid = 10001;
        /// <summary>The boss each club stage holds, by stage entry: its creature, where it stands, its id, its stats' entry, its agro radius and its hp.</summary>
        public readonly Dictionary<int, JsonData> ClubBosses = new Dictionary<int, JsonData>
        {
            [900001] = JsonMapper.ToObject("{\"creatureEntry\":3002,\"x\":4,\"y\":0,\"z\":0,\"angle\":0,\"id\":77,\"combatPropId\":3002,\"agroRadius\":6,\"maxHp\":1000,\"curHp\":1000}"),
        };

        public static GameRoutes Register(Server server)
        {
            var g = new GameRoutes();
            server.Route("player/create", g.Create);
            server.Route("player/query", g.Query);
            server.Route("player/queryBase", g.QueryBase);
            server.Route("wing/getInfo", r => g.Signed(r, p => p["wingCard"]));
            server.Route("wing/upgradeLevel", r => g.Signed(r, p => g.UpgradeWingLevel(p, r.Body)));
            server.Route("wing/upgradeRank", r => g.Signed(r, p => g.UpgradeWingRank(p, r.Body)));
            server.Route("wing/fuseState", r => g.Signed(r, p => g.FuseState(Pid(p))));
            server.Route("wing/startFuse", r => g.Signed(r, p => g.StartFuse(Pid(p))));
            server.Route("tournament/enter", r => g.Signed(r, p => g.Enter(p, r.Body, false)));
            server.Route("tournament/payedEnter", r => g.Signed(r, p => g.Enter(p, r.Body, true)));
            server.Route("tournament/finish", r => g.Signed(r, p => g.Finish(p, r.Body)));
            server.Route("player/walk", r => g.Signed(r, p => g.Walk(Pid(p), r.Body)));
            server.Route("player/queryPassers", r => g.Signed(r, p => g.Passers(Pid(p), r.Body)));
            server.Route("clubstage/enter", r => g.Signed(r, p => g.ClubStageBoss(p, r.Body)));
            server.Route("clubstage/quit", r => g.Signed(r, p => Quit(p, r.Body)));
            server.Route("gve/quit", r => g.Signed(r, p => Quit(p, r.Body)));
            return g;
        }

        static JsonData Ok(JsonData data) { var d = Server.Obj(); d["code"] = 0; d["data"] = data; return d; }
        static long Pid(JsonData player) => (long)(int)player["uid"];
        static double Num(JsonData body, string key) => body.ContainsKey(key) && body[key].IsDouble ? (double)body[key] : Int(body, key);
        static string Str(JsonData body, string key) => body.ContainsKey(key) && body[key] != null && body[key].IsString && ((string)body[key]).Length > 0 ? (string)body[key] : null;
        static int Int(JsonData body, string key) => body.ContainsKey(key) && body[key].IsInt ? (int)body[key] : body.ContainsKey(key) && body[key].IsBoolean ? ((bool)body[key] ? 1 : 0) : 0;

        /// <summary>Runs handler with the caller's player; a JsonData with a "code" from it is an error answer.</summary>
        JsonData Signed(Server.Request r, Func<JsonData, JsonData> handler)
        {
            if (r.Account == null) return Server.Error(NotSignedIn, "not signed in");
            if (!Players.TryGetValue(r.Account.pid, out JsonData player)) return Server.Error(NoSuchPlayer, "no player");
            JsonData answer = handler(player);
            return answer != null && answer.IsObject && answer.ContainsKey("code") ? answer : Ok(answer);
        }

        /// <summary>The account's player, named by the nickname (else the account), with the first hero of the chosen job (entry 100 + job) and a fleet of two ships.</summary>
        JsonData Create(Server.Request r)
        {
            if (r.Account == null) return Server.Error(NotSignedIn, "not signed in");
            if (r.Account.pid != 0) return Server.Error(PlayerExists, "the account has a player");
            int job = Math.Max(1, Int(r.Body, "job"));
            long pid = nextPid++;
            var p = Server.Obj();
            p["uid"] = (int)pid; p["name"] = Str(r.Body, "nickname") ?? r.Account.uid; p["icon"] = job; p["level"] = 1; p["exp"] = 0; p["viplv"] = 0;
            p["clubname"] = ""; p["createTime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var points = Server.Obj(); points["0"] = 100; points["1"] = 1000; points["2"] = 0; points["3"] = 0;
            p["points"] = points;
            var teams = new JsonData(); teams.Add(100 + job);
            p["teams"] = teams;
            var hero = Server.Obj(); hero["entry"] = 100 + job; hero["level"] = 1; hero["quality"] = 1; hero["stars"] = 1;
            var warriors = new JsonData(); warriors.Add(hero);
            p["warriors"] = warriors;
            // The fleet: a melee ship (11) under captain 101 and a ranged one (12) under captain 102.
            p["ships"] = JsonMapper.ToObject("[{\"entry\":11,\"pid\":1,\"level\":1,\"captainCard\":{\"entry\":101}},{\"entry\":12,\"pid\":2,\"level\":1,\"captainCard\":{\"entry\":102}}]");
            var title = Server.Obj(); title["level"] = 1; title["exp"] = 0;
            p["title"] = title;
            var wing = Server.Obj(); wing["rank"] = 1; wing["level"] = 1; var bless = Server.Obj(); bless["value"] = 0; wing["blessPoint"] = bless;
            p["wingCard"] = wing;
            Players[pid] = p;
            r.Account.pid = pid;
            var data = Server.Obj(); data["pid"] = (int)pid;
            return Ok(data);
        }

        /// <summary>The whole player, for its own account only.</summary>
        JsonData Query(Server.Request r)
        {
            if (r.Account == null) return Server.Error(NotSignedIn, "not signed in");
            long pid = Int(r.Body, "pid");
            if (pid != r.Account.pid || !Players.TryGetValue(pid, out JsonData p)) return Server.Error(NoSuchPlayer, "no such player");
            return Ok(p);
        }

        /// <summary>Another player as others see it: no points.</summary>
        JsonData QueryBase(Server.Request r)
        {
            if (r.Account == null) return Server.Error(NotSignedIn, "not signed in");
            if (!Players.TryGetValue(Int(r.Body, "targetPid"), out JsonData p)) return Server.Error(NoSuchPlayer, "no such player");
            return Ok(Public(p));
        }

        static JsonData Public(JsonData p)
        {
            var d = Server.Obj();
            foreach (string key in p.Keys)
                if (key != "points") d[key] = p[key];
            return d;
        }

        JsonData UpgradeWingLevel(JsonData p, JsonData body)
        {
            JsonData wing = p["wingCard"];
            int level = (int)wing["level"];
            if (level >= WingMaxLevelValue) return Server.Error(WingMaxLevel, "top level");
            wing["level"] = Math.Min(WingMaxLevelValue, level + (Int(body, "isContinue") != 0 ? 2 : 1));
            var d = Server.Obj(); d["level"] = wing["level"];
            return d;
        }

        /// <summary>The client's roll (isRankUp) decides; a miss adds 10 bless points per item fed.</summary>
        JsonData UpgradeWingRank(JsonData p, JsonData body)
        {
            JsonData wing = p["wingCard"];
            if ((int)wing["rank"] >= WingMaxRankValue) return Server.Error(WingMaxRank, "top rank");
            bool up = Int(body, "isRankUp") != 0;
            int bless = up ? 0 : (int)wing["blessPoint"]["value"] + 10 * Math.Max(1, Int(body, "count"));
            if (up) wing["rank"] = (int)wing["rank"] + 1;
            wing["blessPoint"]["value"] = bless;
            var d = Server.Obj(); d["isRankUp"] = up; var b = Server.Obj(); b["value"] = bless; d["blessPoint"] = b;
            return d;
        }

        JsonData FuseState(long pid)
        {
            int left = fuses.TryGetValue(pid, out Fuse f) ? (int)Math.Ceiling(Math.Max(0, (f.until - DateTime.UtcNow).TotalSeconds)) : 0;
            var d = Server.Obj(); var cd = Server.Obj(); cd["seconds"] = left; d["cooldown"] = cd; d["totalSeconds"] = left > 0 ? FuseSeconds : 0;
            return d;
        }

        JsonData StartFuse(long pid)
        {
            if (fuses.TryGetValue(pid, out Fuse f) && f.until > DateTime.UtcNow) return Server.Error(WingFusing, "fusing");
            fuses[pid] = new Fuse { until = DateTime.UtcNow.AddSeconds(FuseSeconds) };
            return FuseState(pid);
        }

        /// <summary>A free entry uses one of the day's five; a paid one costs diamonds. The rival comes back as a player.</summary>
        JsonData Enter(JsonData p, JsonData body, bool payed)
        {
            long pid = Pid(p);
            if (!Players.TryGetValue(Int(body, "rival"), out JsonData rival) || Pid(rival) == pid) return Server.Error(NoSuchPlayer, "no such rival");
            int diamond = -1;
            if (payed)
            {
                diamond = (int)p["points"]["0"];
                if (diamond < PayedEnterCost) return Server.Error(NotEnoughDiamond, "not enough diamonds");
                p["points"]["0"] = diamond -= PayedEnterCost;
            }
            else
            {
                int left = freeEntries.TryGetValue(pid, out int n) ? n : FreeEntries;
                if (left <= 0) return Server.Error(NoFreeEntry, "no free entries left");
                freeEntries[pid] = left - 1;
            }
            fights[pid] = new Fight { rival = Pid(rival) };
            var d = Server.Obj(); d["rival"] = Public(rival); d["diamond"] = diamond;
            return d;
        }

        /// <summary>Ends the fight begun against that rival: a win gives 10 diamonds and 20 fame, a loss 5 fame.</summary>
        JsonData Finish(JsonData p, JsonData body)
        {
            long pid = Pid(p);
            if (!fights.TryGetValue(pid, out Fight fight) || fight.rival != Int(body, "rival")) return Server.Error(NoFight, "no such fight");
            fights.Remove(pid);
            bool win = Int(body, "isWin") != 0;
            int awardDiamond = win ? 10 : 0, awardFame = win ? 20 : 5;
            p["points"]["0"] = (int)p["points"]["0"] + awardDiamond;
            p["points"]["2"] = (int)p["points"]["2"] + awardFame;
            var d = Server.Obj(); d["awardDiamond"] = awardDiamond; d["awardFame"] = awardFame;
            return d;
        }

        /// <summary>The point the player walks to is kept, and given back.</summary>
        JsonData Walk(long pid, JsonData body)
        {
            var d = Server.Obj(); d["x"] = Num(body, "x"); d["y"] = Num(body, "y"); d["z"] = Num(body, "z");
            return Walks[pid] = d;
        }

        /// <summary>Up to amount pids of the other players, none of those in the filter (a comma list), newest first.</summary>
        JsonData Passers(long pid, JsonData body)
        {
            var filter = (body.ContainsKey("filter") && body["filter"].IsString ? (string)body["filter"] : "").Split(',');
            var d = Server.Arr();
            foreach (long other in Players.Keys.OrderByDescending(k => k))
                if (other != pid && Array.IndexOf(filter, other.ToString()) < 0 && d.Count < Int(body, "amount")) d.Add((int)other);
            return d;
        }

        /// <summary>The player enters a club stage: only its own pid may; the answer is the stage's boss.</summary>
        JsonData ClubStageBoss(JsonData p, JsonData body)
        {
            if (Int(body, "pid") != Pid(p)) return Server.Error(NoSuchPlayer, "not this player");
            return ClubBosses.TryGetValue(Int(body, "stage"), out JsonData boss) ? boss : Server.Error(NoClubStage, "no such club stage");
        }

        /// <summary>The player leaves the club stage or the GvE fight: only its own pid may.</summary>
        static JsonData Quit(JsonData p, JsonData body)
        {
            if (Int(body, "pid") != Pid(p)) return Server.Error(NoSuchPlayer, "not this player");
            var d = Server.Obj(); d["pid"] = (int)Pid(p);
            return d;
        }
    }
}
