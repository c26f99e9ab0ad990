/*
 * Runs a stationary shooting enemy. While the player is inside a detection circle, it mirrors
 * itself to face the player and fires on a fixed cooldown. Bullet direction and speed come from
 * viradoParaDireita, not from the current scale. Hits are counted upward from zero, and the
 * heavier projectile tags add more. A hit that lands once the count has reached vidas, or any
 * Enemy2 contact, starts Morreu, which retags the object, plays the death animation and destroys
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sniper : MonoBehaviour
{
    [Header("BALAS")]
    public GameObject bullet;
    public Transform firePoint;
    [Header("Verificadores")]
    public Transform verificaPlayer;
    public float raiox;
    bool estaVerPlayer;

    [Header("LayerMask")]
    public LayerMask player;
    [Header("Outros")]
    public float waitBettweenShots;
    /// <summary>
    /// Counts down every frame even when the player is not seen. The sniper can therefore fire on
    /// the first frame the player enters the circle if the cooldown has already run out.
    /// </summary>
    float shotCounter;
    [Header("VIDAS")]
    public int vidas;
    public GameObject DeadParticle;
    /// <summary>
    /// Starts at the int default of 0 and grows with each hit.
    /// </summary>
    int contadorVidas;
    bool estaVivo;
    Animator animator;
    GameObject playerObj;
    public bool viradoParaDireita = true;
    void Start()
    {
        animator = GetComponent<Animator>();
        shotCounter = waitBettweenShots;
        estaVivo = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (estaVivo)
        {
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);
            shotCounter -= Time.deltaTime;
            if (estaVerPlayer)
            {
                // Looked up by name on every frame the player is in range, so an object named
                // Player must exist while it is detected.
                playerObj = GameObject.Find("Player");
                if (playerObj.transform.position.x < transform.position.x)
                {
                    if (viradoParaDireita == true)
                    {
                        viradoParaDireita = false;
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);

                    }
                }
                else
                {
                    if (viradoParaDireita == false)
                    {
                        viradoParaDireita = true;
                        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);

                    }
                }
            }
            if (estaVerPlayer && shotCounter < 0f)
            {
                shotCounter = waitBettweenShots;
                EnemyFire();
            }
        }
    }

    public void EnemyFire()
    {
        AudioManager.instance.PlaySound("Sniper");
        GameObject Bullet;
        Bullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
        // Bullet speed is overwritten with ±20 whatever the prefab holds. Going left also flips
        // the bullet's x and y scale.
        if (viradoParaDireita == false)
        {
            Bullet.transform.localScale = new Vector3(-Bullet.transform.localScale.x, Bullet.transform.localScale.y * -1f, Bullet.transform.localScale.z);
            Bullet.GetComponent<BulletEnemyControl>().speed = -20f;
        }
        else
        {
            Bullet.transform.localScale = new Vector3(Bullet.transform.localScale.x, Bullet.transform.localScale.y * 1f, Bullet.transform.localScale.z);
            Bullet.GetComponent<BulletEnemyControl>().speed = 20f;
        }

    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {

            // With vidas 2, two single hits bring the count to 2 and the third kills.
            if (contadorVidas >= vidas && estaVivo == true)
            {
                estaVivo = false;
                StartCoroutine("Morreu");
            }
            else
            {
                contadorVidas++;

                StartCoroutine(BlinkGameObj());
            }




        }
        // Only PlayerBala2 and PlayerBala3 are handled here; PlayerBala4 follows the same rule
        // below with +4.
        if (other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3"))
        {
            if (contadorVidas >= vidas && estaVivo == true)
            {
                estaVivo = false;
                StartCoroutine("Morreu");
            }
            else
            {
                if (other.CompareTag("PlayerBala2"))
                {
                    contadorVidas = contadorVidas + 2;
                }
                if (other.CompareTag("PlayerBala3"))
                {
                    contadorVidas = contadorVidas + 3;
                }

                StartCoroutine(BlinkGameObj());
            }


        }
        if (other.CompareTag("PlayerBala4"))
        {
            if (contadorVidas >= vidas && estaVivo == true)
            {
                estaVivo = false;
                StartCoroutine("Morreu");
            }
            else
            {
                contadorVidas = contadorVidas + 4;

                StartCoroutine(BlinkGameObj());
            }


        }
        // Enemy2 contact kills regardless of the count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            estaVivo = false;
            gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
    }

    public IEnumerator BlinkGameObj()
    {
        int count = 0;
        while (count <= 1)
        {
            count += 1;
            GetComponent<SpriteRenderer>().color = Color.red;
            yield return new WaitForSeconds(.09f);
            GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(.1f);
        }
    }
    public IEnumerator Morreu()
    {
        // Retagging here covers every death path, including the ones in the trigger handler that
        // do not retag first.
        gameObject.tag = "MERDA";
        Instantiate(DeadParticle, transform.position, transform.rotation);
        AudioManager.instance.PlaySound("SoldierDie");
        Instantiate(DeadParticle, transform.position, transform.rotation);
        animator.SetBool("morto", true);
        yield return new WaitForSeconds(.55f);
        Destroy(gameObject);

    }
}
