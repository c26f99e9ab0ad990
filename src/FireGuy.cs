/*
 * Drives a ground enemy that walks back and forth and dies after enough hits from player
 * projectiles. Each physics step, FixedUpdate checks two boxes against the solido layers and walks
 * while there is ground below and no wall ahead; otherwise it calls Flip to turn around.
 * OnTriggerEnter2D counts hits in contadorVidas, and once the count reaches vidas it sets
 * estaMorto, which stops the movement code, and starts Morreu to play the death effects and
 * destroy the object.
 */
using UnityEngine;
using System.Collections;

public class FireGuy : MonoBehaviour
{
    [Header("Verificadores")]
    public Transform verificaChao;
    public Transform verificaParede;
    public GameObject fogo;
    [Header("MedidasERaios")]
    public Vector3 MedidasVerificaChao;
    public Vector3 MedidasVerificaParede;
   
    bool estaNaParede;
    bool viradoParaDireita;
    GameObject checkPoint;
    Rigidbody2D rb;
    Transform tr;
    public float velocidade;
    bool estaAndar = true;
    bool estaNoChao = true;
    [Header("LayerMask")]
    public LayerMask solido;
    public LayerMask mar;
    public LayerMask player;
    public GameObject DeadParticle;
    [Header("VIDAS")]
    public int vidas;
    public bool estaMorto;
    int contadorVidas;
    float waitBettweenShots = 2.0f;
    float shotCounter;
    Animator animator;
   

    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never saved, so sound stays on unless
        // "effects" was stored as nonzero.
        if (PlayerPrefs.GetInt("effects") == 0)
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }

        estaMorto = false;
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        shotCounter = waitBettweenShots;
        viradoParaDireita = true;
    }
    

    private void FixedUpdate()
    {
        shotCounter -= Time.deltaTime;
        // OverlapBox returns a collider or null, and it converts to true when any collider on a
        // solido layer overlaps the probe box.
        estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0, solido);
       
        if (!estaMorto)
        {

            // Walking needs both probes to pass. At a ledge the ground probe fails, and at a wall
            // the wall probe hits; either way the enemy is not driven this step and turns around.
            if (estaNoChao && !estaNaParede)
            {
                estaAndar = true;
            }
            else
            {
                estaAndar = false;
                Flip();
            }


            if (estaAndar)
            {
                if (viradoParaDireita)
                {
                    // Only the x velocity is overwritten, so gravity still acts on y.
                    rb.velocity = new Vector2(velocidade, rb.velocity.y);

                }
                else
                {
                    rb.velocity = new Vector2(-velocidade, rb.velocity.y);
                }
            }
        }
    }

    private void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
    }


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, MedidasVerificaChao);
        Gizmos.DrawCube(verificaParede.position, MedidasVerificaParede);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            // The count is checked before it is raised. With vidas = 3, PlayerBala hits take the
            // count 0→1→2→3, and the fourth hit finds 3 >= 3 and kills, so vidas + 1 hits are
            // needed.
            if (contadorVidas >= vidas){
               // estaMorto stops a second death sequence from starting when more bullets land
               // during the 0.65 s before Destroy.
               if (!estaMorto)
                {
                    UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
                    fogo.SetActive(false);
                    gameObject.tag = "MERDA";
                    estaMorto = true;
                    StartCoroutine("Morreu");
                }
                
            }
            else
            {
                contadorVidas += 1;
                StartCoroutine(BlinkGameObj());
            }

        }
        // Stronger projectiles add 2, 3 or 4 to the count. For example, with vidas = 3 one
        // PlayerBala4 hit takes the count from 0 to 4, and the next hit of any kind kills.
        if (other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
            if (contadorVidas >= vidas)
            {
                if (!estaMorto)
                {
                    UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
                    fogo.SetActive(false);
                    gameObject.tag = "MERDA";
                    estaMorto = true;
                    StartCoroutine("Morreu");
                }
               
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
    }

    public IEnumerator BlinkGameObj()
    {
        int count = 0;
        // count goes 0→1→2, so the red flash plays twice, lasting about 0.38 s in total.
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
        UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
        AudioManager.instance.PlaySound("Explosion2");
        animator.SetBool("morto", true);
        // Zeroing the velocity stops the body, and FixedUpdate no longer drives it because
        // estaMorto is true.
        rb.velocity = new Vector2(0f, 0f);
        yield return new WaitForSeconds(0.65f);
        Destroy(gameObject);

    }
}
