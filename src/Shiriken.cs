/*
 * Thrown projectile that destroys itself after 5 seconds or on its first enemy body-part trigger
 * hit, which cuts that enemy's HP by 35 for hips or foot, 40 for spine and 100 for head.
 */
using UnityEngine;

public class Shiriken : MonoBehaviour {

	public string TagHips;
	public string TagFoot;
	public string TagSpine;
	public string TagHead;
	public float tm;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		tm += Time.deltaTime;
		if (tm > 5) {
			Destroy (gameObject);
		}
	}
	/// <summary>
	/// The tags come from the public fields and must match the enemy part tags; the part must carry
	/// PosredEnemyContrl.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == TagHips) {
			other.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 35;
			Destroy (gameObject);
		}
		if (other.gameObject.tag == TagFoot) {
			other.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 35;
			Destroy (gameObject);
		}
		if (other.gameObject.tag == TagSpine) {
			other.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 40;
			Destroy (gameObject);
		}
		if (other.gameObject.tag == TagHead) {
			other.gameObject.GetComponent<PosredEnemyContrl> ()._EnemyController.HP -= 100;
			Destroy (gameObject);
		}
	}
}
