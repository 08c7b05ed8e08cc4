/*
 * Keeps one arrow parented to a spawn point, launches it with physics when FireBow is called, and
 * spawns the next arrow after the bow animation ends. FireStrelObject holds the waiting arrow, and
 * null there means it has left and a reload is due.
 */
using UnityEngine;

public class Bow : MonoBehaviour
{
    public Animation AnimationBow;
    public AnimationClip animBow;
    public GameObject PrefabBow;
    public GameObject SpawnBow;
    public GameObject ArrowModel;

    public GameObject FireStrelObject;
    public float ForceAddStrel;

    public AudioSource _AudioSource;
    public AudioClip clip;
    // Start is called before the first frame update
    void Start()
    {
        // Parenting to SpawnBow makes the waiting arrow move with the bow until it is fired.
        GameObject stryla = Instantiate(PrefabBow, SpawnBow.transform.position,SpawnBow.transform.rotation);
        stryla.transform.SetParent(SpawnBow.transform);
        FireStrelObject = stryla;


    }

    // Update is called once per frame
    void Update()
    {

        if (AnimationBow.isPlaying == false)
        {
            // The reference is null only after FireBow, so the new arrow appears once per shot,
            // after the animation stops.
            if(FireStrelObject==null)
            {
                //стрела исчезает
                ArrowModel.SetActive(false);
                //выстрел создается заново
                GameObject stryla = Instantiate(PrefabBow, SpawnBow.transform.position, SpawnBow.transform.rotation);
                stryla.transform.SetParent(SpawnBow.transform);
                FireStrelObject = stryla;
            }
        }

       

    }

    public void FireBow()
    {
        if (AnimationBow.isPlaying == false)
        {
            _AudioSource.clip = clip;
            _AudioSource.Play();
            FireStrelObject.GetComponent<Rigidbody>().isKinematic = false;
            FireStrelObject.GetComponent<Rigidbody>().AddForce(FireStrelObject.transform.forward * ForceAddStrel);
            // Unparenting lets the arrow fly on its own, and clearing the reference tells Update
            // to spawn a replacement.
            FireStrelObject.transform.SetParent(null);
            FireStrelObject = null;

            AnimationBow.clip = animBow;
            AnimationBow.Play();
        }
    }
}
