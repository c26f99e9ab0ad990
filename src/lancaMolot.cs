/*
 * Drives an enemy that turns to face the player while in range of verificaPlayer and throws a
 * bullet in an arc after a one-second wind-up. Update checks range, mirrors the object toward the
 * player's side and starts the EnemyFirex coroutine when the timer has run out. Tagged projectile
 * hits add to a damage count until it reaches vidas. An Enemy2 trigger kills it outright, and
 * Morreu plays the death and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class lancaMolot : MonoBehaviour
{
    [Header("BALAS")]
    public GameObject bullet;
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
    /// Update changes it only together with the x scale, and EnemyFirex reads it to pick the throw
    /// side.
    /// </summary>
    public bool viradoParaDireita = true;

    void Start()
    {
        animator = GetComponent<Animator>();
        shotCounter = waitBettweenShots;
        estaVivo = true;
    }

    void Update()
    {

        if (estaVivo)
        {
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);

            shotCounter -= Time.deltaTime;

            if (estaVerPlayer)
            {
                // Looks up the object named Player every frame the range check passes; Find
                // returns null when no active object has that name.
                playerObj = GameObject.Find("Player");
                // Scale is negated only on a change of side, so staying on one side does not make
                // the sprite flip back and forth.
                if (playerObj.transform.position.x < transform.position.x)
                {
                    Debug.Log("atrasssssss" + viradoParaDireita);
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

            // The timer counts down even out of range, so an expired wait fires as soon as the
            // player is seen.
            if (estaVerPlayer && shotCounter < 0)
            {
                shotCounter = waitBettweenShots;
                StartCoroutine("EnemyFirex");
            }
        }

    }
    public IEnumerator EnemyFirex()
    {
        animator.SetTrigger("lanca");
        yield return new WaitForSeconds(1f);

        // Facing is read after the wait, so a turn during the wind-up changes the throw side; a
        // death in that time cancels the throw.
        if (estaVivo)
        {
            var theBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
            if (viradoParaDireita == false)
            {
                theBullet.transform.localScale = new Vector3(theBullet.transform.localScale.x, theBullet.transform.localScale.y * 1f, theBullet.transform.localScale.z);
                // The horizontal impulse is drawn from 5 to 11, with a fixed 9.3 upward; a draw of
                // 7 gives (-7, 9.3) facing left and (7, 9.3) facing right.
                theBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(-Random.Range(5f, 11f), 9.3f), ForceMode2D.Impulse);
            }
            else
            {
                theBullet.transform.localScale = new Vector3(theBullet.transform.localScale.x, theBullet.transform.localScale.y * 1f, theBullet.transform.localScale.z);
                theBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(5f, 11f), 9.3f), ForceMode2D.Impulse);
            }
        }



    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Compared before adding: with vidas 3, the fourth PlayerBala hit kills, while one
        // PlayerBala4 hit raises the count to 4 so the next hit kills.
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
    /// Two red-then-white passes, about 0.38 s in all.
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
    /// Sets the morto flag, spawns the particles, plays SoldierDie and destroys the object 0.5 s
    /// later.
    /// </summary>
    public IEnumerator Morreu()
    {
        animator.SetBool("morto", true);

        estaVivo = false;
        Instantiate(DeadParticle, transform.position, transform.rotation);
        AudioManager.instance.PlaySound("SoldierDie");
        Instantiate(DeadParticle, transform.position, transform.rotation);
        yield return new WaitForSeconds(.5f);

        Destroy(gameObject);

    }






}
