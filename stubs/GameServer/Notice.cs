// Stand-in for the game's notice server: the notices it holds, as the post panel reads them.
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public class NoticeBoard
    {
        public class Notice { public string title = "", text = "", texName = ""; public int bNew, bHot, texId; }

        public readonly List<Notice> List = new List<Notice>();
        public string WelcomeText = "";

        /// <summary>{"list":[{title, bNew, bHot, text, texId, texName}...], "weltext"}.</summary>
        public JsonData ToJson()
        {
            var d = new JsonData();
            JsonData list = Server.Arr();
            lock (List)
            {
                foreach (Notice n in List)
                {
                    var e = new JsonData();
                    e["title"] = n.title; e["bNew"] = n.bNew; e["bHot"] = n.bHot;
                    e["text"] = n.text; e["texId"] = n.texId; e["texName"] = n.texName;
                    list.Add(e);
                }
            }
            d["list"] = list;
            d["weltext"] = WelcomeText;
            return d;
        }
    }
}
