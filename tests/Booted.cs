using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game booted in this test process through the start's own settings and scene builder, on a
/// fresh prefs file; the rule tests share it (the game's state is static, as in Unity).
/// </summary>
public class Booted {
	public Booted() {
		string folder = Path.Combine(Path.GetTempPath(), "runner-rules-" + System.Guid.NewGuid().ToString("N"));
		Program.Start(new[] { "--prefs", Path.Combine(folder, "prefs.txt"), "--seed", "1" });
	}
}

[CollectionDefinition("booted")]
public class BootedCollection : ICollectionFixture<Booted> {
}
