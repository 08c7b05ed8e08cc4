using UnityEngine;

public class Kills : MonoBehaviour
{
    public int _Kills;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The label is rewritten every frame from _Kills, so other scripts only need to change the
        // number.
        gameObject.GetComponent<UnityEngine.UI.Text>().text = "KILL: " + _Kills;
    }
}
