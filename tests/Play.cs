using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host on a scene as a player would, with a save file of the test's own.
public abstract class Play : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets a save file of its own, removed
	/// in Dispose.
	/// </summary>
	readonly string save_path = Path.Combine(Path.GetTempPath(), "mazelord-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected static Variables Vars { get { return Saver.Instance.vars; } }

	protected void Start(string scene)
	{
		HostGame.Start(scene, save_path);
	}

	// The scene on a save made by `setup` (from a new game).
	protected void StartWith(string scene, Action<Variables> setup)
	{
		Start(scene);
		// The setup changes the loaded save, which is written and then read back when the scene
		// loads again.
		setup(Vars);
		Saver.Instance.Save();
		Do("scene " + scene);
	}

	// A command; the game must not fail on it.
	protected string Do(string line)
	{
		string output = HostGame.Do(line);
		// Any exception or error the game reports on a command fails the test.
		Assert.DoesNotContain("exception:", output);
		Assert.DoesNotContain("error:", output);
		return output;
	}

	protected static GameObject Find(string path)
	{
		return HostGame.Find(path);
	}

	// what the screen shows
	protected static bool Shown(string path)
	{
		GameObject go = Find(path);
		// False both when nothing is found and when a parent is hidden.
		return go != null && go.activeInHierarchy;
	}

	protected static string Text(string path) { return Find(path).GetComponent<tk2dTextMesh>().text; }

	protected static string Sprite(string path) { return Find(path).GetComponent<tk2dBaseSprite>().CurrentSpriteName; }

	protected static float Alpha(string path) { return Find(path).GetComponent<tk2dBaseSprite>().color.a; }

	protected static int Quest(string id) { return Vars.quests_count[Vars.quests_id.IndexOf(id)]; }

	public void Dispose()
	{
		// File.Delete does nothing when the file was never written.
		File.Delete(save_path);
	}
}
