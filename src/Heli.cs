/*
 * Flies an enemy sideways between two points around its spawn position and drops bullets whenever
 * the player is inside a detection circle. Each frame, Update lowers a shot timer and spawns the
 * bullet prefab at firepoint when the player is seen and the timer is below zero. It then steps
 * toward the current end point and reverses direction and sprite when it arrives. PlayerBala hits
 * raise contadorVidas until it reaches vidas; after that, Morreu plays the death effects and
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Heli : MonoBehaviour
{
    [Header("VIDAS")]
    public int vidas;
    int contadorVidas;
    bool estaMorto;

    [Header("Verificadores")]
    public Transform verificaPlayer;
    public float raiox;
    bool estaVerPlayer;

    [Header("BALAS")]
    public GameObject bullet;
    public Transform firepoint;
    public GameObject DeadParticle;

    public float directionSpeed = 3.0f;
    public float distance = 3.0f;
    [Header("Outros")]
    public float waitBettweenShots;
    float shotCounter;
    Transform tr;
    bool viradoParaDireita;
    Animator animator;
    private Vector3 posicaoInicial;

    [Header("audio")]
    public AudioSource heliSound;
    public AudioSource beepBomb;
    [Header("LayerMask")]
    public LayerMask player;

    private void Start()
    {
        // A missing key reads as 0, which turns the engine sound on. Only heliSound is switched
        // here; beepBomb is checked against the same setting at each shot.
        if (PlayerPrefs.GetInt("effects") == 0)
        {
            heliSound.enabled = true;
        }
        else
        {
            heliSound.enabled = false;
        }
        shotCounter = waitBettweenShots;
        animator = GetComponent<Animator>();
        // The patrol ends are fixed relative to the spawn point. For example, spawned at x = 10
        // with distance = 3, the helicopter travels between x = 7 and x = 13.
        posicaoInicial = transform.position;
        tr = GetComponent<Transform>();
        viradoParaDireita = true;
    }

    private void Update()
    {
      
            if (!estaMorto)
            {
                shotCounter -= Time.deltaTime;
                estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);
              
                if (estaVerPlayer && shotCounter < 0)
                {
                if (PlayerPrefs.GetInt("effects") == 0)
                {
                    beepBomb.Play();
                }
                // Resetting the timer spaces out the shots: with waitBettweenShots = 2, at most
                // one bullet drops every 2 s while the player stays in range.
                shotCounter = waitBettweenShots;
                    UnityEngine.Object.Instantiate(bullet, firepoint.transform.position, firepoint.transform.rotation);
                }
                if (viradoParaDireita)
                {
                    // MoveTowards moves at most deltaTime * directionSpeed per frame and returns
                    // the target exactly once it is within that step. This is what lets the exact
                    // x comparisons below succeed.
                    tr.position = Vector3.MoveTowards(tr.position, new Vector3(posicaoInicial.x + distance, posicaoInicial.y, posicaoInicial.z), Time.deltaTime * directionSpeed);
                }
                else
                {
                    tr.position = Vector3.MoveTowards(tr.position, new Vector3(posicaoInicial.x - distance, posicaoInicial.y, posicaoInicial.z), Time.deltaTime * directionSpeed);
                }
                // Once an end is reached the flag changes, so on the next frame the helicopter
                // moves away and the equality no longer holds. As a result the sprite flips only
                // once per arrival.
                if (tr.position.x == posicaoInicial.x + distance)
                {
                    viradoParaDireita = false;
                    tr.localScale = new Vector2(tr.localScale.x * -1, tr.localScale.y);
                }
                if (tr.position.x == posicaoInicial.x - distance)
                {
                    viradoParaDireita = true;
                    tr.localScale = new Vector2(tr.localScale.x * -1, tr.localScale.y);
                }
            }              
    } 

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PlayerBala")
        {
            // Only PlayerBala is counted here. With vidas = 2, the third hit finds the count at 2
            // and starts the death.
            if (contadorVidas >= vidas)
            {
                // estaMorto keeps later hits from starting Morreu again during its 0.5 s wait.
                if (!estaMorto)
                {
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
    }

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
        UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
        AudioManager.instance.PlaySound("Explosion2");
        animator.SetBool("morto", true);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);
    }
}
