/*
 * Implements a mine that reacts to a collision with a Player-tagged object. It plays an explosion
 * sound, shakes the main camera, disables its box collider, starts its death animation and
 * destroys itself 0.6 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class putaMina : MonoBehaviour
{
    public LayerMask player;
    Animator animator;

    void Start()
    {
        // An effects value of 0 enables the audio source; any other value disables it.
        if(PlayerPrefs.GetInt("effects") == 0) {
            GetComponent<AudioSource>().enabled = true;
        }
        else {
            GetComponent<AudioSource>().enabled = false;
        }
        animator = GetComponent<Animator>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            AudioManager.instance.PlaySound("Explosion");
            // The main camera must carry a CameraShake component.
            CameraShake screenShake = Camera.main.GetComponent<CameraShake>();
            screenShake.tum();
            // Disabling the collider stops further collisions from restarting the explosion during
            // the 0.6 s delay.
            GetComponent<BoxCollider2D>().enabled = false;
            animator.SetBool("morto", true);
            StartCoroutine("Morreu");
        }
    }

    public IEnumerator Morreu()
    {
        yield return new WaitForSeconds(0.6f);
            Destroy(gameObject);
    }
    void Update()
    {
        
    }
}
