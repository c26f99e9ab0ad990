/*
 * Fires a projectile behind an animation gate. DisparaBomba sets the "carrega" trigger, then
 * Update polls layer 0 for the "LancaAlevanca" state and starts the Disparar and Reset coroutines
 * once. The disparei and processar flags allow one shot per cycle until Reset clears them two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class LancaBombe : MonoBehaviour
{
    #region Variblaes
    private Animator animator;
    private bool disparei;
    private bool processar;


    [Header("BALAS")]
    public GameObject bullet;
    public Transform firePoint;
    public GameObject keyShow;
    #endregion


    #region Metodos

    public void DisparaBomba()
    {
        // Presses while processar is set, during the cooldown, are ignored.
        if (!processar)
        {
            Debug.LogWarning("Fire");
            animator.SetTrigger("carrega");
        }
    }

    

    private void Start()
    {
        animator = GetComponent<Animator>();    
    }

    private void Update()
    {

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("LancaAlevanca") && !disparei)
        {
            StartCoroutine("Disparar");
            // Set in the same frame, so later frames spent in that state don't start more
            // coroutines.
            disparei = true;
            processar = true;
            Debug.LogWarning("Disparei");
            StartCoroutine("Reset");
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // The hint stays shown until the player's collider exits.
            keyShow.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            keyShow.SetActive(false);
        }
    }

    #endregion

    #region CORRODINAS


    public IEnumerator Disparar()
    {
        yield return new WaitForSeconds(0.3f);
        AudioManager.instance.PlaySound("Rocket");
        Instantiate(bullet, firePoint.position, firePoint.rotation);
    }

    public IEnumerator Reset()
    {
        yield return new WaitForSeconds(2);
        animator.SetTrigger("reset");
        disparei = false;
        processar = false;
    }
    #endregion

}
