/*
 * Checks the play scene's controls on a 1280x800 screen: placing the cue ball, turning and raising
 * the view, the spin pad, charging a shot, the cue level and chalk, pause and the two-player bar.
 * Positions are compared through Near, which allows an error of 0.01.
 */
using UnityEngine;
using Xunit;

// The scene play with Controller on the main camera and ball on the cue ball.
public class TableTests : Game
{
	static string Shooter => Controller.player1 ? "Alexandri" : "Bob";

	static Controller Table => Camera.main.GetComponent<Controller>();

	[Fact]
	public void The_cue_ball_is_placed_by_drags_within_its_limits_and_done_starts_aiming()
	{
		// Entering play prints two ad lines, and the object balls stay frozen until Done.
		Assert.Contains("ad: Heyzap interstitial\nad: banner", Run(TwoPlayers));
		Assert.Contains($"label \"{Shooter}: Place The CueBall...\"", Screen);
		Assert.Equal(RigidbodyConstraints.FreezeAll, GameObject.Find("ball_5").rigidbody.constraints);
		// Together the two 100-pixel drags move the cue ball from (44, 20, -18) by +5 in x and -5
		// in z.
		Run("drag 640 400 540 400 0.5\ndrag 640 400 640 300 0.5");
		Assert.Equal(new Vector3(49, 20, -23), At("manna(Clone)"), new Near());
		// Longer drags stop at the placing limits x 36 and z -34.
		Run("drag 640 400 1240 400 1.5\ndrag 640 400 640 100 1.5");
		Assert.Equal(new Vector3(36, 20, -34), At("manna(Clone)"), new Near());
		Assert.Null(GameObject.Find("Cue Stick"));

		Run(Done);
		Assert.Equal(RigidbodyConstraints.None, GameObject.Find("ball_5").rigidbody.constraints);
		Assert.NotNull(GameObject.Find("Cue Stick"));
		// The camera sits 25 behind the cue ball in x and 10 above it: 36 + 25 = 61, 20 + 10 = 30.
		Assert.Equal(new Vector3(61, 30, -34), At("Main Camera"), new Near());
		Run("wait 0.1\ndrag 640 400 540 400 0.5");
		Assert.Equal(new Vector3(36, 20, -34), At("manna(Clone)"), new Near());
	}

	[Fact]
	public void Drags_turn_the_view_about_the_cue_ball_and_raise_it_and_the_laser_ends_at_the_first_collider()
	{
		Run(TwoPlayers + "\n" + Done + "\nwait 0.1");
		// Before any turn the laser runs straight along -x from the cue ball at (44, 20, -18).
		Assert.Equal(new Vector3(1, 20, -18), Table.lr.GetPosition(1), new Near());
		Run("drag 640 400 740 400 0.5");
		var camera = Camera.main.transform;
		float turn = camera.eulerAngles.y - 270;
		Assert.InRange(turn, 10, 40);
		Assert.Equal(90 + turn, GameObject.Find("Cue Stick").transform.eulerAngles.y, 3);
		var back = camera.position - At("manna(Clone)");
		Assert.Equal(25, new Vector3(back.x, 0, back.z).magnitude, 3);
		var end = Table.lr.GetPosition(1);
		// The laser stops where Physics.Raycast meets the first collider, here at z -1, on a line
		// from the cue ball parallel to the camera's forward.
		Assert.Equal(-1, end.z, 3);
		Assert.Equal(camera.forward.x / camera.forward.z, (end.x - 44) / (end.z + 18), 2);

		Run("drag 640 600 640 200 2");
		Assert.InRange(camera.position.y, 39.9f, 40.3f);
		Run("drag 640 200 640 700 3");
		Assert.InRange(camera.position.y, 22.7f, 23.1f);

		Run("tap 70 480");
		Assert.NotNull(GameObject.Find("Top Camera"));
		Run("tap 70 480");
		Assert.Null(GameObject.Find("Top Camera"));
	}

	[Fact]
	public void The_spin_pad_moves_the_dot_inside_it_and_done_sets_the_bounciness()
	{
		Run(TwoPlayers + "\n" + Done + "\ntap 60 600\ndrag 640 400 700 500 0.5");
		// The dot is drawn at (640, 350) plus the 60 by 100 drag.
		Assert.Contains("texture dot (700, 450, 60, 60)", Screen);
		Run("tap 1100 50");
		// The bounciness comes from the dot's y: (450 - 240) / 260 is about 0.81.
		Assert.Equal((450 - 240) / 260f, Table.bounce.bounciness, 4);
		Run("tap 60 600\ndrag 640 400 830 590 0.5\ntap 1100 50");
		Assert.Equal(1, Table.bounce.bounciness, 4);
		// On a 1920x1200 screen the finger's pixels are scaled to the pad's design units.
		(Engine.width, Engine.height) = (1920, 1200);
		// At 1920 wide a pixel is 2/3 of a design unit, so the 90 by 75 pixel drag is 60 by 50,
		// placing the dot at (700, 400).
		Run("tap 90 900\ndrag 960 600 1050 675 0.5");
		Assert.Contains("texture dot (700, 400, 60, 60)", Screen);
	}

	[Fact]
	public void Holding_hit_charges_the_power_and_the_cue_drives_the_cue_ball_along_the_aim()
	{
		Run(TwoPlayers + "\n" + Done);
		bool first = Controller.player1;
		Run("press 1216 736 0.3");
		// Holding for 0.3 s charges the power to about 3.3 while the cue draws back in +x; after
		// release it swings forward in -x.
		Assert.InRange(Controller.power, 3.2f, 3.4f);
		Assert.True(GameObject.Find("Cue Stick").rigidbody.velocity.x > 0);
		Run("wait 0.5");
		Assert.True(GameObject.Find("Cue Stick").rigidbody.velocity.x < 0);
		Assert.Equal(3250, first ? Controller.clevel1 : Controller.clevel2);
		Assert.Equal(3500, first ? Controller.clevel2 : Controller.clevel1);
		Assert.Contains("sound: b2s", Run("trigger manna(Clone) \"Cue Stick\""));
		// AddForce scales by the 0.02 step, so the speed is dir.x times power times 3250 times 1.5
		// times 0.02.
		float expected = Controller.dir.x * Controller.power * 3250 * 1.5f * 0.02f;
		Assert.Equal(expected, GameObject.Find("manna(Clone)").rigidbody.velocity.x, 2);
		Assert.True(expected < -200);
		Assert.Null(GameObject.Find("Cue Stick"));
	}

	[Fact]
	public void The_power_swings_back_down_after_5()
	{
		Run(TwoPlayers + "\n" + Done + "\npress 1216 736 0.9");
		// Held for 0.9 s, the power rises to 5 and falls back, ending between 0.5 and 0.9.
		Assert.InRange(Controller.power, 0.5f, 0.9f);
	}

	// Each shot pots a ball, so the same player shoots again with a level one step lower.
	[Fact]
	public void The_level_falls_with_each_shot_to_2800_and_chalk_resets_it()
	{
		Run(TwoPlayers + "\n" + Done);
		bool first = Controller.player1;
		foreach (int n in new[] { 1, 2, 3, 4 })
			Run($"press 1216 736 0.3\nwait 0.5\ntrigger manna(Clone) \"Cue Stick\"\ncollide manna(Clone) ball_{n}\ntrigger pocket ball_{n}\nwait 4");
		Assert.Equal(first, Controller.player1);
		// After four potting shots the same player's level is 2800, and chalk at 65 740 restores
		// 3500.
		Assert.Equal(2800, first ? Controller.clevel1 : Controller.clevel2);
		Assert.Contains("button l4", Screen);
		Assert.Contains("sound: chalk", Run("tap 65 740"));
		Assert.Equal(3500, first ? Controller.clevel1 : Controller.clevel2);
	}

	[Fact]
	public void Escape_and_the_pause_button_pause_and_resume_restart_and_menu_do_what_they_say()
	{
		Run(TwoPlayers);
		// Escape during placement pauses with an ad line; 50 160 is the pause button, 620 520
		// restarts and 275 520 goes to the menu.
		Assert.Contains("ad: AdMob interstitial", Run("key escape"));
		Assert.Contains("texture gamepaused", Screen);
		Run("tap 965 520");
		Assert.Equal(1, Time.timeScale);
		Run(Done + "\ntap 50 160");
		Assert.Equal(0, Time.timeScale);
		Run("key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("button hit_btn", Screen);
		Run("tap 50 160\ntap 620 520\nwait 0.1");
		Assert.Equal("play", Application.loadedLevelName);
		Assert.Contains("button done", Screen);
		Run("key escape\ntap 275 520\nwait 0.1");
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	[Fact]
	public void The_two_player_bar_shows_names_flags_balls_with_potted_ones_faded_and_the_shooter()
	{
		Run(TwoPlayers + "\n" + Done + "\ntrigger pocket ball_3\nwait 0.1");
		foreach (var item in new[] { "label \"Alexandri\"", "label \"Bob\"", "texture bra (35, 0", "texture wal (1145, 0",
			"texture solid_0 (360", "texture queen", "texture stripe_0", "texture fade (485, 21" })
			Assert.Contains(item, Screen);
		Assert.Single(Engine.screen, i => i.StartsWith("texture fade"));
		Assert.Contains(Controller.player1 ? "texture teer (212" : "texture teer (950", Screen);
	}

	[Fact]
	public void In_the_editor_a_held_mouse_turns_the_view()
	{
		// In editor mode, holding the mouse for a second turns the view below 270 degrees.
		Start(editor: true);
		Run(TwoPlayers + "\n" + Done + "\npress 640 400 1");
		Assert.InRange(Camera.main.transform.eulerAngles.y, 200, 269);
	}
}

class Near : IEqualityComparer<Vector3>
{
	public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;

	/// <summary>
	/// Every vector gets the same hash, so matching rests on Equals alone.
	/// </summary>
	public int GetHashCode(Vector3 v) => 0;
}
