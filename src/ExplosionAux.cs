/*
 * An explosion effect that enables its AudioSource only when the effects setting is 0, which is
 * also the result when the key is unset. It destroys itself once its animation reaches the state
 * fim.
 */
using UnityEngine;

public class ExplosionAux : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("effects") == 0)
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fim"))
        {
            Destroy(this.gameObject);
        }
    }
}
