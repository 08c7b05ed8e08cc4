using UnityEngine;

/// <summary>
/// Placed on each enemy body part so hits on that collider can reach the owning EnemyController.
/// </summary>
public class PosredEnemyContrl : MonoBehaviour {

	// Use this for initialization
	public EnemyController _EnemyController;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
