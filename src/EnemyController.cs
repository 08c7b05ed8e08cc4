/*
 * Drives one enemy, which stays idle until a player-tagged collider enters its trigger. It then
 * chases that player on the NavMesh and, once inside its stopping distance, turns toward the
 * player and shoots on a timer. Update sets Walk and Fire, and FixedUpdate passes them to the
 * Animator. When HP drops to zero or below, the Animator and navigation are switched off, gravity
 * is turned on for the body parts so they fall, and the kill counter goes up.
 */
using UnityEngine;
using UnityEngine.AI;



public class EnemyController : MonoBehaviour
{
  
    public Animator _AnimatorEnemy;
    public int HP = 100;

    public Rigidbody[] RigidbodyParts;

    public GameObject TolkNap;

    public GameObject ObjectTolk;
    public GameObject ObjectPlayer;
    public GameObject ObjectCamera;

    public GameObject RayEnemy;

    public float SpeedForce;

    public int GoNavMesh;
    public int Walk;
    public int Fire;
    public string TagPlayer;

    public NavMeshAgent _NavMeshAgent;

    public float DistanceStop;

    public RaycastHit hit;

    public float TimeFire;

    public float tm;

    public AudioSource AudioSourcePistol;
    public AudioClip clipShootPistol;

    public float DistMin;
    public float DistMax;
    public GameObject textKils;
    // Start is called before the first frame update
    void Start()
    {
        // Each enemy gets its own random stopping distance between DistMin and DistMax, and
        // DistanceStop copies it for the range check in Update.
        _NavMeshAgent.stoppingDistance = Random.Range(DistMin, DistMax);
        for (int nm=0; nm< RigidbodyParts.Length;nm++)
        {
            // Gravity stays off on the body parts while the Animator moves them, and it is turned
            // on only at death.
            RigidbodyParts[nm].useGravity = false;
        }

        DistanceStop = _NavMeshAgent.stoppingDistance;

    }

    // Update is called once per frame
    void Update()
    {

        if(HP>0)
        {
            if (GoNavMesh == 1)
            {
                _NavMeshAgent.SetDestination(ObjectPlayer.transform.position);

                if (Vector3.Distance(ObjectPlayer.transform.position,transform.position)>=DistanceStop)
                {
                    Walk = 1;
                    Fire = 0;
                }
                else
                {
                    transform.rotation = Quaternion.LookRotation(ObjectPlayer.transform.position - transform.position);
                    transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
                    Walk = 0;
                    Fire = 1;

                    if(Physics.Raycast(RayEnemy.transform.position,RayEnemy.transform.forward,out hit))
                    {
                        if (hit.collider)
                        {
                            // When the ray toward the camera hits something not tagged as the
                            // player, the stopping distance drops by 1 each frame while it is
                            // above 3. For example, 5 goes to 4, then 3, and then stays, which
                            // brings the enemy closer.
                            if(hit.transform.gameObject.tag!=TagPlayer)
                            {
                                if (_NavMeshAgent.stoppingDistance > 3)
                                {
                                    _NavMeshAgent.stoppingDistance = _NavMeshAgent.stoppingDistance - 1;

                                    DistanceStop = _NavMeshAgent.stoppingDistance;
                                }
                            }
                        }
                    }

                    tm = tm + Time.deltaTime;
                    if (tm >= TimeFire)
                    {
                        AudioSourcePistol.clip = clipShootPistol;
                        AudioSourcePistol.Play();

                        // With int arguments Range(0, 4) returns 0 to 3, so about one shot in four
                        // takes 5 HP.
                        int rn = Random.Range(0, 4);
                        if (rn == 2)
                        {

                            ObjectPlayer.GetComponent<PlayerController>().HP -= 5;
                        }

                        tm = 0;

                        ObjectPlayer.GetComponent<SphereCollider>().enabled = true;
                    }

                }

                // The ray origin is turned toward the player's camera every frame, which sets the
                // direction of the line-of-sight raycast.
                RayEnemy.transform.rotation = Quaternion.LookRotation(ObjectCamera.transform.position - RayEnemy.transform.position);
                
            }

        }

      

        if(HP<=0)
        {
            // Checking Animator.enabled lets this block run only once, so each enemy adds one
            // kill.
            if(_AnimatorEnemy.enabled)
            {
                _AnimatorEnemy.enabled = false;
                for (int nm = 0; nm < RigidbodyParts.Length; nm++)
                {
                    RigidbodyParts[nm].useGravity = true;
                }

                if(ObjectTolk!=null)
                {
                    ObjectTolk.GetComponent<Rigidbody>().AddForce(TolkNap.transform.forward * -SpeedForce);
                }

                _NavMeshAgent.enabled = false;

                textKils.GetComponent<Kills>()._Kills = textKils.GetComponent<Kills>()._Kills + 1;

            }
        }

    }

    private void FixedUpdate()
    {
        _AnimatorEnemy.SetInteger("Walk", Walk);
        _AnimatorEnemy.SetInteger("Fire", Fire);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag==TagPlayer)
        {
            ObjectPlayer = other.gameObject;
            ObjectCamera = other.gameObject.GetComponentInChildren<Camera>().gameObject;
            GoNavMesh = 1;
        }
    }


}
