// Jobs 26 (music and sound) and 27 (scores) through the host, and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicScoresTests : AroundPlay
{
	static AudioSource Music { get { return MusicManager.Instance.audio_source; } }

	static int MusicManagers() { return EngineHost.RootObjects().Count(g => g.GetComponent<MusicManager>()); }

	// the level music starts where it stopped before, else at its start (not at the map music's place)
	[Theory]
	[InlineData(17f)]
	[InlineData(0f)]
	public void OneMusicAcrossScenesByNameAndPlace(float level_place)
	{
		StartWith("GlobalMap", v => v.showed_comics = v.showed_first_level_without_global_map = true);
		MusicManager music = MusicManager.Instance;
		Assert.Equal(("music_map", true, 1), (Music.clip.name, Music.isPlaying, MusicManagers()));
		Music.time = 42;   // played so far
		Do("button GlobalMap btn_options");
		Do("button DialogOptions btn_comics");
		Do("wait 3");
		Assert.Equal(("Comics", 42f), (Application.loadedLevelName, GlobalMap.music_place_time));
		Assert.Equal(("music_map", 42f, 1), (Music.clip.name, Music.time, MusicManagers()));
		Do("click ComicsManager");
		Do("wait 4");

		Level.music_place_time = level_place;
		Do("click LevelRoom (Clone)");
		Do("wait 2");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Same(music, MusicManager.Instance);
		Assert.Equal(("music_level", level_place, true, 1), (Music.clip.name, Music.time, Music.isPlaying, MusicManagers()));

		EngineHost.SoundsPlayed.Clear();
		Do("button DialogStartLevel btn_play");
		SoundManager.Instance.PlaySound("no_such_sound");
		Assert.Equal(new[] { "Button" }, EngineHost.SoundsPlayed);
	}

	// the music fades to the option's volume, the sounds play at it; the options turn them over
	[Theory]
	[InlineData(true, 0.3f, 0)]
	[InlineData(false, 0, 0.3f)]
	public void VolumesFollowTheOptions(bool on, float volume, float volume_toggled)
	{
		StartWith("GlobalMap", v => v.sound_on = v.music_on = on);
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

	// level 1 in 5 steps: 3 stars (+10), the 10th level completed (+100), a level up (+50)
	[Fact]
	public void ScoresForThreeStarsAQuestAndALevelUp()
	{
		StartWith("Level", v => { Level.play_level_num = 0; v.exp = 95; v.quests_count[v.quests_id.IndexOf(Info.quest_to_complet_10_levels)] = 9; });
		Assert.Equal(160, Complete());
	}

	// 3 stars score only when the level had fewer before; no level up, no quest: nothing else
	[Theory]
	[InlineData(0, 0, 10)]
	[InlineData(3, 30, 0)]
	public void ScoresForThreeStarsOnce(int stars_before, int exp_before, int scores)
	{
		StartWith("Level", v => { Level.play_level_num = 0; v.levels_stars[0] = stars_before; v.levels_exps[0] = exp_before; });
		Assert.Equal(scores, Complete());
	}

	int Complete()
	{
		Do("wait 1");
		Do("button DialogStartLevel btn_play");
		Do("wait 1");
		Do("click cell_5_2");
		Do("wait 4");
		Assert.True(Shown("DialogLevelCompleted"));
		Assert.Equal(3, Vars.levels_stars[0]);
		return Kongregate.instance.scores;
	}
}
