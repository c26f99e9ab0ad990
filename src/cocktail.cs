/*
 * Handles a thrown bottle's collisions. On hitting a solido layer it stops, plays its burst
 * animation and sound once, and removes itself 3.5 s later. Touching the mar layer destroys it at
 * once, and touching a player layer schedules removal after 3.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cocktail : MonoBehaviour
{
    public LayerMask solido;
    public LayerMask player;
    public LayerMask mar;

    private Animator animator;
    private bool rebentou;

    void Start()
    {
        animator = GetComponent<Animator>();
        rebentou = false;
    }


    void Update()
    {

    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        // rebentou makes the burst start only on the first solid contact; later bounces skip it.
        if (!rebentou && (solido.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer))
        {
            rebentou = true;
            StartCoroutine("Morreu");
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        }
        if ((mar.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer))
        {
            Destroy(gameObject);
        }
        if ((player.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer))
        {
            Destroy(gameObject, 3.5f);
        }    

    }

    public IEnumerator Morreu()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        // Kinematic mode stops gravity and collisions from moving the body, so the bottle stays
        // where it burst.
        GetComponent<Rigidbody2D>().isKinematic = true;
        AudioManager.instance.PlaySound("Molotov");
        animator.SetBool("morto", true);
        yield return new WaitForSeconds(0.03f);
        GetComponent<Rigidbody2D>().isKinematic = true;
        Destroy(gameObject,3.5f);
    }
}
