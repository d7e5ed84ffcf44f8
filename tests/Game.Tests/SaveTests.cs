/*
 * Exercises the game's save store inside this test process: values written by SaveFolder.With are
 * read back after its reset of DogGame.Data. The Test scene runs once as a child process and once
 * in-process through Runner.
 */
using System.IO;
using System.Linq;
using Xunit;

[Collection("Save store")]
public class SaveTests
{
	[Fact]
	public void FlushedValueReadsBackAfterAFreshLoad()
	{
		string folder = SaveFolder.With("high_score", 407);

		Assert.Equal(407, DogGame.Get("high_score").DecInt());
		Assert.True(File.Exists(Path.Combine(folder, "file.dat")));
		Assert.Equal(9876, 9876.Enc().DecInt());
	}

	[Fact]
	public void TrueStaysTrueWhenTheFirstDrawWouldBeZero()
	{
		SaveFolder.With();
		// Finds the first seed whose first System.Random draw in [0, 9999) is 0 and gives it to
		// UnityEngine.Random.InitState, the case the test name describes.
		int seed = Enumerable.Range(0, int.MaxValue).First(s => new System.Random(s).Next(0, 9999) == 0);
		UnityEngine.Random.InitState(seed);

		Assert.True(true.Enc().DecBool());
	}

	[Fact]
	public void TestSceneClearsTheSaveOnlyWithItsFlagSet()
	{
		string save = SaveFolder.With("high_score", 5);
		string output = Game.Run("Test", "wait 0.1\nsave high_score", save: save);

		Assert.Equal(0, Game.Saved(output, "high_score"));
		Assert.DoesNotContain("Exception", output);

		SaveFolder.With("high_score", 5);
		Runner.Start("Test");
		// The flag is cleared in-process before any wait lets the scene run, so the saved 5
		// survives.
		UnityEngine.GameObject.Find("Test").GetComponent<Test>().isDeletePlayerpref = false;
		Runner.Execute("wait 0.1", TextWriter.Null);
		Assert.Equal(5, DogGame.Get("high_score").DecInt());
	}
}
