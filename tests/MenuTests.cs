/*
 * Checks the main menu from a fresh start with no saved settings, using taps at fixed points of
 * the 1280x800 screen, typed text and keys. Each step reads what Run printed or the draw list in
 * Screen, and calling Start again shows what the saved prefs bring back.
 */
using UnityEngine;
using Xunit;

// The scene main_menu and its script main_menu.
public class MenuTests : Game
{
	[Fact]
	public void Music_and_sound_switch_and_are_kept_for_the_next_start()
	{
		// The button at 42 632 stops the music and stores 1 under music; a second tap starts it
		// again.
		Assert.Contains("music: stopped", Run("tap 42 632"));
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Contains("music: bg_music", Run("tap 42 632"));
		Run("tap 42 432");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		// With sound off, opening help and closing it at 1222 52 plays no click.
		Assert.DoesNotContain("sound: click_sound", Run("tap 42 532\ntap 1222 52"));
		Assert.Contains("button sound_off", Screen);
		Run("tap 42 632");

		// The music was switched off again before this restart, so both settings come back off.
		Assert.DoesNotContain("music:", Start());
		Assert.Contains("button music_off", Screen);
		Assert.Contains("button sound_off", Screen);
		Run("tap 42 432");
		Assert.Contains("sound: click_sound", Run("tap 42 532"));
	}

	[Fact]
	public void Help_opens_and_closes_by_its_button_and_by_escape()
	{
		Run("tap 42 532");
		Assert.Contains("texture help_bg", Screen);
		Run("tap 1222 52");
		Assert.Contains("button tp", Screen);
		Run("tap 42 532\nkey escape");
		Assert.DoesNotContain("help_bg", Screen);
		Assert.Contains("button tp", Screen);
	}

	[Fact]
	public void Escape_asks_to_quit_no_returns_and_yes_ends_the_game()
	{
		Run("key escape");
		Assert.Contains("texture quit_bg", Screen);
		Run("tap 767 519");
		Assert.Contains("button tp", Screen);
		Run("key escape\ntap 512 519");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Rate_shares_the_store_link_and_more_games_opens_the_store()
	{
		Assert.Contains("share: King of 8 ball pool https://play.google.com/store/apps/details?id=com.example.billiards", Run("tap 42 332"));
		Assert.Contains("open url: https://play.google.com/store/search?q=examplemaker&c=apps", Run("tap 1175 675"));
	}

	[Fact]
	public void Two_player_setup_saves_names_and_flags_and_starts_the_table_in_mode_0()
	{
		// Two letters are not enough for the Next button to appear.
		Run("tap 640 480\ntype Al");
		Assert.DoesNotContain("button next", Screen);
		Run("type exandrina\ntap 640 630");
		// Eleven letters were typed but nine are saved, so Next cuts the name to nine characters.
		Assert.Equal("Alexandri", PlayerPrefs.GetString("p1n"));
		Assert.Contains("label \"Select Alexandri Country...\"", Screen);
		Run("key escape");
		Assert.Contains("textfield \"Alexandri\"", Screen);
		Run("tap 640 630\ntap 1141 493\ntype Bob\ntap 640 630\ntap 1141 293\nwait 1");
		// The taps at 1141 493 and 1141 293 choose the flags stored as 2 and 9.
		Assert.Equal((2, 9), (Global.p1, Global.p2));
		Assert.Contains("texture bra (140, 250, 400, 278)", Screen);
		Assert.Contains("label \"Bob\" (740, 550, 400, 100)", Screen);
		Run("key escape");
		Assert.Contains("label \"Select Bob Country...\"", Screen);
		Run("tap 1141 293\ntap 640 630\nwait 0.1");
		Assert.Equal("play", Application.loadedLevelName);
		Assert.Equal(0, Global.mode);

		Start();
		Run("tap 640 480");
		Assert.Contains("textfield \"Alexandri\"", Screen);
	}

	[Fact]
	public void Escape_back_to_the_main_screen_leaves_no_name_screen_behind()
	{
		// The first Escape goes from the country screen to the name screen and the second to the
		// main screen, so a third must open the quit dialog.
		Run("tap 640 480\ntype Alexandrina\ntap 640 630\nkey escape\nkey escape");
		Assert.Contains("button tp", Screen);
		Run("key escape");
		Assert.Contains("texture quit_bg", Screen);
	}

	[Fact]
	public void Solo_starts_the_table_in_mode_1_without_names()
	{
		Run(Solo);
		Assert.Equal("play", Application.loadedLevelName);
		Assert.Equal(1, Global.mode);
		Assert.Contains("label \"Place The CueBall...\"", Screen);

		// Back in the menu after a solo game, Escape still steps back from the VS screen.
		Run("key escape\ntap 275 520\nwait 0.1\n" + TwoPlayers.Substring(0, TwoPlayers.LastIndexOf("\ntap 640 630")) + "\nkey escape");
		// The line above pauses the table, takes the menu button, then replays the two-player
		// setup without its last Next tap, which leaves it on the VS screen before Escape.
		Assert.Contains("label \"Select Bob Country...\"", Screen);
	}
}
