/*
 * Drives a touch-controlled first-person player from on-screen joystick images: the left handle's
 * anchored offset turns the body and pitches the camera, the right handle moves the body, and UI
 * buttons call ShotFire, Jump, EnableGuns and VibOnOffGuns. Weapon behaviour branches on TypeGun,
 * and hitscan weapons go through FireRayCast, which reaches the hit part's EnemyController via
 * PosredEnemyContrl and subtracts HP by body part. A forward ray in Update sets AutoNavodka to 1
 * on a living enemy part, and LateUpdate then holds the camera on it until the enemy dies or the
 * right joystick is pressed. Update also ends the round on 20 kills or at zero HP, adding the
 * kills to the stored Coins and showing MenuVin.
 */
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Common;
using AppodealAds.Unity.Api;

public class PlayerController : MonoBehaviour {

	public float SpeedMove;
	public float SpeedRotat;
	public Animator AnimatorPistol;
	public Animation AnimationCatana;
	public Animation DeadBlood;

	public Animation AnimationPistol;
	public Animation AnimationM16;
	public AnimationClip animCatana;
	public AnimationClip deadbloodAnim;
	public AnimationClip AnimPistol;
	public AnimationClip Anim16;
	public int FireShot;
	/// <summary>
	/// 1 while a jump is cooling down; Update counts tm2 up and clears both 2 seconds after Jump
	/// set it.
	/// </summary>
	public int _Jump;
	public AudioSource AudioSourcePistol;
	public AudioSource AudioSourceShirik;
	public AudioSource AudioSourceCatana;
	public AudioSource AudioSourceM16;
	/// <summary>
	/// Refreshed every Update from layer 0 of AnimatorPistol, only while the player is alive.
	/// </summary>
	public AnimatorStateInfo ASIPistol;
	/// <summary>
	/// Enemy body-part tags: FireRayCast picks damage by which one the ray hits, and the aim ray in
	/// Update treats any of them as a lock-on target.
	/// </summary>
	public string TagHips;
	public string TagFoot;
	public string TagSpine;
	public string TagHead;
	public RaycastHit hit;
	public RaycastHit hitNav;
	public GameObject RayObject;
	public GameObject ShirikenPrefab;
	public GameObject DartPrefab;
	public GameObject _MainCamera;
	public SphereCollider _SphereCollider;
	public float JumpForce;
	public float tm2;
	public float ForceShiriken;
	public Image ImageJoyRight;
	public Image ImageJoyLeft;
	public float MaxRotUp;
	public float MaxRotDown;

	public AudioClip clipShootPistol;
	public AudioClip clipShirik;
	public AudioClip clipCatana;
	public AudioClip clipM16;

	/// <summary>
	/// Floored at 0 once it reaches or drops below 0; a trigger tagged Death sets it to 0 directly.
	/// </summary>
	public int HP = 100;
	/// <summary>
	/// Look tuning for the left joystick; only the pitch goes through smoothing here, yaw is
	/// applied straight from the handle x.
	/// </summary>
	public Vector2 sensitivity = new Vector2(2f, 2f);
	public Vector2 smoothing = new Vector2(3f, 3f);
	public Vector2 clampInDegrees = new Vector2(360f, 180f);
	Vector2 _smoothMouse;
	Vector2 _mouseAbsolute;
	public Vector2 targetDirection;
	public Vector2 targetCharacterDirection;
	/// <summary>
	/// Value 5 is the automatic M16 handled by ShotFire, FireRayCast and ShotFireStop.
	/// </summary>
	public int TypeGun; // 0 - пистолет 1-1 - синрюкен 2 - катана 3- лук 4 - дротик
	public GameObject PosRotGunPistol;
	public GameObject Gun;
	public GameObject M16;
	public GameObject Bow;
	public GameObject PosRotCatana;

	public GameObject Catana;
	public GameObject ImageGuns;
	public Text TextHP;
	public Text TextHeadShot;
	public AnimationClip clipHeadShot;
	public Kills _Kills;
	public int Coins;
	/// <summary>
	/// 0 until the death animation starts, then 1 so it is started only once.
	/// </summary>
	int death = 0;
	/// <summary>
	/// Seconds since death; the result menu waits until this passes 3.
	/// </summary>
	private float timeVideo;
	/// <summary>
	/// Time since the last timed M16 shot; a shot fires each time it passes 0.1 s, so at most about
	/// ten timed shots per second.
	/// </summary>
	float tmM16;
	/// <summary>
	/// Set to 1 after the death ad roll, so the video is offered at most once per death.
	/// </summary>
	int stopStartVid;

	/// <summary>
	/// 1 while the M16 trigger is held: set by ShotFire, cleared by ShotFireStop.
	/// </summary>
	int M16Fire;
	/// <summary>
	/// Aim-assist state: 0 free look, 1 locked on GameObjectNavod with the camera driven in
	/// LateUpdate, 2 released by the player and not relocked until the aim ray leaves enemy parts.
	/// </summary>
	public int AutoNavodka;
	public int ClickJoyRight;
	/// <summary>
	/// Body-part object the aim ray locked onto; it must carry PosredEnemyContrl.
	/// </summary>
	public GameObject GameObjectNavod;
	public Bow _Bow;
	public MeshRenderer MusFlashPist1;
	public MeshRenderer MusFlashPist2;
	public MeshRenderer MusFlashM161;
	public MeshRenderer MusFlashM162;
	public GameObject BloodPrefab;
	public GameObject MenuVin;
	public Text textRsult;

	void Start () {
	}

	/// <summary>
	/// Runs after Update, so a lock acquired by this frame's aim ray steers the camera in the same
	/// frame.
	/// </summary>
	void LateUpdate () {
		if (AutoNavodka == 1) {
			
			if (GameObjectNavod.GetComponent<PosredEnemyContrl> ()._EnemyController.HP > 0) {
				// The camera looks straight at the target, then the body takes only the camera's
				// yaw so pitch stays on the camera.
				_MainCamera.transform.rotation = Quaternion.LookRotation (GameObjectNavod.transform.position - _MainCamera.transform.position);

				transform.rotation = Quaternion.Euler (transform.eulerAngles.x, _MainCamera.transform.eulerAngles.y, transform.eulerAngles.z);
			} else {
				// Target is dead: drop the lock and any pending release click.
				AutoNavodka = 0;
				ClickJoyRight = 0;
			}
			// A right-joystick press while locked moves to state 2, so the aim ray won't grab the
			// same part again right away.
			if (ClickJoyRight == 1) {
				AutoNavodka = 2;
				ClickJoyRight = 0;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		// While the trigger is held a shot fires whenever Anim16 is idle, which restarts it, and
		// also each time tmM16 passes 0.1 s; both cadences add up.
		if (M16Fire == 1) {
			if (!AnimationM16.isPlaying) {
				AudioSourceM16.clip = clipM16;
				AudioSourceM16.Play ();
				MusFlashM161.enabled = true;
				MusFlashM162.enabled = true;
				FireRayCast ();
				AnimationM16.clip = Anim16;
				AnimationM16.Play ();
			} 
			tmM16 += Time.deltaTime;
			if (tmM16 > 0.1f) {
				AudioSourceM16.clip = clipM16;
				AudioSourceM16.Play ();
				MusFlashM161.enabled = true;
				MusFlashM162.enabled = true;
				FireRayCast ();
				tmM16 = 0;
			}
		}


		// Win at 20 kills. The activeSelf check limits the ad, result text and coin reward to the
		// first frame, since MenuVin is activated right after.
		if (_Kills._Kills >= 20) {
			if (!MenuVin.activeSelf) {
				
				Appodeal.show (Appodeal.REWARDED_VIDEO);

				// E.g. 23 kills shows KILL -23 and COINS +23 and raises the saved Coins by 23.
				textRsult.text = "KILL -" + _Kills._Kills + "\nCOINS +" + _Kills._Kills;
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + _Kills._Kills);
			}
			MenuVin.SetActive (true);

		}

		// Death: HP is floored at 0 and a one-time sequence then plays out over the following
		// frames.
		if (HP <= 0) {
			HP = 0;
			if (death == 0) {
				
				DeadBlood.gameObject.SetActive (true);
				DeadBlood.clip = deadbloodAnim;
				DeadBlood.Play ();
				death = 1;
			}

			if (death == 1) {

				if (stopStartVid == 0) {
					// The integer Range excludes its upper bound, so this yields 0, 1 or 2 and the
					// video shows with two-in-three odds.
					int RandVid = UnityEngine.Random.Range (0, 3);
					if (RandVid == 0 || RandVid ==1) {
						Appodeal.show (Appodeal.REWARDED_VIDEO);
					}
					stopStartVid = 1;
				}
				timeVideo += Time.deltaTime;

				// The result menu waits for more than 3 s and for the blood animation to end; as
				// in the win path, coins are added only on the frame the menu first opens.
				if (timeVideo > 3.0f) {
					if (!DeadBlood.isPlaying) {
						if (!MenuVin.activeSelf) {
							
							textRsult.text = "KILL -" + _Kills._Kills + "\nCOINS +" + _Kills._Kills;
							PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + _Kills._Kills);
						}
						MenuVin.SetActive (true);
						// Pausing here also blocks ShotFire, Jump, VibOnOffGuns and the joystick
						// look, which all require timeScale 1.
						Time.timeScale = 0;
					}
				}
			}

		}
		TextHP.text = HP.ToString ();
		if (_Jump == 1) {
			tm2 += Time.deltaTime;
			if (tm2 >= 2) {
				_Jump = 0;
				tm2 = 0;
			}
		}
		// All look, movement and aim-assist logic is skipped once dead.
		if (HP > 0) {

			ASIPistol = AnimatorPistol.GetCurrentAnimatorStateInfo (0);


			// Joystick look runs only while aim assist isn't holding the camera.
			if (AutoNavodka == 0 || AutoNavodka == 2 ) {

			if (Time.timeScale == 1) {
				Quaternion targetOrientation = Quaternion.Euler (targetDirection);
				// The left handle's offset from its anchor is the look input; a centred handle
				// means no turning.
				Vector2 mouseDelta = ImageJoyLeft.GetComponent<RectTransform> ().anchoredPosition;
				Vector2 rawFrameDelta = Vector2.Scale (mouseDelta, new Vector2 (sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));
				// With defaults the input is scaled by 2 × 3 = 6 and the Lerp factor 0.5 / 3 moves
				// the smoothed pitch a sixth of the way each frame; a handle y of 10 gives target
				// 60 and a first-frame value of 10.
				_smoothMouse.y = Mathf.Lerp (_smoothMouse.y, rawFrameDelta.y, 0.5f / smoothing.y);
				// Pitch accumulates across frames, so holding the handle keeps tilting the camera.
				_mouseAbsolute += _smoothMouse;


				if (clampInDegrees.x < 360)
					_mouseAbsolute.x = Mathf.Clamp (_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);

				// The rotation is built before the y clamp below, so this frame uses the unclamped
				// pitch; with the default 180 the limit is ±90 degrees.
				var xRotation = Quaternion.AngleAxis (-_mouseAbsolute.y, targetOrientation * Vector3.right);
				if (clampInDegrees.y < 360) {
					_mouseAbsolute.y = Mathf.Clamp (_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);

				}
				_MainCamera.transform.localRotation = xRotation;


				// Yaw comes straight from the handle x times SpeedRotat and frame time.
				transform.rotation = Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y + ImageJoyLeft.GetComponent<RectTransform> ().anchoredPosition.x * SpeedRotat * Time.deltaTime, transform.eulerAngles.z);

					
				}
		}
			// Movement runs even while locked on: handle y moves along the body's forward, handle
			// x strafes along its right.
			transform.position += transform.forward * ImageJoyRight.GetComponent<RectTransform> ().anchoredPosition.y * SpeedMove * Time.deltaTime;
			transform.position += transform.right * ImageJoyRight.GetComponent<RectTransform> ().anchoredPosition.x * SpeedMove * Time.deltaTime;



				// Aim-assist probe along RayObject's forward: in state 0, hitting any enemy part
				// locks on if that enemy is still alive.
				if (Physics.Raycast (RayObject.transform.position, RayObject.transform.forward, out hitNav)) {
					if (hitNav.collider) {
					if (hitNav.transform.gameObject.tag == TagHips || hitNav.transform.gameObject.tag == TagFoot || hitNav.transform.gameObject.tag == TagSpine || hitNav.transform.gameObject.tag == TagHead) {
						if (AutoNavodka == 0) {
							GameObjectNavod = hitNav.transform.gameObject;
							if (GameObjectNavod.GetComponent<PosredEnemyContrl> ()._EnemyController.HP > 0) {
								AutoNavodka = 1;
							}
						}
					} else {
						// The ray hit something else, so a lock or release falls back to 0 and the
						// next enemy hit can lock again.
						if (AutoNavodka == 2 || AutoNavodka == 1) {
							AutoNavodka = 0;
						}
					}
				} else {
					if (AutoNavodka == 2 || AutoNavodka == 1) {
						AutoNavodka = 0;
					}
				}
			} else {
				// Nothing hit at all: same reset.
				if (AutoNavodka == 2 || AutoNavodka == 1) {
					AutoNavodka = 0;
				}
			}

		}
	}

	void FixedUpdate(){
		if (FireShot == 1) {
			FireShot = 0;
		}
	}
	/// <summary>
	/// Only the M16 keeps firing state, so other weapon types need nothing stopped.
	/// </summary>
	public void ShotFireStop(){
		if (TypeGun == 5) {
			AnimationM16.Stop ();
			M16Fire = 0;
			tmM16 = 0;
		}
}
	/// <summary>
	/// Hitscan along RayObject's forward. On an enemy part it spawns blood, stores the part as
	/// ObjectTolk, puts TolkNap at the hit point facing the shooter, then subtracts damage: pistol
	/// 30, 30, 40 and 100 and M16 10, 10, 15 and 100 for hips, foot, spine and head. Other TypeGun
	/// values deal no damage here.
	/// </summary>
	public void FireRayCast(){
		if (Physics.Raycast (RayObject.transform.position, RayObject.transform.forward, out hit)) {
			if (hit.collider) {
				if (hit.transform.gameObject.tag == TagHips) {

					Instantiate(BloodPrefab,hit.point,Quaternion.identity);

					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk = hit.transform.gameObject;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.position = hit.point;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation (RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk.transform.position);
					// Parenting TolkNap to the hit part makes it follow that part as it moves.
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.SetParent (hit.transform);
					if (TypeGun == 0) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 30;
							

					}
					if (TypeGun == 5) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 10;


					}
				}
					if (hit.transform.gameObject.tag == TagFoot) {
					
					Instantiate(BloodPrefab,hit.point,Quaternion.identity);

					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk = hit.transform.gameObject;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.position = hit.point;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation (RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk.transform.position);
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.SetParent (hit.transform);
					if (TypeGun == 0) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 30;


					}
					if (TypeGun == 5) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 10;


					}
				}
				if (hit.transform.gameObject.tag == TagSpine) {

					Instantiate(BloodPrefab,hit.point,Quaternion.identity);


					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk = hit.transform.gameObject;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.position = hit.point;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation (RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk.transform.position);
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.SetParent (hit.transform);
					if (TypeGun == 0) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 40;


					}
					if (TypeGun == 5) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 15;


					}
				}
				if (hit.transform.gameObject.tag == TagHead) {

					Instantiate(BloodPrefab,hit.point,Quaternion.identity);


					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk = hit.transform.gameObject;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.position = hit.point;
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation (RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.ObjectTolk.transform.position);
					hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.TolkNap.transform.SetParent (hit.transform);
					if (TypeGun == 0) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 100;

					}
					if (TypeGun == 5) {
						hit.transform.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 100;

					}

					// The headshot text animation plays on any head hit, whatever the weapon.
					TextHeadShot.gameObject.GetComponent<Animation> ().clip = clipHeadShot;
					TextHeadShot.gameObject.GetComponent<Animation> ().Play ();
				}

			}

		}
	}
	/// <summary>
	/// Ignored while paused. Pistol and katana fire only once their last animation has ended,
	/// shuriken and dart fire on every call, M16 only arms the continuous fire in Update, and the
	/// bow hands off to _Bow.
	/// </summary>
	public void ShotFire(){
		if (Time.timeScale == 1 ) {
			if (TypeGun == 0) {
				if (!AnimationPistol.isPlaying) {
					AnimationPistol.clip = AnimPistol;
					AnimationPistol.Play ();
					MusFlashPist1.enabled = true;
					MusFlashPist2.enabled = true;
					AudioSourcePistol.clip = clipShootPistol;
					AudioSourcePistol.Play ();
					// The player's own sphere collider is off only for the pistol ray, so that ray
					// can't hit it.
					_SphereCollider.enabled = false;
					FireRayCast ();
					_SphereCollider.enabled = true;
				}
			}
			if (TypeGun == 1) {
				AudioSourceShirik.clip = clipShirik;
				AudioSourceShirik.Play ();
				// Spawned at RayObject and sent off by one force call along RayObject's forward.
				GameObject Shirik = Instantiate (ShirikenPrefab, RayObject.transform.position, Quaternion.identity);
					Shirik.GetComponent<Rigidbody> ().AddForce (RayObject.transform.forward * ForceShiriken);
			}
				if (TypeGun == 2) {
					if (!AnimationCatana.isPlaying) {
						AudioSourceCatana.clip = clipCatana;
						AudioSourceCatana.Play ();
						AnimationCatana.clip = animCatana;
						AnimationCatana.Play ();
					}
				}

			if (TypeGun == 5) {
				M16Fire = 1;
			}

			if (TypeGun == 3) {
				_Bow.FireBow ();
			}
			if (TypeGun == 4) {
				AudioSourceShirik.clip = clipShirik;
				AudioSourceShirik.Play ();
				GameObject Dart = Instantiate (DartPrefab, RayObject.transform.position, Quaternion.identity);
				Dart.transform.SetParent (RayObject.transform);
				// The dart is parented only to take a fixed local offset and RayObject's
				// orientation, then unparented so it flies on its own.
				Dart.transform.localPosition = new Vector3 (-0.003199905f, 0.002799988f, -0.4401993f);
				Dart.transform.localRotation = Quaternion.identity;
				Dart.transform.SetParent (null);
				Dart.GetComponent<Rigidbody> ().AddForce (Dart.transform.forward * ForceShiriken);
			}
		}
	}
	/// <summary>
	/// _Jump blocks further jumps until Update clears it 2 s later.
	/// </summary>
	public void Jump(){
		if (Time.timeScale == 1) {
			if (_Jump == 0) {
				GetComponent<Rigidbody> ().AddForce (Vector3.up * JumpForce);
				_Jump = 1;
			}
		}
	}
	/// <summary>
	/// Toggles the weapon picker panel; Opened stops the second check from closing the panel just
	/// opened.
	/// </summary>
	public void VibOnOffGuns(){
		if (Time.timeScale == 1) {
			int Opened = 0;
			if (!ImageGuns.activeSelf) {
				ImageGuns.SetActive (true);
				Opened = 1;
			}
			if (Opened == 0) {
				if (ImageGuns.activeSelf) {
					ImageGuns.SetActive (false);
				}
			}
		}
	}
	/// <summary>
	/// Every weapon model is hidden first and then only the chosen one is shown; types 1 and 4 show
	/// none.
	/// </summary>
	public void EnableGuns(int typeGun){

		Catana.SetActive (false);
		Gun.SetActive (false);
		M16.SetActive (false);
		Bow.SetActive (false);



		// 0 - пистолет 1-1 - синрюкен 2 - катана 3- лук 4 - дротик
		if (typeGun == 0) {
			
			if (!Gun.activeSelf) {
				Gun.SetActive (true);
			}
		}


		if (typeGun == 2) {
			
			Catana.SetActive (true);


		}
		if (typeGun == 3) {
			Bow.SetActive (true);

		}
		if (typeGun == 5) {
			
			M16.SetActive (true);
		}

		// Called before TypeGun changes, so an M16 being swapped out is still the current type and
		// its firing is stopped.
		ShotFireStop ();
		TypeGun = typeGun;
		ImageGuns.SetActive (false);
	}

	/// <summary>
	/// A trigger tagged Death kills at once; Update then runs the death sequence.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Death") {
			HP = 0;
		}
	}
	/// <summary>
	/// Kept only while locked on; consumed in LateUpdate to release lock-on.
	/// </summary>
	public void ClickDownRightJoysik(){
		if (AutoNavodka == 1) {
			ClickJoyRight = 1;
		}

	}

}
