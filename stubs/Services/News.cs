// Stand-in for the news service at data.newsfeed.example/adinews/<category>/<page or id>.html:
// pages of five items from Data/news.json ({category: [items]}), or one article by its id. Ids
// are eight digits, so they never meet a page number.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Services
{
    static class News
    {
        const int PageSize = 5;

        /// <summary>
        /// A page: {l1: [{n1 id, n2 title, n3 time, n4 picture, n5 summary}], l2 page, l3 page count}.
        /// An article: {c1 title, c2 long title, c3 picture, c4 time, c5 summary, c6 HTML body,
        /// c7 source, c8 author}.
        /// </summary>
        public static string ListOrArticle(Call call)
        {
            var items = JsonNode.Parse(File.ReadAllText(Path.Combine(Server.DataFiles, "news.json")))[call.Path[0]]?.AsArray().ToList() ?? new System.Collections.Generic.List<JsonNode>();
            string name = Path.GetFileNameWithoutExtension(call.Path[1]);
            var item = items.FirstOrDefault(i => (string)i["id"] == name);
            if (item != null)
            {
                return Server.Json(new JsonObject
                {
                    ["c1"] = (string)item["title"], ["c2"] = (string)item["longTitle"], ["c3"] = (string)item["pic"], ["c4"] = (string)item["time"],
                    ["c5"] = (string)item["summary"], ["c6"] = (string)item["body"], ["c7"] = (string)item["source"], ["c8"] = (string)item["author"]
                });
            }
            int page;
            int.TryParse(name, out page);
            var list = new JsonArray();
            foreach (var i in items.Skip((page - 1) * PageSize).Take(page > 0 ? PageSize : 0))
            {
                list.Add(new JsonObject { ["n1"] = (string)i["id"], ["n2"] = (string)i["title"], ["n3"] = (string)i["time"], ["n4"] = (string)i["pic"], ["n5"] = (string)i["summary"] });
            }
            return Server.Json(new JsonObject { ["l1"] = list, ["l2"] = page.ToString(), ["l3"] = ((items.Count + PageSize - 1) / PageSize).ToString() });
        }
    }
}
