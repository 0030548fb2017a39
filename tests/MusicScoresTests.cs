// Music and sound, and scores, through the host, and the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicScoresTests : AroundPlay
{
	static AudioSource Music { get { return MusicManager.Instance.audio_source; } }

	/// <summary>
	/// A Unity object counts as true only when it exists, so this counts the root objects carrying
	/// a MusicManager; more than one fails the tests below.
	/// </summary>
	static int MusicManagers() { return EngineHost.RootObjects().Count(g => g.GetComponent<MusicManager>()); }

	// one MusicManager across the scenes: the map's music plays on into the comics (SceneManager keeps its place),
	// the level's starts where it stopped before and plays on back on the map (Level.QuitToLevels keeps it);
	// a button's sound plays by name
	[Fact]
	public void OneMusicAcrossScenesByNameAndPlace()
	{
		StartWith("GlobalMap", v => v.showed_comics = v.showed_first_level_without_global_map = true);
		MusicManager music = MusicManager.Instance;
		Do("wait 2");
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_comics");
		Do("wait 3");
		// Read once the comics are on; the music has played on at least a second past it.
		float place = GlobalMap.music_place_time;
		Assert.Equal(("Comics", "music_map", 1), (Application.loadedLevelName, Music.clip.name, MusicManagers()));
		Assert.InRange(place, 2, Music.time - 1);
		Do("click ComicsManager");
		Do("wait 4");

		Level.music_place_time = 17;   // as a level left through SceneManager keeps it
		Do("click LevelRoom (Clone)");
		Do("wait 2");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Same(music, MusicManager.Instance);
		Assert.Equal(("music_level", true, 1), (Music.clip.name, Music.isPlaying, MusicManagers()));
		// The 17 s set above plus about the 2 s waited.
		Assert.InRange(Music.time, 17, 19);
		Do("button DialogStartLevel btn_play");
		// The button's sound plays as a one-shot at volume 0.3.
		Assert.Equal("One shot audio 0,0 <Button v=0.3 playing>", Do("tree One shot audio"));

		Do("button Level btn_options");
		Do("button DialogLevelOptions btn_quit");
		Do("wait 5");
		Assert.Equal(("GlobalMap", "music_level"), (Application.loadedLevelName, Music.clip.name));
		// Still counting from 17 s across the quit and the 5 s wait.
		Assert.InRange(Music.time, 22, 30);
	}

	// the music fades to the option's volume, the sounds play at it; the options turn them over
	[Theory]
	[InlineData(true, 0.3f, 0)]
	[InlineData(false, 0, 0.3f)]
	public void VolumesFollowTheOptions(bool on, float volume, float volume_toggled)
	{
		StartWith("GlobalMap", v => v.sound_on = v.music_on = on);
		// Ten seconds give the music's fade time to reach its volume.
		Do("wait 10");
		Assert.Equal(volume, Music.volume, 0.01f);
		Assert.Equal(volume, SoundManager.Instance.volume_sound);
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_music");
		Do("button DialogOptions btn_sound");
		Do("wait 10");
		Assert.Equal(volume_toggled, Music.volume, 0.01f);
		Assert.Equal(volume_toggled, SoundManager.Instance.volume_sound);
	}

	// level 1 in 5 steps: the 10th level completed (+100), 3 stars (+10), a level up (+50), said in the log
	[Fact]
	public void ScoresForThreeStarsAQuestAndALevelUp()
	{
		// Quest at 9 of 10 and exp at 95, so completing this level brings the 10th level and a
		// level up.
		StartWith("Level", v => { Level.play_level_num = 0; v.exp = 95; v.quests_count[v.quests_id.IndexOf(Info.quest_to_complet_10_levels)] = 9; });
		// The order is the order sent: the quest, the stars, the level up.
		Assert.Equal(new[] { "100 sent (100 in all)", "10 sent (110 in all)", "50 sent (160 in all)" }, Complete());
	}

	// 3 stars score only when the level had fewer before; no level up, no quest: nothing else
	[Theory]
	[InlineData(0, 0, "10 sent (10 in all)")]
	[InlineData(3, 30, null)]
	public void ScoresForThreeStarsOnce(int stars_before, int exp_before, string scores)
	{
		StartWith("Level", v => { Level.play_level_num = 0; v.levels_stars[0] = stars_before; v.levels_exps[0] = exp_before; });
		Assert.Equal(scores == null ? new string[0] : new[] { scores }, Complete());
	}

	// the scores the portal says it was sent
	string[] Complete()
	{
		var log = new StringWriter();
		// The host log goes to this writer only while the level is played, and is reset to null
		// after.
		HostGame.LogOut = log;
		Do("wait 1");
		Do("button DialogStartLevel btn_play");
		Do("wait 1");
		Do("click cell_5_2");
		Do("wait 4");
		HostGame.LogOut = null;
		Assert.True(Shown("DialogLevelCompleted"));
		Assert.Equal(3, Vars.levels_stars[0]);
		// 18 is the length of "Kongregate: score ", so only the score text after it remains.
		return log.ToString().Split('\n').Where(l => l.StartsWith("Kongregate: score ")).Select(l => l.Substring(18)).ToArray();
	}
}
