/*
 * A destructible barrel that counts hits from tagged bullets and flashes red on each counted hit.
 * When the count has reached vidas, or an instant-kill tag touches it, it plays an explosion and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barrel : MonoBehaviour
{
    private bool estaVivo;
    [Header("VIDAS")]
    public int vidas;
    /// <summary>
    /// Hits counted so far; it starts at 0 and is compared with vidas.
    /// </summary>
    private int contadorVidas;

    private Animator animator;


    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        this.estaVivo = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala") || other.CompareTag("BalaEnemy") || other.CompareTag("PlayerBala2") )
        {
            // The kill check runs before the count goes up. With vidas 2, the first two hits set
            // the count to 1 and 2 and flash, and the third finds 2 >= 2 and starts Morreu. Once
            // estaVivo is false, further hits only count and flash.
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                
                estaVivo = false;
                StartCoroutine("Morreu");
            }
            else
            {
                contadorVidas += 1;
                StartCoroutine(BlinkGameObj());
            }
        }

        // These tags skip the count and start Morreu on every contact, whether or not the barrel
        // is still alive.
        if (other.tag == "Enemy2" || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
            

            estaVivo = false;
          
            estaVivo = false;
            StartCoroutine("Morreu");
        }
    }

    /// <summary>
    /// Flashes red then white twice, about 0.38 s in all.
    /// </summary>
    public IEnumerator BlinkGameObj()
    {
        int count = 0;
        while (count <= 1)
        {
            count++;
            GetComponent<SpriteRenderer>().color = Color.red;
            yield return new WaitForSeconds(0.09f);
            GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(0.1f);
        }

    }

    public IEnumerator Morreu()
    {

        AudioManager.instance.PlaySound("Explosion");

        // The morto flag drives the death animation, and the object is destroyed 0.5 s later.
        this.animator.SetBool("morto", true);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

}
