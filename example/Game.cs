// The start: does the host's part. It loads the level (build scene 2), runs the frames at 60 a
// second, turns typed commands into the touches the player would make and prints what the screen
// shows after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game owns the one Level that the scene 2 builder makes. Run and Status reach the player, the
/// pause menu and the enemies only through it, and it is null while an empty scene is loaded.
/// </summary>
public class Game {
	/// <summary>
	/// Each Host.Frame call advances by this step, so 'wait 1' runs 60 frames.
	/// </summary>
	public const float Frame = 1f / 60;
	public const string Usage = "usage: move X Y | look X Y | fire | release | guns | gun N | jump | unlock | menu N | wait S | quit";
	public Level level;

	public static void Main () {
		Game game = new Game ();
		// The screen is printed once before any command, after the single frame the constructor
		// ran.
		Console.WriteLine (game.Status ());
		string line;
		// The loop stops at the end of input or at a line that trims to quit.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit")
			Console.WriteLine (game.Run (line));
	}

	public Game () {
		Time.timeScale = 1;
		// Loading scene 0 or 1 clears the level, so afterwards only wait does anything.
		Host.scenes [0] = () => Missing (0);
		Host.scenes [1] = () => Missing (1);
		Host.scenes [2] = () => level = Level.Build ();
		// LoadScene drops every object in the scene and then calls the builder stored for index 2.
		// The frame that follows runs Start on the new scripts before the first Status.
		SceneManager.LoadScene (2);
		Host.Frame (Frame);
	}

	void Missing (int scene) {
		level = null;
		Console.WriteLine ("scene " + scene + " is not in these files: the scene is empty");
	}

	// One command, as the touch it names, then a frame; wait runs frames for S seconds.
	public string Run (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// n[0] is never parsed and stays 0, so the verb itself never makes the parse fail.
		float[] n = new float [w.Length];
		for (int i = 1; i < w.Length; i++)
			if (!float.TryParse (w [i], NumberStyles.Float, CultureInfo.InvariantCulture, out n [i]))
				return Usage;
		// This is true only for exactly one whole-number argument: 'gun 2' passes, while 'gun 2.5'
		// or 'gun' fall through to Usage.
		bool whole = w.Length == 2 && n [1] == (int)n [1];
		PlayerController p = level?.player;
		// The key is the verb plus the word count, so 'move 10 -5' becomes move3. A wrong argument
		// count matches nothing and gives null.
		Action touch = (w.Length > 0 ? w [0] + w.Length : "") switch {
			"move3" => () => p.ImageJoyRight.rectTransform.anchoredPosition = new Vector2 (n [1], n [2]),
			"look3" => () => p.ImageJoyLeft.rectTransform.anchoredPosition = new Vector2 (n [1], n [2]),
			"fire1" => () => p.ShotFire (),
			"release1" => () => p.ShotFireStop (),
			"guns1" => () => p.VibOnOffGuns (),
			"gun2" when whole => () => p.EnableGuns ((int)n [1]),
			"jump1" => () => p.Jump (),
			"unlock1" => () => p.ClickDownRightJoysik (),
			"menu2" when whole => () => level.pause.OnPauseMenuCoutinueRestartExit ((int)n [1]),
			"wait2" when n [1] >= 0 => () => {
				// Seconds are rounded to frames: 0.5 gives 30 frames, and 0 gives none. A negative
				// time fails the guard above.
				for (int f = (int)Math.Round (n [1] / Frame); f > 0; f--)
					Host.Frame (Frame);
			},
			_ => null
		};
		if (touch == null)
			return Usage;
		// Touches are lambdas over p, which is null without a level, so only wait may run then.
		// Wait has already run its own frames, so it gets no extra one.
		if (w [0] == "wait" || level != null) {
			touch ();
			if (w [0] != "wait")
				Host.Frame (Frame);
		}
		return Status ();
	}

	// What the screen shows.
	public string Status () {
		if (level == null)
			return "the scene is empty";
		PlayerController p = level.player;
		// The first active model in this order is reported, and none gives null.
		GameObject model = new[] { p.Gun, p.M16, p.Catana, p.Bow }.FirstOrDefault (g => g.activeSelf);
		float pitch = p._MainCamera.transform.localRotation.eulerAngles.x;
		string s = "HP " + p.TextHP.text + " | " + p._Kills.GetComponent<Text> ().text + " | gun " + p.TypeGun + " " + (model ? model.name : "(no model)")
			+ (p.ImageGuns.activeSelf ? " | picker open" : "")
			+ " | at " + p.transform.position + " heading " + Round (p.transform.eulerAngles.y) + " pitch " + Round (pitch > 180 ? pitch - 360 : pitch)
			+ " | lock " + (p.AutoNavodka == 1 ? "on " + p.GameObjectNavod.transform.parent.gameObject.name + " " + p.GameObjectNavod.tag : p.AutoNavodka == 2 ? "released" : "off");
		// This is the living enemy closest to the player, or null once all have HP 0 or less.
		EnemyController near = level.enemies.Where (e => e.HP > 0).OrderBy (e => Vector3.Distance (e.transform.position, p.transform.position)).FirstOrDefault ();
		s += " | enemies " + level.enemies.Count (e => e.HP > 0);
		if (near)
			s += ", nearest " + near.gameObject.name + " " + Round (Vector3.Distance (near.transform.position, p.transform.position)) + " m HP " + near.HP;
		if (p.TextHeadShot.GetComponent<Animation> ().isPlaying)
			s += " | " + p.TextHeadShot.text;
		s += " | flashes " + new[] { p.MusFlashPist1, p.MusFlashPist2, p.MusFlashM161, p.MusFlashM162 }.Count (f => f.enabled && f.gameObject.activeInHierarchy)
			+ " | blood " + Host.objects.Count (o => o.GetComponent<DestroyBlood> ())
			+ " | flying " + Host.objects.Count (o => (o.GetComponent<Shiriken> () || o.GetComponent<Strela> ()) && o.transform.parent == null);
		if (p.DeadBlood.isPlaying)
			s += " | BLOOD";
		if (p.MenuVin.activeSelf)
			s += " | " + p.textRsult.text.Replace ('\n', ' ');
		if (level.pause.Menu.activeSelf)
			s += " | PAUSED";
		s += " | coins " + PlayerPrefs.GetInt ("Coins");
		(Rect at, Texture icon) drawn = Host.drawn.FirstOrDefault (d => near && d.Item2 == near.GetComponent<bl_OnScreenIcon> ().m_icon);
		return s + " | icon " + (drawn.icon ? Round (drawn.at.x) + "," + Round (drawn.at.y) : "-");
	}

	static string Round (float v) {
		// Adding 0 turns a rounded -0 into 0, so -0.3 prints as 0 and not as -0.
		return (Math.Round (v) + 0).ToString (CultureInfo.InvariantCulture);
	}
}
