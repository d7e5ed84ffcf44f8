/*
 * Writes save folders with SaveFolder.With before the game starts, then checks which collection
 * items unlock. The "Save store" collection keeps these tests from running alongside SaveTests,
 * because SaveFolder.With sets a process-wide environment variable and clears DogGame's static
 * data.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>
/// The collection rules the jobs rest on, from saves written beforehand.
/// </summary>
[Collection("Save store")]
public class RuleTests
{
	[Fact]
	public void RunMilestonesNeedEqualityLifetimeOnesAtLeast()
	{
		string save = SaveFolder.With("total_coin", 150, "power0_count", 9);
		string output = Game.Run("2 Game", "wait 3.5\nsave 14089_unlocked\nsave 80049_unlocked\nsave 38642_unlocked\nsave 33058_unlocked", 20, save);

		Assert.True(Game.Saved(output, "14089_unlocked") > 0);
		Assert.Equal(0, Game.Saved(output, "80049_unlocked"));
		Assert.True(Game.Saved(output, "38642_unlocked") > 0);
		Assert.Equal(0, Game.Saved(output, "33058_unlocked"));
	}

	[Fact]
	public void PopupsShowOneItemAtATime()
	{
		using (var game = new Game("2 Game", 1, SaveFolder.With("total_coin", 150)))
		{
			string first = game.Type("wait 0.6\nshow Achievement Popup Root(Clone)");
			// Skip(1) drops the text before the first item, so Single means that exactly one popup
			// item is shown.
			Assert.Single(first.Split("Achievement Popup Item").Skip(1));
			Assert.Contains("text \"Collect 100 coins in all\"", first);

			string second = game.Type("wait 4\nshow Achievement Popup Root(Clone)");
			// The first item is still listed but scaled to zero, and the next item's text is
			// shown.
			Assert.Contains("Achievement Popup Item(Clone) (0.00, 0.00, 0.00) scale (0.00, 0.00, 0.00)\n    How (0.00, 0.00, 0.00) text \"Collect 100 coins in all\"", second.Replace("\r", string.Empty));
			Assert.Contains("text \"Collect 1 coin in one run\"", second);
		}
	}

	[Fact]
	public void FiftyUnlockedItemsGrantTheBonusItem()
	{
		int[] ids;
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine("Resources", "Collection Data.json"))))
			ids = doc.RootElement.GetProperty("data").EnumerateArray().Select(e => e.GetProperty("ID").GetInt32()).Where(id => id != 52026 && id != 98584).ToArray();

		string fifty = Game.Run("2 Game", "wait 0.6\nsave 98584_unlocked", 1, SaveFolder.With(ids.Take(49).SelectMany(id => new object[] { id + "_unlocked", true }).ToArray()));
		string fortyNine = Game.Run("2 Game", "wait 0.6\nsave 98584_unlocked", 1, SaveFolder.With(ids.Take(48).SelectMany(id => new object[] { id + "_unlocked", true }).ToArray()));

		Assert.True(Game.Saved(fifty, "98584_unlocked") > 0);
		Assert.Equal(0, Game.Saved(fortyNine, "98584_unlocked"));
	}
}
