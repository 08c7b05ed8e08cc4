using UnityEngine;

public class DestroyBlood : MonoBehaviour
{
    public float timeDest;
    public float tm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The object is destroyed on the first frame tm reaches timeDest; a zero timeDest destroys
        // it on the first Update.
        tm = tm + Time.deltaTime;
        if(tm>=timeDest)
        {
            Destroy(gameObject);
        }
    }
}
