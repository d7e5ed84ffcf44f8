using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void FlushedValueReadsBackAfterAFreshLoad()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		var variable = new GameObject("Variable").AddComponent<Variable>();
		variable.keys = Array.ConvertAll(new[] { "QWERTYUIOP", "ASDFGHJKLZ", "XCVBNMqwer", "tyuiopasdf" }, n => new GameObject(n));
		variable.key_names = Array.ConvertAll(new[] { "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_", "kqmVHyvZta_FQiEl1w63SsXDCW9RNrbO27MohKYTJUp4ABfcnG5LxgI0edPzj8u" }, n => new GameObject(n));

		DogGame.Set("high_score", 407.Enc());
		DogGame.Flush();
		DogGame.Data = null;

		Assert.Equal(407, DogGame.Get("high_score").DecInt());
		Assert.True(File.Exists(Path.Combine(folder, "file.dat")));
	}
}
