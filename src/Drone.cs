/*
 * Runs a flying enemy that, while the player is inside a detection circle, turns to face the
 * player and moves straight toward the player's position with MoveTowards rather than physics.
 * Damage is counted upward from zero. A hit that arrives once the count has reached vidas starts
 * Morreu, which plays the explosion and destroys the drone after the death animation. Touching an
 * Enemy2 collider kills it immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drone : MonoBehaviour
{
    [Header("Valores")]
    public float speed;
    [Header("LayerMask")]
    public LayerMask player;
    public LayerMask solido;
    [Header("Verificadores")]
    public Transform verificaPlayer;
    public float raiox;
    bool estaVerPlayer;
    PlayerPrincipal theplayer;
    [Header("Verificadores")]
    public Transform verificaChao;
    public Transform verificaParede;
    [Header("MedidasERaios")]
    public Vector3 MedidasVerificaChao;
    public Vector3 MedidasVerificaParede;
    [Header("VIDAS")]
    public int vidas;
    public GameObject DeadParticle;
    /// <summary>
    /// Never set in Start, so it begins at the int default of 0 and counts hits taken.
    /// </summary>
    int contadorVidas;
    bool estaVivo;
    Animator animator;
    bool estaNaParede;
    bool estaNoChao;
    public bool viradoParaDireita = true;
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
        // Cached once; a PlayerPrincipal must exist in the scene when the drone starts.
        theplayer = FindObjectOfType<PlayerPrincipal>();
        estaVivo = true;
        estaNaParede = false;
    }

    void Update()
    {
        if (estaVivo)
        {
            estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0f, solido);
            estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0f, solido);
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);
            if (estaVerPlayer)
            {
                Debug.LogWarning("aa");
                // The scale is mirrored only when the player crosses to the other side, so
                // viradoParaDireita always matches the current facing.
                if (theplayer.transform.position.x < transform.position.x)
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

                // The step is capped at speed * deltaTime and never overshoots the target. At
                // speed 3 and 60 fps, that is 0.05 units per frame.
                transform.position = Vector3.MoveTowards(transform.position, theplayer.transform.position, speed * Time.deltaTime);
            }
        }
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, MedidasVerificaChao);
        Gizmos.DrawCube(verificaParede.position, MedidasVerificaParede);
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {

            // With vidas 3, three single hits raise the count to 3 and the fourth kills. A
            // PlayerBala4 hit adds 4, so it reaches the threshold at once and the next hit kills.
            if (contadorVidas >= vidas && estaVivo == true)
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
            if (contadorVidas >= vidas && estaVivo == true)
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
        // Enemy2 contact kills at once, bypassing the hit count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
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
        // The death animation plays during the 0.55 s wait; the sound and particles start right
        // away.
        AudioManager.instance.PlaySound("ExplosionRobo");
        Instantiate(DeadParticle, transform.position, transform.rotation);
        animator.SetBool("morto", true);
        yield return new WaitForSeconds(.55f);
        Destroy(gameObject);

    }
}
