/*
 * Drives a ground enemy that walks back and forth, turning at walls and ledges, and stops to shoot
 * when the player enters a circle around verificaPlayer. Update refreshes the wall, ground and
 * player checks and runs the shot timer. It sets parar, which FixedUpdate reads to hold or resume
 * walking, and it starts the EnemyFirex coroutine. Tagged projectile hits add to a damage count
 * until it reaches vidas, after which Morreu plays the death and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rebolar : MonoBehaviour
{
    [Header("Verificadores")]
    public Transform verificaChao;
    public Transform verificaParede;
    public Transform verificaPlayer;
    [Header("MedidasERaios")]
    public Vector3 MedidasVerificaChao;
    public Vector3 MedidasVerificaParede;
    private bool estaVerPlayer;
    private bool estaNaParede;

    private bool estaVivo;
    /// <summary>
    /// Kept in step with the sign of localScale.x by Flip: walking reads this flag, while
    /// EnemyFirex reads the scale.
    /// </summary>
    private bool viradoParaDireita;
    private GameObject checkPoint;
    private Rigidbody2D rb;
    private Transform tr;
    public float velocidade;
    public float forcaPulo;
    public float raiox;
    [Header("LayerMask")]
    public LayerMask solido;
    public LayerMask mar;
    public LayerMask player;
    public float waitBettweenShots;
    private float shotCounter;
    [Header("BALAS")]
    public GameObject bullet;
    public GameObject smokeBullet;
    public Transform firePoint;
    [Header("Particulas")]
    public GameObject DeadParticle;
    public GameObject cartuchoDaBala;
    [Header("VIDAS")]
    public int vidas;
    private int contadorVidas;
    private GameObject playerObj;
    private bool parar;
    private Animator animator;
    private bool estaAndar = true, estaNoChao = true;
    // Start is called before the first frame update
    void Start()
    {

        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        estaVivo = true;
        viradoParaDireita = true;
        shotCounter = waitBettweenShots;

    }

    // Update is called once per frame
    void Update()
    {
        estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0f, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0f, solido);


        if (estaVivo)
        {
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);

            shotCounter -= Time.deltaTime;

            // The timer keeps running while the player is out of range, so a player who walks in
            // after the wait has elapsed is shot at right away.
            if (estaVerPlayer && shotCounter < 0)
            {
                shotCounter = waitBettweenShots;
                parar = true;
                StartCoroutine("EnemyFirex");
            }
            // Clearing parar lets FixedUpdate resume walking and makes any EnemyFirex still in its
            // wind-up skip the shot.
            if (!estaVerPlayer)
            {
                parar = false;
                animator.SetBool("parar", false);
            }

        }


    }
    public IEnumerator EnemyFirex()
    {
        animator.SetBool("parar", true);
        yield return new WaitForSeconds(1);
        // Checked again after the one-second wind-up, so a death or the player leaving range in
        // that time cancels the shot.
        if (parar && estaVivo)
        {
            AudioManager.instance.PlaySound("RocketBoss");

            Instantiate(smokeBullet, firePoint.position, firePoint.rotation);
            var theBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);

            // Negative x scale means facing left: the bullet's x and y scale are negated and its
            // BulletEnemyControl speed is reversed so it travels left.
            if (transform.localScale.x < 0)
            {
                theBullet.transform.localScale = new Vector3(-theBullet.transform.localScale.x, theBullet.transform.localScale.y * -1f, theBullet.transform.localScale.z);

                theBullet.GetComponent<BulletEnemyControl>().speed = -theBullet.GetComponent<BulletEnemyControl>().speed;
            }
        }

    }
    private void FixedUpdate()
    {
        if (estaVivo)
        {
            if (!parar)
            {
                if (estaNoChao && !estaNaParede)
                {
                    estaAndar = true;

                }
                else
                {
                    // The flags are reset to passing values after turning because only Update
                    // re-reads the boxes; if FixedUpdate ran again before the next Update, stale
                    // flags would flip the enemy straight back.
                    estaAndar = false;
                    Flip();
                    estaNoChao = true;
                    estaNaParede = false;
                }
                if (estaAndar)
                {
                    if (viradoParaDireita)
                    {

                        // Only x velocity is replaced; y is carried over so gravity keeps acting.
                        rb.velocity = new Vector2(velocidade, rb.velocity.y);
                    }
                    else
                    {

                        rb.velocity = new Vector2(-velocidade, rb.velocity.y);
                    }
                }
            }
        }

    }
    void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, MedidasVerificaChao);
        Gizmos.DrawCube(verificaParede.position, MedidasVerificaParede);
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);
    }

    /// <summary>
    /// The count is compared before adding, so with vidas 3, PlayerBala hits take contadorVidas 0,
    /// 1, 2, 3 and the fourth kills. A single PlayerBala4 hit jumps it to 4, so the next hit of any
    /// of these tags kills.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                Instantiate(DeadParticle, transform.position, transform.rotation);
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
                Instantiate(DeadParticle, transform.position, transform.rotation);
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

        // An Enemy2-tagged trigger kills outright, regardless of the damage count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            Instantiate(DeadParticle, transform.position, transform.rotation);
            gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
    }
    /// <summary>
    /// Loops twice (blinkCount 0 then 1), red for 0.09 s and white for 0.1 s each pass, about 0.38
    /// s in all; each hit starts its own copy.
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
    /// Sets the morto animator flag, zeroes velocity and waits 0.58 s before destroying the object,
    /// so the death animation has that long to play.
    /// </summary>
    public IEnumerator Morreu()
    {

        Instantiate(DeadParticle, transform.position, transform.rotation);
        estaVivo = false;
        AudioManager.instance.PlaySound("Explosion");
        animator.SetBool("morto", true);
        rb.velocity = new Vector2(0, 0);
        Instantiate(DeadParticle, transform.position, transform.rotation);
        yield return new WaitForSeconds(.58f);

        Destroy(gameObject);
    }
}
