/*
 * Drives the editor scene through Game.Run, calling component methods by name with "call" and
 * checking the tiles, gizmos and positions that "show" prints afterwards.
 */
using Xunit;

/// <summary>
/// The editor's tools, called as its context menus call them.
/// </summary>
public class EditorTests
{
	[Fact]
	public void CubeSetReshapesAndErasesTiles()
	{
		string output = Game.Run("Editor", "wait 0.1\ncall CubeSet TestRay New\nwait 0.1\nshow CubeSet\ncall CubeSet TestRayEraser Road End\nwait 0.1\nshow CubeSet");
		// The text before the first show lands in shown[0], so shown[1] is the tile set after
		// TestRay and shown[2] the set after the eraser.
		string[] shown = output.Split("timeScale 1");

		Assert.Contains("Road End (1.00, 0.00, 1.00) yaw 180", shown[1]);
		// Carriage returns are stripped so the "\n" ending also matches Windows output, and ending
		// the line there shows that no yaw follows the T tile.
		Assert.Contains("Road T (1.00, 0.00, 0.00)\n", shown[1].Replace("\r", string.Empty));
		Assert.Contains("Road Straight (0.00, 0.00, 0.00) yaw 90", shown[1]);
		Assert.DoesNotContain("New", shown[1]);
		Assert.DoesNotContain("Road End", shown[2]);
		Assert.Contains("Road Straight (1.00, 0.00, 0.00) yaw 90", shown[2]);
	}

	[Fact]
	public void GenCoinSetsAndGetsPatternsBack()
	{
		string output = Game.Run("Editor", "wait 0.1\ncall GenCoin SetCoinPattern\nwait 0.05\nshow 1\nshow\ncall GenCoin GetCoinPatterBack\nshow 1");

		Assert.Contains("no active object 1", output);
		Assert.Contains("gizmo cube (0.00, 1.00, 2.00)", output);
		Assert.Contains("gizmo cube (1.00, 1.00, 2.00)", output);
		Assert.Contains("1 (0.00, 0.00, 0.00)", output);
		Assert.Contains("  Coin (0.00, 1.00, 6.00)", output);
	}

	[Fact]
	public void RoundValueSnapsPositionsToQuarters()
	{
		string output = Game.Run("Editor", "call Guide RoundValue\nwait 0.05\nshow");

		Assert.Contains("gizmo sphere (1.25, 0.50, 2.50)", output);
		Assert.Contains("gizmo sphere (-0.75, 0.00, 3.25)", output);
	}
}
