/*
 * Drives a ground enemy that patrols, fires two-shot bursts at the player, and dies from player
 * hits or from touching an Enemy2 object. Update samples the ground and wall probes and handles
 * shooting, while FixedUpdate uses the latest probe values to walk or turn. EnemyFire spawns a
 * bullet and mirrors it, along with its BulletEnemyControl speed, when the enemy faces left.
 * OnTriggerEnter2D counts hits against vidas, then clears estaVivo, which stops both shooting and
 * walking, and starts Morreu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class newEnemy1 : MonoBehaviour
{
    [Header("Verificadores")]
    public Transform verificaChao;
    public Transform verificaParede;
    public Transform verificaPlayer;
    [Header("MedidasERaios")]
    public Vector3 MedidasVerificaChao;
    public Vector3 MedidasVerificaParede;

    bool estaVerPlayer;

    bool estaNaParede;
    bool estaVivo;
    bool viradoParaDireita;
    GameObject checkPoint;
    Rigidbody2D rb;
    Transform tr;
    public float velocidade;
    public float forcaPulo;
    public float raiox;
    bool estaAndar = true;
    bool estaNoChao = true;
    [Header("LayerMask")]
    public LayerMask solido;
    public LayerMask mar;
    public LayerMask player;
    public float waitBettweenShots;
    float shotCounter;

    [Header("BALAS")]
    public GameObject bullet;
    public GameObject smokeBullet;
    public Transform firePoint;
    [Header("Particulas")]
    public GameObject DeadParticle;
    public GameObject cartuchoDaBala;
    [Header("VIDAS")]
    public int vidas;
    int contadorVidas;
    Animator animator;


    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        estaVivo = true;
        viradoParaDireita = true;
        shotCounter = waitBettweenShots;
    }
    private void Update()
    {
        // The probes refresh once per rendered frame, so FixedUpdate, which can run several times
        // between frames, reads these stored values.
        estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0, solido);
        if (estaVivo)
        {
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);
            shotCounter -= Time.deltaTime;
            // Each time the timer runs out with the player in range, one shot fires now and
            // SegundoDisparo fires another 0.30 s later.
            if (estaVerPlayer && shotCounter < 0)
            {
                
                    shotCounter = waitBettweenShots;
                    EnemyFire();
                    StartCoroutine("SegundoDisparo");
               
            }
        }

    }

    public IEnumerator SegundoDisparo()
    {
        
        yield return new WaitForSeconds(0.30f);             
        EnemyFire();
    }

    private void FixedUpdate()
    {

        if (estaVivo)
        {

            if (estaNoChao && !estaNaParede)
            {
                estaAndar = true;
            }
            else
            {
                estaAndar = false;
                Flip();
                // Resetting the flags keeps any extra FixedUpdate calls before the next Update
                // from flipping again on the same stale probe results, which would cancel the
                // turn.
                estaNoChao = true;
                estaNaParede = false;
            }


            if (estaAndar)
            {
                if (viradoParaDireita)
                {
                    rb.velocity = new Vector2(velocidade, rb.velocity.y);
                  
                }
                else
                {
                    rb.velocity = new Vector2(-velocidade, rb.velocity.y);
                 
                }
            }
        }
    }

    public void EnemyFire()
    {
        AudioManager.instance.PlaySound("newEnyShoot");
        GameObject bullet2 =UnityEngine.Object.Instantiate(bullet, firePoint.position, firePoint.rotation);
        // A negative x scale means Flip has turned the enemy left.
        if(transform.localScale.x < 0)
        {
            // The bullet's x and y scales are both negated so its sprite matches the leftward
            // shot.
            bullet2.transform.localScale = new Vector3(-bullet2.transform.localScale.x, bullet2.transform.localScale.y * -1, bullet2.transform.localScale.z);
            // The bullet's speed is negated so it travels left instead of right.
            bullet2.GetComponent<BulletEnemyControl>().speed = -bullet2.GetComponent<BulletEnemyControl>().speed;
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
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            // With vidas = 3, PlayerBala hits raise the count 0→1→2→3, and the fourth hit kills.
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
                estaVivo = false;
                gameObject.tag = "MERDA";
                StartCoroutine("Morreu");
            }
                       
            else
            {
                contadorVidas += 1;
                StartCoroutine(BlinkGameObj());
            }

        }
        if (other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
                estaVivo = false;
                gameObject.tag = "MERDA";
                StartCoroutine("Morreu");
            }
            else
            {
                // The tag sets the increment: with vidas = 3, one PlayerBala4 hit takes the count
                // from 0 to 4, so the next hit kills.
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
        // Touching an Enemy2 object kills at once, whatever the hit count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
            estaVivo = false;
            gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
        
    }

    /// <summary>
    /// count goes 0→1→2, giving two red flashes that last about 0.38 s in total.
    /// </summary>
    public IEnumerator BlinkGameObj() {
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
        AudioManager.instance.PlaySound("ExplosionRobo");
        animator.SetBool("morto",true);
        rb.velocity = new Vector2(0f, 0f);
        UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
        // The delay lets the death animation and particles play before the object is removed.
        yield return new WaitForSeconds(0.55f);
        Destroy(gameObject);

    }
}
