/*
 * Destroys its object once the Animator's base layer is in a state named fim, so one-shot effects
 * remove themselves.
 */
using UnityEngine;

public class DestroyAnimObj : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fim"))
        {
            Destroy(this.gameObject);
        }
    }
}
