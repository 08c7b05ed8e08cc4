// The level (build scene 2) as its scene holds it, built in code with the values an inspector would
// set. Art is blank: models are empty objects, clips and textures carry no content.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The fields keep what Game reads after a build; enemies holds all 20 in creation order.
/// </summary>
public class Level {
	public PlayerController player;
	public PauseMenu pause;
	public readonly List<EnemyController> enemies = new List<EnemyController> ();
	/// <summary>
	/// These names serve both as tags on each enemy's body parts and as the Tag fields of the
	/// player, katana, star and arrows, so the strings always match. The same index runs through
	/// heights and RigidbodyParts.
	/// </summary>
	static readonly string[] parts = { "Hips", "Foot", "Spine", "Head" };
	/// <summary>
	/// Each value is the local height of the part with the same index, for example Head at 1.7
	/// above the enemy's root.
	/// </summary>
	public static readonly float[] heights = { 0.9f, 0.3f, 1.3f, 1.7f };

	public static Level Build () {
		Level level = new Level ();
		// The player body stands at (0, 1, 0) with no parent; the camera 0.6 above it puts the eye
		// at 1.6.
		GameObject body = Make ("Player", null, 0, 1, 0);
		body.tag = "Player";
		body.AddComponent<Rigidbody> ();
		PlayerController p = level.player = body.AddComponent<PlayerController> ();
		p._SphereCollider = body.AddComponent<SphereCollider> ();
		p._SphereCollider.radius = 1;
		p.SpeedMove = 5;
		p.SpeedRotat = 90;
		p.JumpForce = 300;
		p.ForceShiriken = 1200;
		p.TagHips = parts [0];
		p.TagFoot = parts [1];
		p.TagSpine = parts [2];
		p.TagHead = parts [3];
		p._MainCamera = Make ("Camera", body, 0, 0.6f, 0);
		p._MainCamera.tag = "MainCamera";
		p._MainCamera.AddComponent<Camera> ();
		p.RayObject = Make ("RayObject", p._MainCamera);
		// One AudioSource serves all four weapon sound fields, and the bow reuses it below.
		p.AudioSourcePistol = p.AudioSourceShirik = p.AudioSourceCatana = p.AudioSourceM16 = body.AddComponent<AudioSource> ();
		p.clipShootPistol = new AudioClip ();
		p.clipShirik = new AudioClip ();
		p.clipCatana = new AudioClip ();
		p.clipM16 = new AudioClip ();

		// The weapons under the camera; the pistol is in hand at the start.
		p.Gun = Make ("Pistol", p._MainCamera, 0.3f, -0.3f, 0.5f);
		p.AnimationPistol = p.Gun.AddComponent<Animation> ();
		p.AnimPistol = Clip (0.3f);
		p.AnimatorPistol = p.Gun.AddComponent<Animator> ();
		p.MusFlashPist1 = Flash (p.Gun);
		p.MusFlashPist2 = Flash (p.Gun);
		// The rifle, katana and bow start inactive, so Status finds the pistol as the active
		// model.
		p.M16 = Make ("Rifle", p._MainCamera, 0.3f, -0.3f, 0.5f, false);
		p.AnimationM16 = p.M16.AddComponent<Animation> ();
		p.Anim16 = Clip (0.5f);
		p.MusFlashM161 = Flash (p.M16);
		p.MusFlashM162 = Flash (p.M16);
		p.Catana = Make ("Katana", p._MainCamera, 0.3f, -0.3f, 0.6f, false);
		p.AnimationCatana = p.Catana.AddComponent<Animation> ();
		// Over 0.4 s the clip passes from the katana's rest position (0.3, -0.3, 0.6) out to (0,
		// -0.1, 1.6) and across to (-0.3, -0.3, 0.6). When it stops, the object returns to the
		// first position.
		p.animCatana = Clip (0.4f, new Vector3 (0.3f, -0.3f, 0.6f), new Vector3 (0, -0.1f, 1.6f), new Vector3 (-0.3f, -0.3f, 0.6f));
		GameObject blade = Make ("Blade", p.Catana, 0, 0, 0.4f);
		Katana katana = blade.AddComponent<Katana> ();
		katana._AnimationCat = p.AnimationCatana;
		katana.TagHips = parts [0];
		katana.TagFoot = parts [1];
		katana.TagSpine = parts [2];
		katana.TagHead = parts [3];
		Trigger (blade, 0.4f);
		p.Bow = Make ("Bow", p._MainCamera, 0, 0, 0.5f, false);
		Bow bow = p._Bow = p.Bow.AddComponent<Bow> ();
		bow.AnimationBow = p.Bow.AddComponent<Animation> ();
		bow.animBow = Clip (0.8f);
		bow.SpawnBow = Make ("SpawnBow", p.Bow, 0, 0, 0.3f);
		bow.ArrowModel = Make ("ArrowModel", p.Bow, 0, 0, 0.3f);
		// The arrow prefab on the bow is kinematic, while the dart is not, though both are built
		// the same way.
		bow.PrefabBow = Arrow ("Arrow", true);
		bow.ForceAddStrel = 1500;
		bow._AudioSource = p.AudioSourcePistol;
		bow.clip = new AudioClip ();
		p.DartPrefab = Arrow ("Dart", false);
		p.ShirikenPrefab = Prefab ("Star", 0.05f);
		Shiriken star = p.ShirikenPrefab.AddComponent<Shiriken> ();
		star.TagHips = parts [0];
		star.TagFoot = parts [1];
		star.TagSpine = parts [2];
		star.TagHead = parts [3];
		p.BloodPrefab = new GameObject ("Blood");
		// The blood prefab is taken out of Host.objects so that it gets no frames and is not
		// counted as blood in Status. Copies made from it enter the scene.
		Host.objects.Remove (p.BloodPrefab);
		p.BloodPrefab.AddComponent<DestroyBlood> ().timeDest = 5;

		// The HUD.
		GameObject canvas = Make ("Canvas", null);
		Canvas screen = canvas.AddComponent<Canvas> ();
		p.TextHP = Make ("HP", canvas).AddComponent<Text> ();
		GameObject kills = Make ("KillLabel", canvas);
		kills.AddComponent<Text> ();
		p._Kills = kills.AddComponent<Kills> ();
		p.TextHeadShot = Make ("HeadShot", canvas).AddComponent<Text> ();
		p.TextHeadShot.text = "HEADSHOT";
		p.TextHeadShot.gameObject.AddComponent<Animation> ();
		p.clipHeadShot = Clip (1);
		// DeadBlood is inactive, so its Animation is not advanced by frames until the object is
		// turned on.
		p.DeadBlood = Make ("DeadBlood", canvas, 0, 0, 0, false).AddComponent<Animation> ();
		p.deadbloodAnim = Clip (4);
		p.ImageGuns = Make ("GunPicker", canvas, 0, 0, 0, false);
		p.MenuVin = Make ("Results", canvas, 0, 0, 0, false);
		p.textRsult = Make ("ResultText", p.MenuVin).AddComponent<Text> ();
		p.ImageJoyRight = Knob ("RightKnob", canvas);
		p.ImageJoyLeft = Knob ("LeftKnob", canvas);
		level.pause = canvas.AddComponent<PauseMenu> ();
		level.pause.Menu = Make ("PauseMenu", canvas, 0, 0, 0, false);
		// The trigger lies at (0, 0, -10) with radius 2, behind the player's start, and carries
		// the Death tag.
		Trigger (Make ("DeathZone", null, 0, 0, -10), 2).gameObject.tag = "Death";

		// Four rows of five enemies ahead, facing the player.
		for (int i = 0; i < 20; i++) {
			// The columns are x = -12, -6, 0, 6, 12 and the rows z = 20, 30, 40, 50. For example,
			// i = 7 gives 7 % 5 - 2 = 0, so x = 0, and 7 / 5 = 1, so z = 30.
			GameObject e = Make ("Enemy" + (i + 1), null, (i % 5 - 2) * 6, 0, 20 + i / 5 * 10);
			// A turn of 180 about y points each enemy's forward along -z, toward the player near
			// the origin.
			e.transform.rotation = Quaternion.Euler (0, 180, 0);
			EnemyController enemy = e.AddComponent<EnemyController> ();
			level.enemies.Add (enemy);
			enemy._AnimatorEnemy = e.AddComponent<Animator> ();
			enemy._NavMeshAgent = e.AddComponent<NavMeshAgent> ();
			enemy._NavMeshAgent.speed = 3;
			// The radius 12 trigger sits on the enemy root itself, apart from the 0.2 colliders on
			// its parts.
			Trigger (e, 12);
			// RayEnemy is 1.6 up and 0.5 ahead in local space, so with the turn it is on the
			// player's side.
			enemy.RayEnemy = Make ("RayEnemy", e, 0, 1.6f, 0.5f);
			enemy.TolkNap = Make ("TolkNap", e);
			enemy.AudioSourcePistol = e.AddComponent<AudioSource> ();
			enemy.clipShootPistol = new AudioClip ();
			enemy.TagPlayer = "Player";
			enemy.SpeedForce = 300;
			enemy.TimeFire = 1;
			enemy.DistMin = 5;
			enemy.DistMax = 10;
			// All enemies share the single KillLabel object that also feeds the HUD kill text.
			enemy.textKils = kills;
			enemy.RigidbodyParts = new Rigidbody [4];
			for (int n = 0; n < 4; n++) {
				GameObject part = Make (parts [n], e, 0, heights [n], 0);
				part.tag = parts [n];
				// Each part points back to its enemy, so a hit on a tagged part can reach the
				// enemy that owns it.
				part.AddComponent<PosredEnemyContrl> ()._EnemyController = enemy;
				enemy.RigidbodyParts [n] = part.AddComponent<Rigidbody> ();
				part.AddComponent<SphereCollider> ().radius = 0.2f;
			}
			bl_OnScreenIcon icon = e.AddComponent<bl_OnScreenIcon> ();
			icon.m_canvas = screen;
			// Each enemy gets its own texture, which lets Status pick out the nearest enemy's icon
			// by reference.
			icon.m_icon = new Texture2D (16, 16);
		}
		return level;
	}

	/// <summary>
	/// A new object starts at the world origin and SetParent keeps that pose. The local position is
	/// set only after parenting, so x, y and z are relative to the parent. An inactive object also
	/// makes its children inactive in the hierarchy.
	/// </summary>
	static GameObject Make (string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true) {
		GameObject o = new GameObject (name);
		o.transform.SetParent (parent?.transform);
		o.transform.localPosition = new Vector3 (x, y, z);
		o.SetActive (active);
		return o;
	}

	/// <summary>
	/// With fewer than two positions the clip only runs for its length and moves nothing.
	/// </summary>
	static AnimationClip Clip (float length, params Vector3[] positions) {
		return new AnimationClip { length = length, positions = positions };
	}

	static SphereCollider Trigger (GameObject o, float radius) {
		SphereCollider c = o.AddComponent<SphereCollider> ();
		c.isTrigger = true;
		c.radius = radius;
		return c;
	}

	static MeshRenderer Flash (GameObject gun) {
		GameObject flash = Make ("Flash", gun, 0, 0, 0.3f);
		// The 0.05 s timeDisable is three frames at 60 per second.
		flash.AddComponent<MuzzleFlash> ().timeDisable = 0.05f;
		MeshRenderer r = flash.AddComponent<MeshRenderer> ();
		// Flashes start with their renderer off, so Status counts 0 until something enables one.
		r.enabled = false;
		return r;
	}

	static Image Knob (string name, GameObject canvas) {
		GameObject knob = Make (name, canvas);
		// The RectTransform must exist before any use of Image.rectTransform, which only looks it
		// up. The move and look commands write its anchoredPosition.
		knob.AddComponent<RectTransform> ();
		return knob.AddComponent<Image> ();
	}

	// Prefabs are kept out of the scene; projectiles fly straight, without gravity.
	static GameObject Prefab (string name, float radius) {
		GameObject o = new GameObject (name);
		// Instantiate builds its copies with new GameObject, which puts them back into the scene
		// even though the prefab stays out.
		Host.objects.Remove (o);
		o.AddComponent<Rigidbody> ().useGravity = false;
		Trigger (o, radius);
		return o;
	}

	static GameObject Arrow (string name, bool onBow) {
		GameObject o = Prefab (name, 0.05f);
		// Only the copy held on the bow is kinematic; the dart keeps a dynamic rigidbody.
		o.GetComponent<Rigidbody> ().isKinematic = onBow;
		Strela s = o.AddComponent<Strela> ();
		s.TagHips = parts [0];
		s.TagFoot = parts [1];
		s.TagSpine = parts [2];
		s.TagHead = parts [3];
		return o;
	}
}
