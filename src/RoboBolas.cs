/*
 * Drives a stationary enemy that lobs bullets with a random forward impulse whenever the player is
 * inside a circle around verificaPlayer and the shot timer has run out. Update checks range,
 * counts down the timer and calls EnemyFirex at once, with no wind-up. Tagged projectile hits add
 * to a damage count until it reaches vidas. An Enemy2 trigger or collision kills it outright, and
 * Morreu plays the death and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoboBolas : MonoBehaviour
{
    [Header("BALAS")]
    public GameObject bullet;
    public GameObject smokeBullet;
    public Transform firePoint;
    [Header("Verificadores")]
    public Transform verificaPlayer;
    public float raiox;
    private bool estaVerPlayer;
    [Header("LayerMask")]
    public LayerMask player;
    [Header("Outros")]
    public float waitBettweenShots;
    private float shotCounter;
    [Header("VIDAS")]
    public int vidas;
    public GameObject DeadParticle;
    private int contadorVidas;
    private bool estaVivo;
    private Animator animator;
    private GameObject playerObj;


    /// <summary>
    /// Set in the Inspector and only read here, so each instance fires in one fixed direction.
    /// </summary>
    public bool viradoParaDireita = true;


    // Start is called before the first frame update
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

            if (estaVerPlayer && shotCounter < 0)
            {
                shotCounter = waitBettweenShots;
                EnemyFirex();
            }

        }

    }
    public void EnemyFirex()
    {
        AudioManager.instance.PlaySound("CanhaoShoot");

        var theBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);

        Instantiate(smokeBullet, firePoint.position, firePoint.rotation);
        // Facing left mirrors the bullet's x and y scale and negates the horizontal impulse. The x
        // part is drawn from 3 to 10 each shot, so a draw of 6.2 gives an impulse of (-6.2, 5), or
        // (6.2, 5) when facing right.
        if (viradoParaDireita == false)
        {
            theBullet.transform.localScale = new Vector3(-theBullet.transform.localScale.x, theBullet.transform.localScale.y * -1f, theBullet.transform.localScale.z);
            theBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(-Random.Range(3f, 10f), 5f), ForceMode2D.Impulse);
        }
        else
        {
            theBullet.transform.localScale = new Vector3(theBullet.transform.localScale.x, theBullet.transform.localScale.y * 1f, theBullet.transform.localScale.z);
            theBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(3f, 10f), 5f), ForceMode2D.Impulse);

        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The count is compared before adding: with vidas 2, PlayerBala hits take contadorVidas 0,
        // 1, 2 and the third kills. A PlayerBala3 hit jumps it to 3, so the next hit kills.
        if (other.CompareTag("PlayerBala"))
        {
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                gameObject.tag = "MERDA";

                StartCoroutine("Morreu");
            }
            else
            {
                contadorVidas++;
                StartCoroutine(BlinkGameObj());
            }


        }

        if (other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                gameObject.tag = "MERDA";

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
                if (other.CompareTag("PlayerBala4"))
                {
                    contadorVidas = contadorVidas + 4;
                }

                StartCoroutine(BlinkGameObj());
            }


        }

        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            gameObject.tag = "MERDA";

            StartCoroutine("Morreu");
        }
    }

    /// <summary>
    /// Logs every collision, then applies the same instant Enemy2 death as the trigger handler, but
    /// for solid contacts.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.LogWarning(coll);
        if (coll.gameObject.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }

    }
    /// <summary>
    /// Two red-then-white passes of 0.09 s and 0.1 s, about 0.38 s in all; overlapping hits run
    /// their own copies.
    /// </summary>
    public IEnumerator BlinkGameObj()
    {
        var blinkCount = 0;

        while (blinkCount <= 1)
        {
            blinkCount++;
            GetComponent<SpriteRenderer>().color = Color.red;
            yield return new WaitForSeconds(0.09f);
            GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(0.1f);

        }
    }
    /// <summary>
    /// Spawns the death particles, sets the morto flag and destroys the object after 0.55 s;
    /// estaVivo was already cleared by the caller.
    /// </summary>
    public IEnumerator Morreu()
    {

        Instantiate(DeadParticle, transform.position, transform.rotation);
        AudioManager.instance.PlaySound("Explosion");
        Instantiate(DeadParticle, transform.position, transform.rotation);
        animator.SetBool("morto", true);

        yield return new WaitForSeconds(.55f);

        Destroy(gameObject);

    }
}
