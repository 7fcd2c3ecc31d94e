/*
 * Plays whole shots and checks what the table decides afterwards: turns, fouls, pots, wins, the
 * solo clock, sounds and the animated pieces. Contacts are not detected by the engine, so each
 * shot is Strike followed by collide and trigger lines naming what touched, then a wait long
 * enough for every ball to come to rest.
 */
using UnityEngine;
using Xunit;

// The rules of the table (turns, pots, game over, the solo clock, the cushions, the audience, the
// sprite) and the rule branches of ball (fouls) and packat (wins and losses).
public class RuleTests : Game
{
	/// <summary>
	/// Holds hit for 0.3 s, lets the cue swing back for 0.5 s, then reports the cue stick touching
	/// the cue ball, which is what sends the ball off.
	/// </summary>
	const string Strike = "press 1216 736 0.3\nwait 0.5\ntrigger manna(Clone) \"Cue Stick\"";
	/// <summary>
	/// Eight trigger lines, ball_1 to ball_8, joined by newlines.
	/// </summary>
	static readonly string PotOneToEight = string.Join("\n", Enumerable.Range(1, 8).Select(n => "trigger pocket ball_" + n));
	// A shot that pots balls 1 to 8 and settles: only the 9 is left and the same player shoots again.
	static readonly string LeaveTheNine = Strike + "\ncollide manna(Clone) ball_1\n" + PotOneToEight + "\nwait 4";

	static string Name(bool player1) => player1 ? "Alexandri" : "Bob";

	static Vector3 Speed(string name) => GameObject.Find(name).rigidbody.velocity;

	[Fact]
	public void The_shot_settles_when_every_ball_is_slow_then_the_turn_passes_or_stays_after_a_pot()
	{
		Run(TwoPlayers + "\n" + Done);
		bool first = Controller.player1;
		Run(Strike + "\ncollide manna(Clone) ball_1\nwait 0.4");
		Assert.NotEqual(Vector3.zero, Speed("manna(Clone)"));
		// By 1.6 s the cue ball has stopped, yet the turn passes only after a further 1.5 s, with
		// no ball in hand because ball_1 was touched.
		Run("wait 1.2");
		Assert.Equal(Vector3.zero, Speed("manna(Clone)"));
		Assert.Equal(first, Controller.player1);
		Run("wait 1.5");
		Assert.Equal(!first, Controller.player1);
		Assert.NotNull(GameObject.Find("Cue Stick"));
		Assert.DoesNotContain("BALL IN HAND", Screen);

		Run(Strike + "\ncollide manna(Clone) ball_2\ntrigger pocket ball_2\nwait 4");
		Assert.Equal(!first, Controller.player1);
		Assert.NotNull(GameObject.Find("Cue Stick"));
	}

	[Fact]
	public void Fouls_in_mode_0_give_the_next_player_the_ball_in_hand_and_solo_has_none()
	{
		Run(TwoPlayers + "\n" + Done);
		bool first = Controller.player1;
		// Touching no ball prints the foul, passes the turn and keeps the object balls frozen
		// while the next player places the cue ball.
		Assert.Contains("NOT TOUCHEDDDD", Run(Strike + "\nwait 4"));
		Assert.Equal(!first, Controller.player1);
		Assert.Contains($"label \"{Name(!first)}: BALL IN HAND...\"", Screen);
		Assert.Equal(RigidbodyConstraints.FreezeAll, GameObject.Find("ball_1").rigidbody.constraints);

		// Done ends the placement; the first contact is ball_9 while ball_1 is still on the table,
		// so the ball in hand goes back to the first player.
		Assert.Contains("WRONG BALL", Run(Done + "\n" + Strike + "\ncollide manna(Clone) ball_9\ncollide manna(Clone) ball_1\nwait 4"));
		Assert.Contains($"label \"{Name(first)}: BALL IN HAND...\"", Screen);

		Run("key escape\ntap 275 520\nwait 0.1\n" + Solo + "\n" + Done);
		Assert.Contains("NOT TOUCHEDDDD", Run(Strike + "\nwait 4"));
		Assert.DoesNotContain("BALL IN HAND", Screen);
		Assert.NotNull(GameObject.Find("Cue Stick"));
	}

	[Fact]
	public void A_potted_ball_is_gone_and_a_potted_cue_ball_comes_back_1_s_later_for_the_next_player()
	{
		Run(TwoPlayers + "\n" + Done);
		var potted = Run("trigger pocket ball_3");
		Assert.Contains("sound: poot", potted);
		Assert.Null(GameObject.Find("ball_3"));
		Assert.Equal(8, GameObject.Find("balls").transform.childCount);

		bool first = Controller.player1;
		// The potted cue ball is still gone at 0.9 s with the turn already passed; by 1.1 s it is
		// back at (44, 20, -18) for placement.
		Run(Strike + "\ntrigger pocket manna(Clone)\nwait 0.9");
		Assert.Null(GameObject.Find("manna(Clone)"));
		Assert.Equal(!first, Controller.player1);
		Run("wait 0.2");
		Assert.Equal(new Vector3(44, 20, -18), At("manna(Clone)"));
		Assert.Contains($"label \"{Name(!first)}: Place The CueBall...\"", Screen);
	}

	[Fact]
	public void Game_over_names_the_winner_and_its_buttons_start_a_new_game_or_go_to_the_menu()
	{
		Run(TwoPlayers + "\n" + Done);
		bool first = Controller.player1;
		// Potting the 9 while balls 1 to 8 remain hands the game to the other player and sets the
		// time scale to 0.
		Run(Strike + "\ncollide manna(Clone) ball_9\ntrigger pocket ball_9\nwait 4");
		Assert.Contains($"label \"{Name(!first)} WINS...\"", Screen);
		Assert.Contains("button restart (670, 470", Screen);
		Assert.Equal(0, Time.timeScale);

		// 795 520 is restart on the game-over screen; 444 520 below is the menu.
		Run("tap 795 520\nwait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(GameObject.Find("ball_9"));
		Assert.Contains("button done", Screen);
		Run(Done + "\n" + Strike + "\ncollide manna(Clone) ball_9\ntrigger pocket ball_9\nwait 4\ntap 444 520\nwait 0.1");
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void The_9_with_only_the_9_left_wins_and_the_cue_ball_then_loses_at_once()
	{
		Run(TwoPlayers + "\n" + Done + "\n" + LeaveTheNine);
		Assert.True(Controller.p9);
		bool shooter = Controller.player1;
		var shot = Run(Strike + "\ncollide manna(Clone) ball_9\ntrigger pocket ball_9\nwait 4");
		// With only the 9 left it is the lowest ball, so hitting it first is no foul.
		Assert.DoesNotContain("WRONG BALL", shot);
		Assert.Contains($"label \"{Name(shooter)} WINS...\"", Screen);

		Run("tap 795 520\nwait 0.1\n" + Done + "\n" + LeaveTheNine);
		shooter = Controller.player1;
		// Losing the cue ball with only the 9 left ends the game within 0.1 s, with a single ad
		// line and none in the next second.
		Assert.Contains("ad: AdMob interstitial", Run(Strike + "\ntrigger pocket manna(Clone)\nwait 0.1"));
		Assert.Contains($"label \"{Name(!shooter)} WINS...\"", Screen);
		Assert.DoesNotContain("ad:", Run("wait 1"));
	}

	[Fact]
	public void The_solo_clock_runs_after_placement_and_the_game_ends_when_all_are_potted_or_time_is_up()
	{
		Run(Solo + "\nwait 2");
		// The clock waits for Done, so two seconds of placement still leave 181.
		Assert.Equal(181, Controller.rem_time);
		Run(Done);
		Assert.Contains("label \"Time Remaining: 03 : 01\"", Screen);
		Assert.Contains("label \"Balls Remaining: 9\"", Screen);
		Run("wait 1");
		Assert.Contains("label \"Time Remaining: 03 : 00\"", Screen);
		Run("trigger pocket ball_9\nwait 0.1");
		Assert.Contains("label \"Balls Remaining: 8\"", Screen);
		Assert.False(Controller.p1win || Controller.p2win);
		Run("tap 640 45");
		Assert.Contains("texture gamepaused", Screen);
		Assert.Contains("ad: AdMob interstitial", Run("tap 965 520\n" + PotOneToEight + "\nwait 0.1"));
		Assert.Contains("label \"YOU WIN...\"", Screen);

		// After restart and 177 s of play 4 s remain, so the display starts 00 : 0.
		Run("tap 795 520\nwait 0.1\n" + Done + "\nwait 177");
		Assert.Contains("label \"Time Remaining: 00 : 0", Screen);
		Run("wait 5");
		Assert.Contains("label \"TIME OVER...\"", Screen);
		// The further 5 s would pass zero, but TIME OVER shows with rem_time held between 0.98 and
		// 1.
		Assert.InRange(Controller.rem_time, 0.98f, 1);
	}

	[Fact]
	public void Restrict_holds_the_height_cuts_speed_in_pockets_and_gates_its_sounds()
	{
		Run(TwoPlayers);
		Assert.DoesNotContain("sound: b2b", Run("collide ball_1 ball_2"));
		Run(Done);
		Assert.Contains("sound: b2b", Run("collide ball_1 ball_2"));
		// A b2b within 0.9 s of the last is silent; at 1.0 s it plays again.
		Assert.DoesNotContain("sound: b2b", Run("collide ball_1 ball_3\nwait 0.9\ncollide ball_1 ball_3"));
		Assert.Contains("sound: b2b", Run("wait 0.1\ncollide ball_1 ball_2"));
		Assert.Contains("sound: side", Run("collide ball_1 b6"));
		Assert.DoesNotContain("sound: side", Run("collide ball_1 b5"));

		var ball = GameObject.Find("ball_4").transform;
		ball.position = new Vector3(-3.5f, 25, -20);
		Run("wait 0.02");
		// A ball above the table is brought down to 20.3 in one step, and one below is lifted to
		// 10.
		Assert.Equal(20.3f, ball.position.y);
		ball.position = new Vector3(-3.5f, 5, -20);
		Run("wait 0.02");
		Assert.Equal(10, ball.position.y);

		Run(Strike);
		var before = Speed("manna(Clone)");
		Run("collide manna(Clone) pocket");
		// Touching the pocket leaves a fifth of the speed with a further 0.9 factor.
		Assert.Equal(before.x * 0.9f / 5, Speed("manna(Clone)").x, 2);
	}

	[Fact]
	public void The_audience_applauds_a_pot_and_goes_idle_at_the_next_aim()
	{
		Run(TwoPlayers + "\n" + Done + "\ntrigger pocket ball_3\nwait 0.1");
		var audience = Engine.Objects.Where(g => g.name == "audience").Select(g => g.GetComponent<Animation>()).ToList();
		Assert.Equal(2, audience.Count);
		Assert.All(audience, a => Assert.Equal("applause", a.playing));
		Run(Strike + "\ncollide manna(Clone) ball_1\nwait 4");
		Assert.All(audience, a => Assert.Equal("idle", a.playing));
	}

	[Fact]
	public void The_sprite_shows_one_of_27_tiles_a_tenth_of_a_second_each()
	{
		Run(Solo + "\nwait 3");
		var material = GameObject.Find("sprite").GetComponent<Renderer>().material;
		Assert.Equal(new Vector2(1 / 27f, 1).x, material.GetTextureScale("_MainTex").x);
		Assert.Equal(1, material.GetTextureScale("_MainTex").y);
		Assert.InRange(Time.time, 2.8f, 5.4f);
		// The tile is the count of tenths of a second mod 27: at 3.05 s, 30 % 27 = 3, giving an
		// offset of 3/27.
		Assert.Equal((int)(Time.time * 10) % 27 / 27f, material.GetTextureOffset("_MainTex").x, 5);
		Assert.Equal(0, material.GetTextureOffset("_MainTex").y);
	}
}
