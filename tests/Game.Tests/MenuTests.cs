/*
 * Runs the main menu scene in child processes, clicking buttons by name and checking the UI that
 * show prints. Some tests share one save folder so state left by the game scene carries over.
 * Others pass services in through environment variables: a JSON score table file and user name for
 * the logged-in leaderboard, and a notice image URL that is served by a local HttpListener or
 * points at a missing file. The sync test keeps one Game across several Type calls, so the same
 * process sees the score table change between them.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// The main menu's jobs: tutorial, collection screen, back key, leaderboards, notice.
/// </summary>
public class MenuTests
{
	[Fact]
	public void TutorialPagesThroughAndCloses()
	{
		string output = Game.Run("1 Main Menu", "wait 0.1\nshow Tutorial Panel\nclick Next\nclick Next\nshow Tutorial Panel\nclick Next\nwait 0.1\nshow Canvas");
		string[] shown = output.Split("timeScale 1");

		Assert.Contains("text \"Walk\"", shown[1]);
		Assert.Contains("image Tutorial 1", shown[1]);
		Assert.Contains("text \"Power\"", shown[2]);
		Assert.Contains("text \"OK\"", shown[2]);
		Assert.DoesNotContain("Tutorial Panel", shown[3]);
		Assert.Contains("  Main (", shown[3]);
	}

	[Fact]
	public void CollectionListsUnlockedAndLockedItemsAndClearsNewMarks()
	{
		string save = Game.NewFolder();
		// The game scene runs first in the same save folder and collects a coin, unlocking the one
		// item that the collection then lists as new.
		Game.Run("2 Game", "wait 0.6", save: save);
		string output = Game.Run("1 Main Menu", "wait 0.1\nclick Collection\nwait 0.1\nshow Grid\nclick Locked\nwait 0.1\nshow Grid\nclick Close\nclick Collection\nwait 0.1\nshow Grid\nsave 52026_newitem", save: save);
		string[] shown = output.Split("timeScale 1");

		Assert.Contains("Name (0.00, 0.00, 0.00) text \"Coin Run 1\"", shown[1]);
		Assert.Contains("text \"NEW\"", shown[1]);
		// Split returns one more piece than there are matches, so 2 means exactly one unlocked
		// item, and 51 in the next assertion means fifty locked ones.
		Assert.Equal(2, shown[1].Split("Item(Clone)").Length);
		Assert.Equal(51, shown[2].Split("Locked Item(Clone)").Length);
		Assert.Contains("text \"Collect 10 coins in one run\"", shown[2]);
		Assert.DoesNotContain("Coin Run 1", shown[2]);
		Assert.DoesNotContain("NEW", shown[3]);
		// A saved 52026_newitem of 0 shows that reopening the collection cleared the new mark.
		Assert.Equal(0, Game.Saved(output, "52026_newitem"));
	}

	[Fact]
	public void BackKeyClicksItsPairedButton()
	{
		string output = Game.Run("1 Main Menu", "wait 0.1\nkey Escape\nshow");

		Assert.Contains("Back: back button", output);
		Assert.DoesNotContain("timeScale", output);
	}

	[Fact]
	public void LeaderboardLoggedOutShowsTheStoredBestAndAFailedLoginShowsLoginAgain()
	{
		string output = Game.Run("1 Main Menu", "wait 0.1\nclick Leaderboard\nwait 0.1\nshow Not Login\nclick Login\nshow Leaderboard Panel");

		// With no score table in the environment, the logged-out panel shows the stored best,
		// which is 0 in a fresh save folder.
		Assert.Contains("My Score (0.00, 0.00, 0.00) text \"0\"", output);
		Assert.Contains("Failed to log in", output);
		// Only the text after the failure message is checked, so the loading text must be gone and
		// the Login button back once the login has failed.
		Assert.DoesNotContain("Loading", output.Split("Failed to log in")[1]);
		Assert.Contains("  Login (", output.Split("Failed to log in")[1]);
	}

	static (string, string)[] Facebook(string table, string scores)
	{
		// Writes the table file and returns the environment pairs that the game reads for the user
		// name and the table path. A later call during a running game only rewrites the file,
		// because a started process keeps its environment.
		File.WriteAllText(table, scores);
		return new[] { ("FB_USER_NAME", "Alice"), ("FB_SCORE_TABLE", table) };
	}

	[Fact]
	public void LeaderboardLoggedInListsRowsRebuildsThemAndLogsOut()
	{
		string folder = Game.NewFolder();
		var env = Facebook(Path.Combine(folder, "scores.json"), "[{\"id\":\"Bob\",\"name\":\"Bob\",\"score\":50},{\"id\":\"Alice\",\"name\":\"Alice\",\"score\":120}]");
		string output = Game.Run("1 Main Menu", "wait 0.1\nclick Leaderboard\nwait 0.1\nclick Login\nshow Rows\nclick Close Leaderboard\nwait 0.1\nclick Leaderboard\nwait 0.1\nshow Leaderboard Panel\nclick Logout\nshow Logout Button", save: folder, env: env);
		string[] shown = output.Split("timeScale 1");

		Assert.Matches("Rank .* text \"1\"\\s+Name .* text \"Alice\"\\s+Score .* text \"120\"\\s+Avatar .* image sprite 128x128", shown[1]);
		Assert.Matches("Rank .* text \"2\"\\s+Name .* text \"Bob\"\\s+Score .* text \"50\"", shown[1]);
		// Three pieces mean two Rank rows after reopening, so the rows were rebuilt rather than
		// added to the first two.
		Assert.Equal(3, shown[2].Split("Rank").Length);
		Assert.Contains("text \"1\"", shown[2]);
		// Stripping "\r" and ending at "\n" shows the Logout line has no " off" suffix while
		// logged in, and the next assertion expects that suffix after Logout.
		Assert.Contains("Logout (0.00, 0.00, 0.00) image none alpha 1.00\n", shown[2].Replace("\r", string.Empty));
		Assert.Contains("Logout (0.00, 0.00, 0.00) image none alpha 1.00 off", shown[3]);
		// Logging out is also checked through the prefs file that the game wrote to the shared
		// folder.
		Assert.Contains("\"UserType\":\"Normal\"", File.ReadAllText(Path.Combine(folder, "playerprefs.json")));
	}

	[Fact]
	public void LeaderboardSyncsTheOwnScoreBothWays()
	{
		string folder = Game.NewFolder();
		string table = Path.Combine(folder, "scores.json");
		using (var game = new Game("1 Main Menu", 1, folder, Facebook(table, "[{\"id\":\"Alice\",\"name\":\"Alice\",\"score\":120}]")))
		{
			// The table's 120 beats the fresh save's best, so logging in copies it into
			// high_score.
			string higher = game.Type("wait 0.1\nclick Leaderboard\nwait 0.1\nclick Login\nsave high_score");
			Assert.Equal(120, Game.Saved(higher, "high_score"));

			// The returned pairs are ignored here, and only the file changes under the running
			// process.
			Facebook(table, "[{\"id\":\"Alice\",\"name\":\"Alice\",\"score\":80}]");
			string lower = game.Type("click Close Leaderboard\nwait 0.1\nclick Leaderboard\nwait 0.1\nshow Rows");
			Assert.Contains("Score (0.00, 0.00, 0.00) text \"120\"", lower);
			// With the table lower at 80, the stored 120 wins: it is shown and written back to the
			// table.
			Assert.Contains("\"score\":120", File.ReadAllText(table));

			// The equal case uses JSON with different spacing, so the byte-identical file check
			// shows nothing was written when the scores match.
			string same = "[ {\"id\": \"Alice\", \"name\": \"Alice\", \"score\": 120} ]";
			Facebook(table, same);
			string equal = game.Type("click Close Leaderboard\nwait 0.1\nclick Leaderboard\nwait 0.1\nshow Rows\nsave high_score");
			Assert.Contains("Score (0.00, 0.00, 0.00) text \"120\"", equal);
			Assert.Equal(same, File.ReadAllText(table));
			Assert.Equal(120, Game.Saved(equal, "high_score"));
		}
	}

	[Fact]
	public void GooglePlayLeaderboardShowsAndTheTrackerIsSet()
	{
		string output = Game.Run("1 Main Menu", "wait 0.1\nclick GGP Leaderboard");

		Assert.Contains("Google Analytics: tracker UA-0000000-1 set", output);
		Assert.Contains("signed in", output);
		Assert.Contains("Google Play: leaderboard high_score shown", output);
	}

	[Fact]
	public void NoticeButtonAppearsWithTheImageAndOpensIt()
	{
		byte[] header = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 2, 128, 0, 0, 1, 224 };
		// Port 0 makes the TcpListener take a free loopback port, and stopping it at once leaves
		// that port for the HttpListener prefix.
		var port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
		port.Stop();
		using var server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		// Only the first request is answered: the continuation writes the header bytes and closes
		// that response.
		server.GetContextAsync().ContinueWith(t => { t.Result.Response.OutputStream.Write(header); t.Result.Response.Close(); });
		string output = Game.Run("1 Main Menu", "wait 0.2\nclick Notice\nwait 0.1\nshow Notice Canvas", env: ("NOTICE_URL", url + "notice.png"));

		Assert.DoesNotContain("no active button", output);
		Assert.Contains("Notice Image (0.00, 0.00, 0.00) image sprite 640x480", output);
		Assert.DoesNotContain("Now Loading", output);
	}

	[Fact]
	public void NoticeWithoutAnImageKeepsItsButtonHidden()
	{
		string output = Game.Run("1 Main Menu", "wait 0.2\nclick Notice", env: ("NOTICE_URL", "file://" + Path.Combine(Game.NewFolder(), "missing.png")));

		Assert.Contains("Notice: ", output);
		Assert.Contains("no active button Notice", output);
	}
}
