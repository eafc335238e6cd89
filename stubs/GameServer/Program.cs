// Stand-in for the game's web server: answers the game's POSTs from a JSON data file kept in memory
// and serves the flag PNGs beside it.
using System;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServer {
	// Starts the server on url (e.g. http://127.0.0.1:5080) with the data file; Dispose or StopAsync ends it.
	public static WebApplication Start(string url, string dataFile) {
		JsonNode data = JsonNode.Parse(File.ReadAllText(dataFile));
		string flags = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "flags");
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		WebApplication app = builder.Build();
		app.Urls.Add(url);
		// One line per request answered.
		app.Use(async (ctx, next) => {
			await next();
			Console.WriteLine(ctx.Request.Method + " " + ctx.Request.Host + ctx.Request.Path + " -> " + ctx.Response.StatusCode);
		});
		app.MapPost("/index.php/{app}/getOverallChallengesData", (HttpRequest r) => {
			lock (data)
				return Json(Ok(new JsonObject { ["challenges"] = Section(data, "challenges"), ["past"] = Section(data, "past"), ["top"] = Section(data, "top") }));
		});
		app.MapPost("/index.php/{app}/updategoals", async (HttpRequest r) => {
			IFormCollection f = await r.ReadFormAsync();
			string side = f["tea"] == "1" ? "sc1" : f["tea"] == "2" ? "sc2" : null;
			int.TryParse(f["goa"], out int goals);
			lock (data) {
				JsonNode m = FindMatch(data, f["cid"]);
				if (m == null || side == null)
					return Json(Ko(m == null ? "unknown cid " + f["cid"] : "tea must be 1 or 2"));
				m[side] = (int)m[side] + goals;
				return Json(Ok(new JsonArray(new JsonObject { ["sc1"] = (int)m["sc1"], ["sc2"] = (int)m["sc2"] })));
			}
		});
		app.MapPost("/index.php/{app}/getad", (HttpRequest r) => {
			lock (data)
				return Json(data["ad"] == null ? Ko("no ad") : Ok(data["ad"].DeepClone()));
		});
		app.MapPost("/index.php/{app}/registerdevice", async (HttpRequest r) => {
			IFormCollection f = await r.ReadFormAsync();
			string line = "did=" + f["did"] + " te1=" + f["te1"] + " te2=" + f["te2"] + " te3=" + f["te3"];
			lock (data) {
				if (data["devices"] == null)
					data["devices"] = new JsonArray();
				data["devices"].AsArray().Add(line);
			}
			Console.WriteLine("registerdevice " + line);
			return Json(Ok(null));
		});
		// Any host: flag requests come through a proxy setting, absolute-form.
		app.MapGet("/{name}.png", (string name) => {
			string file = Path.Combine(flags, name + ".png");
			return File.Exists(file) ? Results.File(File.ReadAllBytes(file), "image/png") : Results.Json(Ko("no flag " + name), statusCode: 404);
		});
		app.Start();
		Console.WriteLine("GameServer on " + url + " with " + dataFile);
		return app;
	}

	static JsonNode Section(JsonNode data, string name) {
		return data[name] == null ? Ko("no " + name) : Ok(data[name].DeepClone());
	}

	// The match with that cid among the competitions' matches and the past challenges.
	static JsonNode FindMatch(JsonNode data, string cid) {
		foreach (JsonNode c in data["challenges"]?.AsArray() ?? new JsonArray())
			foreach (JsonNode m in c["matches"].AsArray())
				if (m["cid"].ToString() == cid) return m;
		foreach (JsonNode m in data["past"]?.AsArray() ?? new JsonArray())
			if (m["cid"].ToString() == cid) return m;
		return null;
	}

	static JsonObject Ok(JsonNode result) {
		return new JsonObject { ["statut"] = "OK", ["result"] = result };
	}

	static JsonObject Ko(string reason) {
		return new JsonObject { ["statut"] = "KO", ["reason"] = reason };
	}

	static IResult Json(JsonNode n) {
		return Results.Text(n.ToJsonString(), "application/json");
	}
}

public static class Program {
	public static void Main(string[] args) {
		IConfiguration c = new ConfigurationBuilder().AddCommandLine(args).Build();
		GameServer.Start(c["urls"] ?? "http://127.0.0.1:5080", c["data"] ?? "data.json").WaitForShutdown();
	}
}
