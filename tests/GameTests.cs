// One short test for each thing the game does, then the rules those rest on. Each builds the level
// with the example's own builder and plays it with the example's commands and frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives a fresh Game through text commands and checks weapons, movement, enemies, menus and saved
/// coins by reading back its objects, console output and draw calls. The constructor moves the
/// current folder to a new temporary directory and captures console output before the Game is
/// built, so each test's saved values and printed lines stay apart, and Dispose deletes that
/// folder. Small helpers read state back and set up common cases such as aiming at one body part or
/// killing every enemy. Tests that build another Game overwrite the field, so from then on the
/// helpers read the new level.
/// </summary>
public class GameTests : IDisposable {
	Game game;
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own folder.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory ().FullName;

	// Each test keeps its saved values in a folder of its own.
	public GameTests () {
		Directory.SetCurrentDirectory (folder);
		// Captured before the Game starts so that Adverts and the missing-scene messages can be
		// read from everything printed.
		Console.SetOut (output);
		game = new Game ();
	}

	public void Dispose () {
		Directory.Delete (folder, true);
	}

	PlayerController P {
		get { return game.level.player; }
	}

	// The enemy straight ahead, 20 m off.
	EnemyController Target {
		get { return game.level.enemies [2]; }
	}

	int Flying {
		// A star, or an arrow or dart (both carry Strela), counts only once it has no parent, so
		// an arrow still held on the bow is left out.
		get { return Host.objects.Count (o => (o.GetComponent<Strela> () || o.GetComponent<Shiriken> ()) && o.transform.parent == null); }
	}

	int Adverts {
		// Counts lines over all output since the test began, so tests that repeat a step compare
		// the count before and after.
		get { return output.ToString ().Split ('\n').Count (l => l.Contains ("a rewarded video was asked for")); }
	}

	void Run (params string[] commands) {
		foreach (string c in commands)
			Assert.NotEqual (Game.Usage, game.Run (c));
	}

	// Lifts or lowers the enemy ahead until the level aim meets that part (0 hips, 1 foot, 2 spine,
	// 3 head), and lets go of the lock so the camera stays level.
	void Aim (int part) {
		// With the feet lowered by the part's height, that part stays at 1.6 m whichever part is
		// chosen.
		Target.transform.position = new Vector3 (0, 1.6f - Level.heights [part], 20);
		// Resetting to 100 lets each shot after an Aim be measured on its own.
		Target.HP = 100;
		Run ("unlock", "wait 0.02");
	}

	void KillAll () {
		foreach (EnemyController e in game.level.enemies)
			e.HP = 0;
	}

	[Fact]
	public void Joysticks_walk_turn_and_pitch () {
		Run ("unlock", "look 0 1", "wait 1", "look 0 0", "wait 0.5");
		// A second of full pitch input, then half a second idle, leaves the camera close to
		// straight up (forward y at least 0.99).
		Assert.InRange (P._MainCamera.transform.forward.y, 0.99f, 1);
		Run ("look 1 0", "wait 1", "look 0 0");
		Assert.InRange (P.transform.eulerAngles.y, 88, 95);
		// After the 90 degree turn, forward walks along +x and right along -z, about 5 m in each
		// second.
		Run ("move 0 1", "wait 1", "move 1 0", "wait 1", "move 0 0");
		Assert.InRange (P.transform.position.x, 4.5f, 5.5f);
		Assert.InRange (P.transform.position.z, -5.5f, -4.5f);
	}

	[Fact]
	public void Picker_opens_closes_and_shows_the_chosen_model () {
		Run ("guns");
		Assert.True (P.ImageGuns.activeSelf);
		Run ("guns");
		Assert.False (P.ImageGuns.activeSelf);
		// Guns 1 and 4 have no model in this list, so for them the check expects none of the four
		// models active, and for the others exactly the chosen one.
		GameObject[] models = { P.Gun, null, P.Catana, P.Bow, null, P.M16 };
		for (int n = 0; n < 6; n++) {
			Run ("guns", "gun " + n);
			Assert.Equal (n, P.TypeGun);
			Assert.False (P.ImageGuns.activeSelf);
			Assert.Equal (models.Where (m => m == models [n] && m), new[] { P.Gun, P.Catana, P.Bow, P.M16 }.Where (m => m.activeSelf));
		}
	}

	[Fact]
	public void Pistol_hits_the_part_aimed_at () {
		Aim (3);
		Run ("fire");
		Assert.True (P.AnimationPistol.isPlaying);
		Assert.True (P.MusFlashPist1.enabled && P.MusFlashPist2.enabled);
		Assert.Same (P.clipShootPistol, P.AudioSourcePistol.clip);
		// A head shot takes the whole 100 HP at once.
		Assert.Equal (0, Target.HP);
		Assert.True (P.TextHeadShot.GetComponent<Animation> ().isPlaying);
		Transform head = Target.TolkNap.transform.parent;
		Assert.Equal ("Head", head.gameObject.tag);
		Assert.Equal (0.2f, Vector3.Distance (Target.TolkNap.transform.position, head.position), 3);
		Assert.Equal (0, Vector3.Distance (Host.objects.Single (o => o.GetComponent<DestroyBlood> ()).transform.position, P.hit.point), 3);
	}

	[Fact]
	public void Rifle_fires_every_tenth_of_a_second_while_held () {
		Aim (0);
		// Hips take 10 per rifle hit, so the first shot lands on the press (100 to 90) and one
		// more by 0.13 s; after release none lands.
		Run ("gun 5", "fire");
		Assert.Equal (90, Target.HP);
		Assert.True (P.MusFlashM161.enabled && P.MusFlashM162.enabled);
		Run ("wait 0.13");
		Assert.Equal (80, Target.HP);
		Run ("release", "wait 1");
		Assert.Equal (80, Target.HP);
	}

	[Fact]
	public void Star_hits_the_first_part_or_goes_after_five_seconds () {
		Aim (2);
		Run ("gun 1", "fire");
		Assert.Equal (1, Flying);
		Run ("wait 1");
		// A star in the spine deals 40, so 100 becomes 60.
		Assert.Equal (60, Target.HP);
		Assert.Equal (0, Flying);
		// Looking up for half a second sends the next star past everything, so it is still flying
		// at 4.8 s and gone by 5.1 s.
		Run ("look 0 1", "wait 0.5", "look 0 0", "fire", "wait 4.8");
		Assert.Equal (1, Flying);
		Run ("wait 0.3");
		Assert.Equal (0, Flying);
	}

	[Fact]
	public void Katana_swing_cuts_the_parts_it_sweeps () {
		Run ("gun 2");
		Target.transform.position = new Vector3 (0, 0, 2.2f);
		Run ("wait 0.1");
		Assert.Equal (100, Target.HP);
		Run ("fire", "wait 0.4");
		// Every part cut in one swing deals damage and HP is not held at zero, so 100 falls to
		// -100, 200 damage in 0.4 s.
		Assert.Equal (-100, Target.HP);
	}

	[Fact]
	public void Bow_shoots_and_reloads_once_the_clip_ends () {
		Run ("gun 3");
		Aim (2);
		GameObject first = P._Bow.FireStrelObject;
		Assert.Same (P._Bow.SpawnBow.transform, first.transform.parent);
		// The second press comes while no arrow is loaded, so only one arrow flies.
		Run ("fire", "fire");
		Assert.Equal (1, Flying);
		Assert.Null (P._Bow.FireStrelObject);
		Run ("wait 1");
		// An arrow in the spine deals 45.
		Assert.Equal (55, Target.HP);
		Assert.Equal (0, Flying);
		Assert.NotSame (first, P._Bow.FireStrelObject);
		Assert.Same (P._Bow.SpawnBow.transform, P._Bow.FireStrelObject.transform.parent);
	}

	[Fact]
	public void Dart_leaves_its_offset_and_hits_like_an_arrow () {
		Aim (1);
		Run ("gun 4", "fire");
		Transform dart = Host.objects.Single (o => o.GetComponent<Strela> ()).transform;
		Assert.Null (dart.parent);
		// The dart leaves unparented, about 0.1 m behind the player's start at z 0.
		Assert.InRange (dart.position.z, -0.15f, -0.05f);
		Run ("wait 1");
		// A dart in the foot deals 40, the same as an arrow.
		Assert.Equal (60, Target.HP);
	}

	[Fact]
	public void Jump_rises_lands_and_waits_two_seconds () {
		Run ("jump", "wait 0.3");
		Assert.True (P.transform.position.y > 1.8f);
		Run ("wait 1");
		Assert.Equal (1, P.transform.position.y, 3);
		// At 1.3 s the jump is refused though the player has landed; at 2.1 s the next one is
		// taken.
		Run ("jump", "wait 0.3");
		Assert.Equal (1, P.transform.position.y, 3);
		Run ("wait 0.5", "jump", "wait 0.3");
		Assert.True (P.transform.position.y > 1.8f);
	}

	[Fact]
	public void Lock_on_follows_a_living_enemy_until_released_or_dead () {
		Assert.Equal (1, P.AutoNavodka);
		Target.transform.position = new Vector3 (2, 0, 20);
		Run ("wait 0.05");
		Vector3 look = P._MainCamera.transform.forward;
		// With the enemy 2 m right and 20 m ahead, the camera's x to z ratio is 2 / 20 = 0.1, so
		// it looks straight at it.
		Assert.Equal (0.1f, look.x / look.z, 2);
		Run ("unlock", "wait 0.5");
		Assert.Equal (2, P.AutoNavodka);
		Target.transform.position = new Vector3 (10, 0, 20);
		Run ("wait 0.02");
		Assert.Equal (0, P.AutoNavodka);
		// A press with nothing locked is not kept for the next lock.
		Run ("unlock");
		Target.transform.position = new Vector3 (2, 0, 20);
		Run ("wait 0.02");
		// The earlier press did not release this new lock.
		Assert.Equal (1, P.AutoNavodka);
		Target.HP = 0;
		Run ("wait 0.02");
		Assert.Equal (0, P.AutoNavodka);
	}

	[Fact]
	public void Enemy_idles_then_chases_faces_and_fires () {
		Run ("wait 1");
		Assert.Equal (0, Target.GoNavMesh);
		Assert.Equal (20, Target.transform.position.z, 3);
		Assert.InRange (Target.DistanceStop, 5, 10);
		Run ("move 0 1", "wait 1.6", "move 0 0", "wait 3");
		Assert.InRange (Vector3.Distance (Target.transform.position, P.transform.position), 0, Target.DistanceStop);
		Assert.Equal (1, Target.Fire);
		Assert.True (Target.transform.forward.z < -0.99f);
		// One chance every 0.05 s wait, each costing 0 or 5 HP, and over 60 waits at least one
		// shot must land.
		Target.TimeFire = 0.05f;
		for (int shot = 0; shot < 60; shot++) {
			int before = P.HP;
			Run ("wait 0.05");
			Assert.Contains (before - P.HP, new[] { 0, 5 });
		}
		Assert.Same (Target.clipShootPistol, Target.AudioSourcePistol.clip);
		Assert.InRange (P.HP, 0, 95);
	}

	[Fact]
	public void Enemy_falls_once_when_its_hp_runs_out () {
		Aim (3);
		Run ("fire");
		Assert.False (Target._AnimatorEnemy.enabled);
		Assert.False (Target._NavMeshAgent.enabled);
		Assert.All (Target.RigidbodyParts, r => Assert.True (r.useGravity));
		Transform head = Target.ObjectTolk.transform;
		float from = head.position.z;
		Run ("wait 1");
		// Within a second the head moves over 1 m further along +z, away from the player.
		Assert.True (head.position.z > from + 1);
		Assert.Equal (0.2f, Target.RigidbodyParts [0].transform.position.y, 3);
		// Pushing HP further below zero must not count the same kill twice.
		Target.HP -= 50;
		Run ("wait 0.1");
		Assert.Equal (1, P._Kills._Kills);
	}

	[Fact]
	public void Kill_label_reads_the_count () {
		game.level.enemies [0].HP = 0;
		game.level.enemies [1].HP = 0;
		Run ("wait 0.05");
		Assert.Equal ("KILL: 2", P._Kills.GetComponent<Text> ().text);
	}

	[Fact]
	public void Death_shows_the_results_after_the_overlay_and_stops_time () {
		Target.HP = 0;
		P.HP = -7;
		Run ("wait 0.02");
		// HP of -7 is shown as 0.
		Assert.Equal ("0", P.TextHP.text);
		Assert.True (P.DeadBlood.isPlaying);
		Run ("wait 4.1");
		Assert.True (P.MenuVin.activeSelf);
		// The one kill gives one coin, saved under Coins, and time stops.
		Assert.Equal ("KILL -1\nCOINS +1", P.textRsult.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void Twenty_kills_win () {
		KillAll ();
		Run ("wait 0.05");
		Assert.True (P.MenuVin.activeSelf);
		Assert.Equal ("KILL -20\nCOINS +20", P.textRsult.text);
		Assert.Equal (20, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void Death_zone_drops_hp_to_zero () {
		// A second and a half of walking backward reaches the death zone.
		Run ("move 0 -1", "wait 1.5");
		Assert.Equal (0, P.HP);
	}

	[Fact]
	public void Pause_menu_pauses_resumes_and_loads_scenes () {
		Run ("menu 0");
		Assert.True (game.level.pause.Menu.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Run ("menu 1");
		Assert.False (game.level.pause.Menu.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Level first = game.level;
		P.HP = 50;
		// Reloading builds a new level with full HP and time running again.
		Run ("menu 0", "menu 2");
		Assert.NotSame (first, game.level);
		Assert.Equal (100, P.HP);
		Assert.Equal (1, Time.timeScale);
		Run ("menu 3");
		// After leaving, the level is null, so a new Game is needed before the next command.
		Assert.Null (game.level);
		game = new Game ();
		Run ("menu 4");
		Assert.Contains ("scene 0 is not in these files", output.ToString ());
		Assert.Contains ("scene 1 is not in these files", output.ToString ());
	}

	[Fact]
	public void Muzzle_flash_goes_out () {
		Run ("fire");
		Assert.True (P.MusFlashPist1.enabled);
		Run ("wait 0.1");
		Assert.False (P.MusFlashPist1.enabled || P.MusFlashPist2.enabled);
	}

	[Fact]
	public void Blood_decal_goes_after_its_time () {
		Run ("fire");
		Assert.Single (Host.objects, o => o.GetComponent<DestroyBlood> ());
		Run ("wait 5");
		Assert.DoesNotContain (Host.objects, o => o.GetComponent<DestroyBlood> ());
	}

	[Fact]
	public void Mouse_look_turns_camera_and_body_smoothed_and_clamped () {
		GameObject body = new GameObject ("Body");
		GameObject eye = new GameObject ("Eye");
		eye.transform.SetParent (body.transform);
		SimpleSmoothMouseLook look = eye.AddComponent<SimpleSmoothMouseLook> ();
		look.X = look.Y = true;
		look.characterBody = body;
		Host.axes ["Mouse X"] = 1;
		Host.axes ["Mouse Y"] = 1;
		Run ("wait 0.02");
		// The first frame turns the body by exactly 1 degree; smoothing then builds the turn to 30
		// to 90 degrees by 0.27 s.
		Assert.Equal (1, body.transform.eulerAngles.y, 3);
		Run ("wait 0.25");
		Assert.InRange (body.transform.eulerAngles.y, 30, 90);
		Run ("wait 2");
		Host.axes.Clear ();
		Run ("wait 1");
		// After the input stops, the eye's pitch is held near its limit, looking straight up.
		Assert.InRange (eye.transform.forward.y, 0.9999f, 1);
	}

	[Fact]
	public void Icon_is_drawn_over_the_enemy_and_not_behind () {
		bl_OnScreenIcon icon = Target.GetComponent<bl_OnScreenIcon> ();
		Rect at = Host.drawn.Single (d => d.Item2 == icon.m_icon).Item1;
		// With the enemy dead ahead, the icon's left edge is 8 px left of the centre of the 800 px
		// wide screen.
		Assert.Equal (392, at.x, 1);
		Assert.True (at.y > 292);
		// Off the right and bottom edges the icon stays 12 px inside the 800 x 600 screen.
		Run ("unlock");
		Target.transform.position = new Vector3 (30, -30, 20);
		Run ("wait 0.02");
		at = Host.drawn.Single (d => d.Item2 == icon.m_icon).Item1;
		Assert.Equal (new Vector2 (780, 580), new Vector2 (at.x, at.y));
		Target.transform.position = new Vector3 (0, 0, -5);
		Run ("wait 0.02");
		// An enemy behind the camera gets no icon.
		Assert.DoesNotContain (Host.drawn, d => d.Item2 == icon.m_icon);
		Target.transform.position = new Vector3 (0, 0, 20);
		icon.useUgui = true;
		icon.m_image = new GameObject ("Marker").AddComponent<Image> ();
		icon.m_image.gameObject.AddComponent<RectTransform> ();
		Run ("wait 0.02");
		// With the image set, the position goes to its anchored position and nothing is drawn
		// directly.
		Assert.Equal (200, icon.m_image.rectTransform.anchoredPosition.x, 1);
		Assert.DoesNotContain (Host.drawn, d => d.Item2 == icon.m_icon);
	}

	[Fact]
	public void The_win_asks_once_for_a_rewarded_video_that_is_not_served () {
		KillAll ();
		Run ("wait 1");
		// The request is made once, not again in the frames that follow.
		Assert.Equal (1, Adverts);
	}

	[Fact]
	public void Each_weapon_deals_its_damage_to_each_part () {
		// One row per gun number and one column per part (hips, foot, spine, head); the katana and
		// dart rows are null because they are not fired here.
		int[][] damage = { new[] { 30, 30, 40, 100 }, new[] { 35, 35, 40, 100 }, null, new[] { 40, 40, 45, 100 }, null, new[] { 10, 10, 15, 100 } };
		foreach (int gun in new[] { 0, 1, 3, 5 }) {
			game = new Game ();
			Run ("gun " + gun);
			for (int part = 0; part < 4; part++) {
				Aim (part);
				Run ("fire");
				if (gun == 5)
					Run ("release");
				Run ("wait 1");
				Assert.Equal (100 - damage [gun] [part], Target.HP);
			}
		}
	}

	[Fact]
	public void Pistol_waits_for_its_recoil_clip () {
		Aim (0);
		Run ("fire", "fire");
		// The second press falls inside the recoil clip and is dropped, so two presses deal 30
		// once; 0.3 s later a shot lands again, 70 to 40.
		Assert.Equal (70, Target.HP);
		Run ("wait 0.3", "fire");
		Assert.Equal (40, Target.HP);
	}

	[Fact]
	public void Katana_is_harmless_when_not_swinging () {
		Run ("gun 2", "unlock", "wait 0.02");
		// The spine is placed on the katana's resting blade, so any damage would come from contact
		// alone.
		Target.transform.position = P.Catana.GetComponentInChildren<Katana> ().transform.position - new Vector3 (0, Level.heights [2], 0);
		Run ("wait 0.1");
		Assert.Equal (100, Target.HP);
	}

	[Fact]
	public void Enemy_closes_in_while_its_aim_is_blocked_down_to_about_three () {
		Run ("move 0 1", "wait 1.6", "move 0 0", "wait 3");
		// The wall ends short of where the enemy's aim ray starts at any stop just above 3, so the
		// ray, which misses a collider it starts inside, meets the wall there too.
		GameObject wall = new GameObject ("Wall");
		wall.AddComponent<SphereCollider> ().radius = 0.5f;
		wall.transform.position = P.transform.position + new Vector3 (0, 0.6f, 1.6f);
		Run ("wait 5");
		// The blocked enemy shrinks its stop distance from 5 to 10 down to between 2 and 3 and
		// comes that close.
		Assert.InRange (Target.DistanceStop, 2, 3);
		Assert.InRange (Vector3.Distance (Target.transform.position, P.transform.position), 0, 3);
	}

	[Fact]
	public void Death_results_wait_for_three_seconds_and_for_the_overlay () {
		P.HP = 0;
		Run ("wait 3.5");
		// At 3.5 s the overlay is still playing, and by 4.1 s the results show; with a 1 s overlay
		// they wait for the 3 s mark instead, shown at 3.1 s but not at 2.9 s.
		Assert.False (P.MenuVin.activeSelf);
		Run ("wait 0.6");
		Assert.True (P.MenuVin.activeSelf);
		game = new Game ();
		P.deadbloodAnim.length = 1;
		P.HP = 0;
		Run ("wait 2.9");
		Assert.False (P.MenuVin.activeSelf);
		Run ("wait 0.2");
		Assert.True (P.MenuVin.activeSelf);
	}

	[Fact]
	public void Coins_are_added_once_at_death_and_once_at_the_win () {
		Target.HP = 0;
		P.HP = 0;
		Run ("wait 5", "wait 1");
		// The extra second after the results adds no second coin.
		Assert.Equal (1, PlayerPrefs.GetInt ("Coins"));
		game = new Game ();
		KillAll ();
		Run ("wait 1");
		// Saved coins carry into the new Game, so the win's 20 makes 21.
		Assert.Equal (21, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void Death_asks_for_an_advert_two_times_in_three () {
		for (int i = 0; i < 60; i++) {
			game = new Game ();
			P.HP = 0;
			int before = Adverts;
			Run ("wait 0.5");
			Assert.InRange (Adverts - before, 0, 1);
		}
		// 60 deaths at two in three would average 40 requests; the bounds 20 to 58 leave wide room
		// for chance.
		Assert.InRange (Adverts, 20, 58);
	}

	[Fact]
	public void Input_is_ignored_while_paused () {
		Aim (0);
		Run ("menu 0", "fire", "guns", "jump", "move 0 1", "look 1 1", "wait 1");
		Assert.Equal (100, Target.HP);
		Assert.False (P.ImageGuns.activeSelf);
		// While paused, neither walking nor turning moves the player from the start.
		Assert.Equal ("(0.0, 1.0, 0.0)", P.transform.position.ToString ());
		Assert.Equal (0, P.transform.eulerAngles.y, 3);
		Run ("move 0 0", "look 0 0", "menu 1", "wait 0.3");
		// After resuming, the jump pressed during the pause does not happen.
		Assert.Equal (1, P.transform.position.y, 3);
	}
}
