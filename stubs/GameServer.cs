// Stand-in for the game's server, which is not rebuilt: it keeps the growth fund state from
// stubs/GrowthFund.json and answers at once.
using System;
using System.IO;
using LitJson;
using UnityEngine;

public class GameServer
{
    public static GameServer Instance = new GameServer();

    public readonly JsonData state = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "GrowthFund.json")));

    public class Response
    {
        public bool Success;
        public JsonData Data;
    }

    public void Request(string url, WWWForm form, Action<Response> callback)
    {
        var res = new Response();
        switch (url)
        {
            case "activityNewLevelAward.php?do=Default":
                // A fresh copy: JsonData.ToJson() keeps its first answer.
                var copy = new JsonWriter();
                state.ToJson(copy);
                res.Success = true;
                res.Data = JsonMapper.ToObject(copy.ToString());
                break;
            case "activityNewLevelAward.php?do=GetUserLevelAward":
                res.Data = Claim(form.fields["receiveAll"] == "1" ? null : form.fields["level"]);
                res.Success = res.Data.Count > 0;
                break;
        }
        callback(res);
    }

    // Claims every reached level's rewards, or the given level's: premium ones with the pass.
    private JsonData Claim(string level)
    {
        var given = new JsonData();
        given.SetJsonType(JsonType.Array);
        var award = state["Award"];
        for (int i = 0; i < award["NormalAward"].Count; i++)
        {
            var lv = award["NormalAward"][i]["Level"].ToString();
            if (int.Parse(lv) > UserData.Instance.Info.Level || (level != null && level != lv))
                continue;
            Give(award["NormalAward"][i], given);
            if (state["SeniorAwardStatus"].ToString() == "1")
                Give(award["SeniorAward"][i], given);
        }
        return given;
    }

    private static void Give(JsonData row, JsonData given)
    {
        if (row["Get"].ToString() == "1")
            return;
        row["Get"] = 1;
        for (int i = 0; i < row["Award"].Count; i++)
            given.Add(row["Award"][i]);
    }
}
