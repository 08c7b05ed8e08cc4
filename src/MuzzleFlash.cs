using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
    public float timeDisable;
    public float tm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The timer runs only while the flash is visible, and resets once the flash is hidden.
        if(GetComponent<MeshRenderer>().enabled == true)
        {
            tm = tm + Time.deltaTime;
            if(tm>timeDisable)
            {
                GetComponent<MeshRenderer>().enabled = false;
                tm = 0;
            }

      
        }
    }
}
