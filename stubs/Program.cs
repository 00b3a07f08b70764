// Stand-in for the kintone REST API (stubs/): a small in-memory replacement of the part that
// src/Kintone.cs calls — GET app/form/fields.json, GET records.json, POST and PUT record.json —
// loaded at start from kintone.json. It serves any path that has /k/v1/ or /k/guest/{space}/v1/
// before the endpoint, so the program reaches it with the domain "localhost:8443/demo".
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var data = JsonNode.Parse(File.ReadAllText("kintone.json"));
var user = data["user"];
string userPw64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(user["code"] + ":" + user["password"]));
string[][] systemFields = { ["レコード番号", "RECORD_NUMBER"], ["作成者", "CREATOR"], ["作成日時", "CREATED_TIME"], ["更新者", "MODIFIER"], ["更新日時", "UPDATED_TIME"] };
var apps = new Dictionary<string, App>();

foreach (var a in data["apps"].AsArray())
{
    var app = new App { Space = (int?)a["space"], Token = (string)a["token"] };
    foreach (var f in a["fields"].AsArray()) app.Fields[(string)f["code"]] = f.DeepClone();
    foreach (var s in systemFields) app.Fields[s[0]] = new JsonObject { ["type"] = s[1], ["code"] = s[0], ["label"] = s[0] };
    foreach (var r in a["records"]?.AsArray() ?? new JsonArray()) Add(app, r.AsObject());
    // "generate": N adds N records whose first field holds their number (for the paging of records.json)
    for (int i = 1; i <= ((int?)a["generate"] ?? 0); i++) Add(app, new JsonObject { [(string)a["fields"][0]["code"]] = i.ToString() });
    apps[a["id"].ToString()] = app;
}

var web = WebApplication.Create(args);
web.Map("{**path}", async (HttpContext ctx) =>
{
    var req = ctx.Request;
    string text = await new StreamReader(req.Body).ReadToEndAsync();
    var body = text == "" ? new JsonObject() : JsonNode.Parse(text).AsObject();
    var m = Regex.Match(req.Path.Value, "/k/(?:guest/(\\d+)/)?v1/(.+)$");
    if (!m.Success) return Error(404, "CB_NO01", "指定したAPIが見つかりません。");
    string appId = req.Query["app"].FirstOrDefault() ?? body["app"]?.ToString() ?? "";
    lock (apps)
    {
        if (!apps.TryGetValue(appId, out var app)) return Error(404, "GAIA_AP01", $"指定したアプリ（id: {appId}）が見つかりません。");
        if ((m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : (int?)null) != app.Space)
            return Error(400, "GAIA_IL23", "ゲストスペース内のアプリには、ゲストスペースのURLでアクセスしてください。");
        if (req.Headers["X-Cybozu-API-Token"] != app.Token && req.Headers["X-Cybozu-Authorization"] != userPw64)
            return Error(401, "CB_WA01", "ユーザーのパスワード認証に失敗しました。");

        switch (req.Method + " " + m.Groups[2].Value)
        {
            case "GET app/form/fields.json":
                return Results.Json(new JsonObject { ["revision"] = "1", ["properties"] = app.Fields.DeepClone() });
            case "GET records.json":
                // The query string is read only for limit and offset in this stub. Conditions and
                // order by are ignored, so pages come back in insertion order, unlike kintone,
                // which filters and sorts by them.
                string query = req.Query["query"].FirstOrDefault() ?? "";
                var limit = Regex.Match(query, "limit\\s+(\\d+)");
                var offset = Regex.Match(query, "offset\\s+(\\d+)");
                int l = limit.Success ? int.Parse(limit.Groups[1].Value) : 100;
                if (l > 500) return Error(400, "CB_VA01", "limitには500以下の値を指定してください。");
                var page = app.Records.Skip(offset.Success ? int.Parse(offset.Groups[1].Value) : 0).Take(l);
                return Results.Json(new JsonObject
                {
                    ["records"] = new JsonArray(page.Select(r => r.DeepClone()).ToArray()),
                    ["totalCount"] = req.Query["totalCount"] == "true" ? app.Records.Count.ToString() : null,
                });
            case "POST record.json":
                var values = new JsonObject();
                foreach (var p in body["record"]?.AsObject() ?? new JsonObject()) values[p.Key] = p.Value["value"]?.DeepClone();
                foreach (var f in app.Fields.Where(f => (bool?)f.Value["unique"] == true && values[f.Key] != null))
                {
                    if (app.Records.Any(r => r[f.Key]["value"].ToString() == values[f.Key].ToString()))
                        return Results.Json(new JsonObject
                        {
                            ["code"] = "CB_VA01",
                            ["message"] = "入力内容が正しくありません。",
                            ["errors"] = new JsonObject { [$"record.{f.Key}.value"] = new JsonObject { ["messages"] = new JsonArray("値がほかのレコードと重複しています。") } },
                        }, statusCode: 400);
                }
                var added = Add(app, values);
                return Results.Json(new JsonObject { ["id"] = added["$id"]["value"].ToString(), ["revision"] = "1" });
            case "PUT record.json":
                // This stub ignores a revision in the body and accepts any field as updateKey.
                // Kintone rejects a revision that does not match, and it requires the updateKey
                // field to prohibit duplicate values.
                var key = body["updateKey"];
                var rec = key == null
                    ? app.Records.FirstOrDefault(r => r["$id"]["value"].ToString() == body["id"]?.ToString())
                    : app.Records.FirstOrDefault(r => r[(string)key["field"]]?["value"]?.ToString() == key["value"]?.ToString());
                if (rec == null) return Error(404, "GAIA_RE01", "指定したレコードが見つかりません。");
                foreach (var p in body["record"]?.AsObject() ?? new JsonObject())
                    if (rec[p.Key] != null) rec[p.Key]["value"] = p.Value["value"]?.DeepClone();
                string revision = (int.Parse(rec["$revision"]["value"].ToString()) + 1).ToString();
                rec["$revision"]["value"] = revision;
                rec["更新日時"]["value"] = Now();
                rec["更新者"]["value"] = Who();
                return Results.Json(new JsonObject { ["revision"] = revision });
            default:
                return Error(404, "CB_NO01", "指定したAPIが見つかりません。");
        }
    }
});
web.Run();

// The signed-in user as CREATOR/MODIFIER hold it, and the time as CREATED_TIME/UPDATED_TIME hold it.
JsonObject Who() => new JsonObject { ["code"] = (string)user["code"], ["name"] = (string)user["name"] };
string Now() => DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");

IResult Error(int status, string code, string message) =>
    Results.Json(new JsonObject { ["code"] = code, ["id"] = Guid.NewGuid().ToString("N"), ["message"] = message }, statusCode: status);

// Builds a record in kintone's shape from plain values: every field {"type","value"}, plus $id and $revision.
JsonObject Add(App app, JsonObject values)
{
    string id = (app.Records.Count + 1).ToString();
    string now = Now();
    var rec = new JsonObject
    {
        ["$id"] = new JsonObject { ["type"] = "__ID__", ["value"] = id },
        ["$revision"] = new JsonObject { ["type"] = "__REVISION__", ["value"] = "1" },
    };
    foreach (var f in app.Fields)
    {
        string type = (string)f.Value["type"];
        rec[f.Key] = new JsonObject
        {
            ["type"] = type,
            ["value"] = type switch
            {
                "RECORD_NUMBER" => id,
                "CREATOR" or "MODIFIER" => Who(),
                "CREATED_TIME" or "UPDATED_TIME" => now,
                "FILE" => values[f.Key]?.DeepClone() ?? new JsonArray(),
                _ => values[f.Key]?.DeepClone() ?? "",
            },
        };
    }
    app.Records.Add(rec);
    return rec;
}

class App
{
    public int? Space;
    public string Token;
    public JsonObject Fields = new();
    public List<JsonObject> Records = new();
}
