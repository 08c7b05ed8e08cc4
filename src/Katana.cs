/*
 * Takes 100 HP from an enemy when the blade's trigger touches a collider tagged as hips, foot,
 * spine or head, but only while the swing animation is playing. The struck part reaches its
 * EnemyController through its PosredEnemyContrl component.
 */
using UnityEngine;

public class Katana : MonoBehaviour
{
    public string TagHips;
    public string TagFoot;
    public string TagSpine;
    public string TagHead;
    public Animation _AnimationCat;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag==TagHips)
        {
            // A touch outside a swing does nothing, and each tagged part entered during one swing
            // takes another 100.
            if(_AnimationCat.isPlaying)
            other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
        }

        if (other.gameObject.tag == TagFoot)
        {
            if (_AnimationCat.isPlaying)
                other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
        }

        if (other.gameObject.tag == TagSpine)
        {
            if (_AnimationCat.isPlaying)
                other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
        }

        if (other.gameObject.tag == TagHead)
        {
            if (_AnimationCat.isPlaying)
                other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
        }

    }
}
