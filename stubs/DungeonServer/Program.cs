// A stand-in for the game's web service: the server behind Dungeon.RestService, on 127.0.0.1.
// Bodies are DataContract JSON both ways, as the client's DataContractJsonSerializer writes and reads them.
// Start: dotnet run --project stubs/DungeonServer [-- --urls http://127.0.0.1:5080 --data scores.json]
// and point the game at it with DUNGEON_SERVICE_URI=http://127.0.0.1:5080/DungeonAPI.svc
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Dungeon;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
string dataPath = app.Configuration["data"];
var scores = dataPath != null && File.Exists(dataPath) ? Wire.Read<List<Score>>(File.ReadAllBytes(dataPath)) : new List<Score>();
var reports = new List<ReportErrorParams>();
var api = app.MapGroup("/DungeonAPI.svc");

api.MapPost("/SaveScore", async (HttpRequest req) => {
    var p = await Wire.Read<SaveScoreParams>(req);
    var score = new Score { Points = p.points, Name = p.name, Class = p.playerclass, Level = p.level, MaxLevel = p.maxlevel,
        Reason = Enum.Parse<GameEndReason>(p.reason), Version = p.version, PlatformId = p.platform, Turns = p.turns,
        KillCount = p.killcount, Achievements1 = p.achievements1, Achievements2 = p.achievements2, KilledBy = p.killedby,
        MonsterDescription = p.monsterdescription, PlayerStatus = p.playerstatus, SS = p.ss,
        // The client sends Score.Date (UTC) as DateTime.ToString() in its current culture.
        Date = DateTime.TryParse(p.date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var d) ? d : DateTime.UtcNow };
    lock (scores) {
        scores.Add(score);
        if (dataPath != null) File.WriteAllBytes(dataPath, Wire.Bytes(scores));
    }
    return Results.Ok();
});

// The body is the bare number (int)RestService.ScoresType; the client numbers the entries in the order sent.
api.MapPost("/GetScores", async (HttpRequest req) => {
    var type = (RestService.ScoresType)await Wire.Read<int>(req);
    List<Score> list;
    lock (scores) list = (type switch {
        RestService.ScoresType.All => scores.OrderBy(s => s),
        RestService.ScoresType.ScoresRecent => scores.OrderByDescending(s => s.Date),
        // The fastest escapes: fewest turns first.
        RestService.ScoresType.Fastest => scores.Where(s => s.Reason == GameEndReason.Escape).OrderBy(s => s.Turns).ThenBy(s => s.Date),
        // ScoresType numbers the classes 1..5; Score.Class is the PlayerClassTable index (Fighter, Mage, Paladin, Priest, Ranger).
        >= RestService.ScoresType.Fighter and <= RestService.ScoresType.Priest => scores.Where(s => s.Class == new[] { 0, 1, 2, 4, 3 }[(int)type - 1]).OrderBy(s => s),
        _ => Enumerable.Empty<Score>() }).ToList();
    return Wire.Result(new GetScoresResult { Scores = list });
});

api.MapPost("/ReportError", async (HttpRequest req) => {
    var p = await Wire.Read<ReportErrorParams>(req);
    lock (reports) reports.Add(p);
    Console.WriteLine("ReportError from {0} ({1}, {2}): {3}\n{4}\n{5}\n{6}", p.name, p.platform, p.versionStartedOn, p.title, p.details, p.stack, p.crashlog);
    return Results.Ok();
});

// The unlock check: no code unlocks anything here.
api.MapPost("/UseCode", () => Wire.Result(RestService.UnlockCodeType.None.ToString()));

app.Run();

static class Wire {
    public static T Read<T>(byte[] body) => (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(body));
    public static async Task<T> Read<T>(HttpRequest req) {
        var ms = new MemoryStream();
        await req.Body.CopyToAsync(ms);
        return Read<T>(ms.ToArray());
    }
    public static byte[] Bytes<T>(T obj) {
        var ms = new MemoryStream();
        new DataContractJsonSerializer(typeof(T)).WriteObject(ms, obj);
        return ms.ToArray();
    }
    public static IResult Result<T>(T obj) => Results.Bytes(Bytes(obj), "application/json; charset=utf-8");
}

// The client's request bodies (RestService's private parameter classes), member for member.
public class SaveScoreParams {
    public int points, playerclass, level, maxlevel, turns, killcount, achievements1, achievements2, ss;
    public string name, date, reason, version, platform, killedby, monsterdescription, playerstatus;
}
public class ReportErrorParams {
    public string name, versionStartedOn, platform, title, details, crashlog, stack;
    public int minorversion;
    public bool premium, trial;
}

// The wrapped result, named as the client's GetScoresResult reads it.
[DataContract] class GetScoresResult { [DataMember(Name = "GetScoresResult")] public List<Score> Scores; }
