// Stand-in for the Facebook SDK's Graph API calls (FB.API, FBResult, Util). Nothing is sent: the
// scores live in a local JSON table, the file named by the environment variable FB_SCORE_TABLE,
// as a list of entries {"id", "name", "score"}; pictures are blank 128x128 textures.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum HttpMethod { GET, POST }

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text;
	public string Error;
	public Texture2D Texture;
}

/// <summary>
/// A score entry of the SDK's helpers; the game keeps one per leaderboard row.
/// </summary>
public class FBScore { }

public static class FB
{
	public class ScoreEntry
	{
		public string id { get; set; }
		public string name { get; set; }
		public int score { get; set; }
	}

	static string Table { get { return System.Environment.GetEnvironmentVariable("FB_SCORE_TABLE"); } }

	static List<ScoreEntry> Load()
	{
		return string.IsNullOrEmpty(Table) || !File.Exists(Table) ? new List<ScoreEntry>() : JsonSerializer.Deserialize<List<ScoreEntry>>(File.ReadAllText(Table));
	}

	/// <summary>
	/// GET /app/scores lists the table by score; POST /me/scores with a "score" field writes the
	/// logged-in user's entry; GET /ID/picture answers a blank texture; anything else an error.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		var result = new FBResult();
		SPFacebook fb = SA_Singleton<SPFacebook>.instance;
		if (!fb.IsLoggedIn)
		{
			result.Error = "Not logged in";
		}
		else if (method == HttpMethod.GET && query.StartsWith("/app/scores"))
		{
			var data = Load().OrderByDescending(e => e.score).Select(e => new { user = new { e.id, e.name }, e.score });
			result.Text = JsonSerializer.Serialize(new { data });
		}
		else if (method == HttpMethod.POST && query == "/me/scores" && formData != null && formData.ContainsKey("score"))
		{
			List<ScoreEntry> table = Load();
			ScoreEntry me = table.Find(e => e.id == fb.UserId);
			if (me == null)
				table.Add(me = new ScoreEntry { id = fb.UserId, name = fb.UserId });
			me.score = int.Parse(formData["score"]);
			File.WriteAllText(Table, JsonSerializer.Serialize(table));
			result.Text = "true";
		}
		else if (method == HttpMethod.GET && query.Contains("/picture"))
		{
			result.Texture = new Texture2D(128, 128);
		}
		else
		{
			result.Error = "Unknown query " + query;
		}
		callback?.Invoke(result);
	}
}

public static class Util
{
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null)
	{
		return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
	}

	/// <summary>
	/// The "data" list of a scores answer, each entry a dictionary, "user" a nested one.
	/// </summary>
	public static List<object> DeserializeScores(string response)
	{
		using (JsonDocument doc = JsonDocument.Parse(response))
			return (List<object>)ToObject(doc.RootElement.GetProperty("data"));
	}

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
			case JsonValueKind.Array:
				return e.EnumerateArray().Select(ToObject).ToList();
			case JsonValueKind.Number:
				return e.GetInt64();
			case JsonValueKind.String:
				return e.GetString();
			default:
				return null;
		}
	}
}
