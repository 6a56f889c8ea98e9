// Stand-in for the game's web API, for runs and tests on this machine: it answers the one call
// the program makes, GET /characters/{name}/siblings, from the rosters in rosters.json beside it.
// Start: dotnet run --project stubs/LostArkApi -- --urls http://127.0.0.1:5080 --ApiKey test-key
// and point the program at it with LOACHECK_API_URL=http://127.0.0.1:5080.
using System.Text.Json;

LostArkApi.StubServer.Build(args).Run();

namespace LostArkApi
{
    public static class StubServer
    {
        /// <summary>
        /// The server, bound where --urls says. It answers the roster that holds the named
        /// character, null for an unknown name, and 401 unless the bearer key is the --ApiKey it
        /// was started with.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            string apiKey = app.Configuration["ApiKey"] ?? "test-key";
            var rosters = JsonSerializer.Deserialize<List<List<JsonElement>>>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "rosters.json")));
            app.MapGet("/characters/{name}/siblings", (string name, HttpRequest request) =>
            {
                if (request.Headers.Authorization.ToString() != "bearer " + apiKey)
                    return Results.StatusCode(401);
                var roster = rosters.FirstOrDefault(r => r.Any(c => c.GetProperty("CharacterName").GetString() == name));
                return roster == null ? Results.Text("null", "application/json") : Results.Json(roster);
            });
            return app;
        }
    }
}
