// Stand-in for the game's save and rank server at api.game-backend.example: in memory, on 127.0.0.1 (--urls).
// Every call is a form post with fields key and value; the answer is JSON.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class GameServerApp
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(args);
        WebApplication app = builder.Build();
        // user id -> field -> stored JSON text (objects and arrays as their JSON text)
        var users = new ConcurrentDictionary<string, ConcurrentDictionary<string, JsonNode>>();

        app.MapPost("/v1/games/setjfsn", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            ConcurrentDictionary<string, JsonNode> fields = users.GetOrAdd(form["key"].ToString(), _ => new ConcurrentDictionary<string, JsonNode>());
            foreach (KeyValuePair<string, JsonNode> field in JsonNode.Parse(form["value"].ToString()).AsObject())
                fields[field.Key] = field.Value is JsonObject || field.Value is JsonArray ? JsonValue.Create(field.Value.ToJsonString()) : field.Value?.DeepClone();
            return Results.Text("{\"code\":0}", "application/json");
        });

        app.MapPost("/v1/games/getjfsn", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            var data = new JsonObject();
            if (users.TryGetValue(form["key"].ToString(), out ConcurrentDictionary<string, JsonNode> fields))
                foreach (string name in form["value"].ToString().Split(','))
                    if (fields.TryGetValue(name.Trim(), out JsonNode value)) data[name.Trim()] = value?.DeepClone();
            return Results.Text(new JsonObject { ["code"] = 0, ["data"] = data }.ToJsonString(), "application/json");
        });

        app.MapPost("/v1/games/getjfsnphb", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            string field = form["key"].ToString().Split('.').Last();
            int score = int.Parse(form["value"].ToString());
            int higher = users.Values.Count(u => u.TryGetValue(field, out JsonNode v) && v != null && int.Parse(v.ToString()) > score);
            return Results.Text(new JsonObject { ["code"] = 0, ["data"] = higher + 1 }.ToJsonString(), "application/json");
        });
        return app;
    }
}
