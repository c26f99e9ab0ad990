/*
 * Drives an enemy that hops toward its facing side when the player is inside a circle around
 * verificaPlayer, then turns around after landing, so successive jumps alternate direction. Update
 * reads the ground and player checks and counts the jump timer. It also applies the jump impulse
 * and detects landing through the flags inicioSalto and saltou. Tagged projectile hits add to a
 * damage count until it reaches vidas. An Enemy2 trigger or touching a layer in mar kills it, and
 * Morreu freezes it, plays the death and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Saltitao : MonoBehaviour
{
    private Rigidbody2D rb;
    private Transform tr;
    private Animator animator;
    private bool inicioSalto;
    private bool saltou;
    public Transform verificaChao;
    public Vector3 verificaChaoMedidas;
    private bool estaNoChao;
    [Header("Layers")]
    public LayerMask solido;
    public LayerMask player;
    public LayerMask mar;
    [Header("Verificadores")]
    public Transform verificaPlayer;
    public float raiox;
    private bool estaVerPlayer;
    [Header("Outros")]
    public float waitBettweenShots;
    private float shotCounter;
    [Header("VIDAS")]
    public int vidas;
    public GameObject DeadParticle;
    private int contadorVidas;
    private bool estaVivo;
    public bool viradoDireita = true;
    [Header("MinMaxRandomSalto")]
    public float MinRandomSalto = 6f;
    public float MaxRandomSalto = 11f;
    // Start is called before the first frame update
    void Start()
    {
        // The enemy's own AudioSource is enabled only when the stored effects setting is 0, which
        // is also what GetInt returns when the key was never saved.
        if (PlayerPrefs.GetInt("effects") == 0){

            GetComponent<AudioSource>().enabled = true;

        }else{

            GetComponent<AudioSource>().enabled = false;

        }


        estaVivo = true;
        inicioSalto = false;
        saltou = false;


        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();

        shotCounter = waitBettweenShots;
    }

    // Update is called once per frame
    void Update()
    {

        if (estaVivo)
        {
            estaNoChao = Physics2D.OverlapBox(verificaChao.position, verificaChaoMedidas, 0f, solido);
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);
            // The timer only counts down while vertical velocity is exactly zero, so time in the
            // air does not shorten the wait between jumps.
            if ((rb.velocity.y) == 0)
            {
                shotCounter -= Time.deltaTime;
            }
            if (estaVerPlayer && shotCounter < 0)
            {

                shotCounter = waitBettweenShots;
                inicioSalto = true;
            }
            // saltou blocks a new jump until the landing branch below clears it; an inicioSalto
            // set while saltou is true stays pending until then.
            if (inicioSalto && !saltou)
            {
                animator.SetTrigger("salta");
                GetComponent<AudioSource>().Play();
                if (viradoDireita)
                {
                    // Horizontal impulse is drawn between MinRandomSalto and MaxRandomSalto with a
                    // fixed upward 15. With the defaults 6 and 11, a draw of 8 gives (8, 15)
                    // facing right and (-8, 15) facing left.
                    rb.AddForce(new Vector2(Random.Range(MinRandomSalto,MaxRandomSalto), 15), ForceMode2D.Impulse);
                }
                else
                {
                    rb.AddForce(new Vector2(Random.Range(MinRandomSalto, MaxRandomSalto) * -1, 15), ForceMode2D.Impulse);
                }
                saltou = true;
                inicioSalto = false;
            }
            if (saltou && estaNoChao)
            {
                // Landing needs both the ground box and zero vertical velocity; the x scale and
                // viradoDireita flip together so sprite and jump direction stay matched.
                if ((rb.velocity.y) == 0)
                {

                    tr.localScale = new Vector2((tr.localScale.x) * -1, tr.localScale.y);
                    viradoDireita = !viradoDireita;
                    saltou = false;
                }
            }
        }
    }
    /// <summary>
    /// Damage is compared before adding: with vidas 1, one PlayerBala hit raises contadorVidas to 1
    /// and the second kills. A PlayerBala2 hit jumps it to 2, so the next hit kills.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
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
    void OnCollisionEnter2D(Collision2D coll)
    {


        // Any layer bit set in mar kills at once, ignoring the damage count.
        if ((mar.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer))
        {
            estaVivo = false;
            gameObject.tag = "MERDA";

            StartCoroutine("Morreu");
        }

    }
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
    /// Freezing position holds the body where it died for the 0.5 s before it is destroyed.
    /// </summary>
    public IEnumerator Morreu()
    {
        animator.SetBool("morto", true);

        estaVivo = false;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        Instantiate(DeadParticle, transform.position, transform.rotation);
        AudioManager.instance.PlaySound("ExplosionRobo");
        Instantiate(DeadParticle, transform.position, transform.rotation);
        yield return new WaitForSeconds(.5f);

        Destroy(gameObject);

    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, verificaChaoMedidas);
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);
    }
}
