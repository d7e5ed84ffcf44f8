/*
 * Plays the game scene with fixed seeds, feeding it timed waits and swipes, then reads back
 * positions, shown UI and saved counters. Game.Position compares the first and second lines shown
 * for an object to measure movement or stillness. Tests that keep one Game across Type calls
 * continue the same run, so their waits add up.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene's jobs. The seeds place the power-ups and enemies as each test needs: seed 20 puts
/// power-up 1, seed 4 power-up 2 and seed 2 power-up 3 on the start road, three tiles ahead.
/// </summary>
public class PlayTests
{
	[Fact]
	public void SwipeTurnsThePlayerAtACrossroad()
	{
		string output = Game.Run("2 Game", "wait 1.6\nswipe right\nwait 0.1\nshow Flash\nwait 1.9\nshow Player");

		// Right after a right swipe, the right arrow flash is fully visible and the left one has
		// alpha 0.
		Assert.Contains("Arrow Right (0.00, 0.00, 0.00) image none alpha 1.00", output);
		Assert.Contains("Arrow Left (0.00, 0.00, 0.00) image none alpha 0.00", output);
		Vector3 player = Game.Position(output, "Player");
		// After the turn the player keeps z at 4 to one decimal place and has moved past x 12.
		Assert.Equal(4, player.z, 1);
		Assert.True(player.x > 12, output);
	}

	[Fact]
	public void MonkActsWhenTouchedThenLeavesTheRoad()
	{
		using (var game = new Game("2 Game", 1))
		{
			string touched = game.Type("wait 1.6\nswipe right\nwait 5.2\nswipe up\nwait 4.5\nshow Monk");
			Assert.Contains("Model (20.00, 1.00, 13.00) yaw 180 anim Action01", touched);

			// This Type continues the same process, so the Monk checked here is the one touched
			// 1.5 s earlier.
			Assert.Contains("no active object Monk", game.Type("wait 1.5\nshow Monk"));
		}
	}

	[Fact]
	public void CoinCountsShowsAPointAndUnlocksItsItem()
	{
		string output = Game.Run("2 Game", "wait 0.6\nshow Labels\nshow Achievement Popup Root(Clone)\nsave total_coin\nsave 52026_unlocked");

		Assert.Contains("text \"+1\"", output);
		Assert.Contains("text \"Collect 1 coin in one run\"", output);
		Assert.Equal(1, Game.Saved(output, "total_coin"));
		Assert.True(Game.Saved(output, "52026_unlocked") > 0);

		// Leaving to the menu 0.2 s in and then reloading the game scene with seed 36 checks that
		// the same popup still shows in the new run.
		string afterCutPopup = Game.Run("2 Game", "wait 0.2\nclick Pause\nclick Menu\nwait 0.1\nload 2 Game\nwait 0.7\nshow Achievement Popup Root(Clone)", 36);
		Assert.Contains("text \"Collect 1 coin in one run\"", afterCutPopup);
	}

	[Fact]
	public void EnemyTouchEndsTheRunWithTheResultAndKeepsTheBestScore()
	{
		string save = Game.NewFolder();
		// Both runs share one save folder. Seed 6 scores 6 over 25 s, then seed 36 dies early at
		// 2, so the second run's counters cover both runs.
		string best = Game.Run("2 Game", "wait 25\nshow Result Panel", 6, save);
		string lower = Game.Run("2 Game", "wait 1.7\nswipe left\nwait 5.5\nswipe up\nwait 0.4\nshow Player\nwait 2.4\nshow Player\nshow Result Panel\nsave play_count\nsave dead_by_monster\nsave high_score", 36, save);

		Assert.Contains("Score (0.00, 0.00, 0.00) text \"6\"", best);
		Assert.Contains("anim Dead", lower);
		// Two equal positions 2.4 s apart show the player stopped moving after death.
		Assert.Equal(Game.Position(lower, "Player"), Game.Position(lower, "Player", 1));
		Assert.Contains("timeScale 0", lower);
		Assert.Contains("  Score (0.00, 0.00, 0.00) text \"2\"", lower);
		Assert.Contains("High Score (0.00, 0.00, 0.00) text \"6\"", lower);
		Assert.Equal(2, Game.Saved(lower, "play_count"));
		Assert.Equal(2, Game.Saved(lower, "dead_by_monster"));
		// high_score keeps the first run's 6 over the lower 2.
		Assert.Equal(6, Game.Saved(lower, "high_score"));
	}

	[Fact]
	public void PowerUp1PlaysItsCutsceneThenEnemyTouchesKill()
	{
		using (var game = new Game("2 Game", 20))
		{
			string cutscene = game.Type("wait 1.7\nshow Activity Title\nshow Player");
			Assert.Contains("timeScale 0", cutscene);
			Assert.Contains("Title Power Up 1", cutscene);
			Assert.Contains("anim Action01", cutscene);

			string kill = game.Type("wait 5.8\nshow Labels\nwait 3\nsave kill_monAI0\nsave kill_monAI1\nsave play_count\nsave power0_count");
			Assert.Contains("text \"Ghost +3\"", kill);
			Assert.Equal(1, Game.Saved(kill, "kill_monAI0"));
			Assert.Equal(1, Game.Saved(kill, "kill_monAI1"));
			// play_count stays 0 although enemies were touched, so in this run the touches killed
			// enemies instead of ending the run.
			Assert.Equal(0, Game.Saved(kill, "play_count"));
			Assert.Equal(1, Game.Saved(kill, "power0_count"));
		}
	}

	[Fact]
	public void PowerUp2DoublesTheSpeedAndASecondPickupRenewsIt()
	{
		// Distance between the first and second Player lines, which are shown 1 s apart.
		System.Func<string, float> walked = output => (Game.Position(output, "Player", 1) - Game.Position(output, "Player")).magnitude;
		float normal = walked(Game.Run("2 Game", "wait 0.5\nshow Player\nwait 1\nshow Player", 1));
		float powered = walked(Game.Run("2 Game", "wait 3.5\nshow Player\nwait 1\nshow Player", 4));
		// Seed 34 picks power-up 2 at 1.5 s and again at 6.5 s; 7 s of play after the second it still runs.
		float renewed = walked(Game.Run("2 Game", "wait 10\nswipe right\nwait 2.5\nswipe down\nwait 1\nshow Player\nwait 1\nshow Player", 34));

		// A factor of 1.7 accepts a speed close to double while rejecting normal speed.
		Assert.True(powered > 1.7f * normal, powered + " against " + normal);
		Assert.True(renewed > 1.7f * normal, renewed + " against " + normal);
	}

	[Fact]
	public void PowerUp3RunsTheMiniGameAndItsBombClearsTheEnemies()
	{
		using (var game = new Game("2 Game", 2))
		{
			string meditation = game.Type("wait 1.7\nshow Meditation Panel\nwait 1\nshow Player");
			Assert.Contains("timeScale 0", meditation);
			Assert.Contains("Meditation (", meditation);

			string after = game.Type("click Meditation\nwait 1\nshow POOL GROUP\nshow Labels\nsave power2_count");
			// No "  AI " line is left in the pool listing once the bomb has gone off, and six +3
			// labels count the enemies it cleared.
			Assert.DoesNotContain("  AI ", after);
			Assert.Equal(6, Regex.Matches(after, "text \"(Ghost|Hound|Guard) \\+3\"").Count);
			Assert.Contains("timeScale 1", after);
			Assert.Equal(1, Game.Saved(after, "power2_count"));
		}
	}

	[Fact]
	public void PauseFreezesAndCountsResumeAndMenuRestore()
	{
		using (var game = new Game("2 Game", 1))
		{
			string early = game.Type("wait 1\nclick Pause\nshow Pause Panel\nwait 1\nshow Player\nwait 1\nshow Player\nshow FPS\nsave PauseCount\nsave 68867_unlocked");
			Assert.Contains("Pause Panel", early);
			// The FPS label still shows a nonzero leading digit while the game is paused.
			Assert.Matches("FPS .* text \"[1-9]", early);
			Assert.Equal(Game.Position(early, "Player"), Game.Position(early, "Player", 1));
			// The pause made 1 s into the run leaves PauseCount at 0. After 32 s more, two pauses
			// raise it only to 1.
			Assert.Equal(0, Game.Saved(early, "PauseCount"));
			Assert.True(Game.Saved(early, "68867_unlocked") > 0);

			string late = game.Type("click Resume\nwait 32\nclick Pause\nclick Resume\nclick Pause\nsave PauseCount\nclick Menu\nwait 0.1\nshow Main");
			Assert.Equal(1, Game.Saved(late, "PauseCount"));
			// With "\r" stripped, "timeScale 1" directly before Main shows the menu has restored
			// normal time.
			Assert.Contains("timeScale 1\nMain (", late.Replace("\r", string.Empty));
		}
	}

	[Fact]
	public void EnemiesSpawnAwayFromThePlayerAndWalkTheRoadAndAChaserCharges()
	{
		using (var game = new Game("2 Game", 3))
		{
			string start = game.Type("wait 0.05\nshow POOL GROUP\nshow Ground");
			// Road tile positions at height 1 from the Ground listing, kept as "x z" strings to
			// check later that enemies stand on a road.
			string[] roads = Regex.Matches(start, @"Road_Cube \d+ \d+ \((-?[\d.]+), 1.00, (-?[\d.]+)\)").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();
			MatchCollection spawned = Regex.Matches(start, @"^  AI \d \((-?[\d.]+), 1.00, (-?[\d.]+)\)", RegexOptions.Multiline);
			Assert.True(spawned.Count >= 3);
			foreach (Match m in spawned)
				Assert.True(Vector3.Distance(new Vector3(float.Parse(m.Groups[1].Value), 1, float.Parse(m.Groups[2].Value)), new Vector3(10, 1, 0)) >= 12);

			string walked = game.Type("wait 3\nshow POOL GROUP");
			int moved = 0;
			foreach (Match m in Regex.Matches(walked, @"^  AI \d \((-?[\d.]+), 1.00, (-?[\d.]+)\)", RegexOptions.Multiline))
			{
				// Each enemy position rounded to whole units must match a road tile's coordinates
				// in the same "x.00 z.00" form.
				Assert.Contains(System.Math.Round(float.Parse(m.Groups[1].Value)) + ".00 " + System.Math.Round(float.Parse(m.Groups[2].Value)) + ".00", roads);
				// An enemy line found unchanged in the start listing counts as not moved, and at
				// least three must have moved.
				moved += start.Contains(m.Value) ? 0 : 1;
			}
			Assert.True(moved >= 3, walked);

			string charge = game.Type("wait 3\nshow AI 1\nwait 0.5\nshow AI 1");
			Assert.Contains("anim Chase", charge);
			// An enemy in its Chase animation covers more than 1.5 units in 0.5 s.
			Assert.True(Vector3.Distance(Game.Position(charge, "AI 1"), Game.Position(charge, "AI 1", 1)) > 1.5f, charge);
		}
	}
}
