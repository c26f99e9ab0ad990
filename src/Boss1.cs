/*
 * Runs a boss enemy that alternates between two modes. In patrol mode it walks along the ground,
 * turns at walls and ledges, and shoots when the player is inside a circle. Every
 * waitBettweenSaltos seconds it switches to jump mode, makes three forward impulse jumps, and then
 * patrols again. shotCounter is shared by both modes: it is the firing cooldown and also the
 * spacing between jumps. Tagged player projectiles lower contadorVidas and the health bar. The hit
 * that arrives after the count is spent starts Morreu, which reveals plataformaFinal and destroys
 * the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss1 : MonoBehaviour
{
    [Header("FIMPLATAFORMA")]
    public GameObject plataformaFinal;
    /// <summary>
    /// Recomputed on every patrol frame; false means the boss is blocked or at a ledge and must
    /// turn instead of moving.
    /// </summary>
    bool estaAndar = true;
    bool estaNoChao = true;
    [Header("Verificadores")]
    public Transform verificaChao;
    public Transform verificaParede;
    public Transform verificaPlayer;
    [Header("MedidasERaios")]
    public Vector2 MedidasVerificaChao;
    public Vector2 MedidasVerificaParede;
    /// <summary>
    /// Only refreshed in patrol mode, so it keeps its last value while the boss is jumping.
    /// </summary>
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
    [Header("LayerMask")]
    public LayerMask solido;
    public LayerMask mar;
    public LayerMask player;
    public float waitBettweenShots;
    /// <summary>
    /// Counts down in both modes: between shots while patrolling, and between jumps in jump mode.
    /// </summary>
    float shotCounter;
    public float waitBettweenSaltos;
    /// <summary>
    /// Keeps counting down during jump mode as well, so the next jump phase can be scheduled while
    /// one is still running.
    /// </summary>
    float SaltosCounter;
    [Header("BALAS")]
    public GameObject bullet;
    public GameObject smokeBullet;
    public Transform firePoint;
    [Header("Particulas")]
    public GameObject DeadParticle;
    public GameObject cartuchoDaBala;
    [Header("VIDAS")]
    public int vidas;
    public Image VidaGraph;
    /// <summary>
    /// Starts at vidas and goes down with each hit; the health bar shows contadorVidas / vidas.
    /// </summary>
    int contadorVidas;
    Animator animator;
    /// <summary>
    /// While true, Update runs the jump branch instead of patrolling; it is cleared after the third
    /// landing.
    /// </summary>
    bool modoSaltador;
    /// <summary>
    /// Set when a jump is launched and cleared on landing, so only one impulse is applied per jump.
    /// </summary>
    bool saltou;
    int saltos;
    void Start()
    {
        // A stored effects value of 0 enables the audio source; any other value disables it, which
        // mutes the jump sound.
        if(PlayerPrefs.GetInt("effects") == 0) {
            GetComponent<AudioSource>().enabled = true;
        }
        else {
            GetComponent<AudioSource>().enabled = false;
        }
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        estaVivo = true;
        viradoParaDireita = true;
        // Counters start full, so the first shot and the first jump phase only come after a full
        // wait.
        shotCounter = waitBettweenShots;
        SaltosCounter = waitBettweenSaltos;
        contadorVidas = vidas;
    }

    // Update is called once per frame
    void Update()
    {
         // Both overlap boxes are tested against the solido layers only, so sea or player
         // colliders do not stop or ground the boss.
         estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0f, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0f, solido);
        if (estaVivo)
        {
            // When the timer drops below zero it refills and forces jump mode. For example, with
            // waitBettweenSaltos 5 a jump phase starts about every 5 s.
            SaltosCounter -= Time.deltaTime;
            if(SaltosCounter < 0f)
            {
                SaltosCounter = waitBettweenSaltos;
                modoSaltador = true;
            }
            if (modoSaltador == false)
            {
                animator.SetBool("saltar", false);
                estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);
                shotCounter -= Time.deltaTime;
                // Resetting here means every jump phase counts its jumps from zero.
                saltos = 0;
                // Flip runs on every frame that the boss lacks ground or touches a wall, and it is
                // given no velocity on those frames.
                if (estaNoChao && !estaNaParede)
                {
                    estaAndar = true;
                }
                else
                {
                    estaAndar = false;
                    Flip();
                }

                if (estaAndar == true)
                {
                    if (viradoParaDireita == true)
                    {
                        // Only x is set, so gravity keeps acting on the vertical velocity.
                        rb.velocity = new Vector2(velocidade, rb.velocity.y);
                    }
                    else
                    {
                        rb.velocity = new Vector2(-velocidade, rb.velocity.y);
                    }

                }
                if (estaVerPlayer && shotCounter < 0f)
                {
                    shotCounter = waitBettweenShots;
                    EnemyFire();
                }
            }
            else
            {
                shotCounter -= Time.deltaTime;
                animator.SetBool("saltar", true);
                // Jumps are paced by shotCounter. With waitBettweenShots 1, a new jump starts at
                // least 1 s after the previous one and only once saltou has been cleared by a
                // landing.
                if (saltou == false && shotCounter < 0f)
                {
                    saltou = true;
                    saltos++;
                    shotCounter = waitBettweenShots;
                    animator.SetBool("saltar", true);
                    GetComponent<AudioSource>().Play();
                    if (viradoParaDireita == true)
                    {
                        // Impulse ignores mass scaling by time, so each jump gets the full (±9,
                        // 14) kick in a single frame.
                        rb.AddForce(new Vector2(9f, 14f), ForceMode2D.Impulse);
                    }
                    else
                    {
                        rb.AddForce(new Vector2(-9f, 14f), ForceMode2D.Impulse);
                    }
                }
                if(saltou == true && estaNoChao)
                {
                    // A landing only counts when the vertical velocity is exactly zero while
                    // grounded, so the boss turns around after each jump.
                    if (rb.velocity.y == 0f)
                    {
                        Flip();
                        saltou = false;
                        // After the third landing saltos is 3 and patrol resumes; patrol then
                        // resets saltos to 0.
                        if(saltos >= 3)
                        {
                            modoSaltador = false;
                            
                        }
                    }
                }
            }

           
        }
    }
    public void EnemyFire()
    {
        AudioManager.instance.PlaySound("RocketBoss");
        GameObject Bullet;
        Bullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
        // A negative x scale means the boss faces left. The bullet is mirrored and its
        // BulletEnemyControl speed negated, so the prefab must carry that component.
        if (gameObject.transform.localScale.x < 0f)
        {
            Bullet.transform.localScale = new Vector3(-Bullet.transform.localScale.x, Bullet.transform.localScale.y * -1f, Bullet.transform.localScale.z);
            Bullet.GetComponent<BulletEnemyControl>().speed = -Bullet.GetComponent<BulletEnemyControl>().speed;
        }

    }


    void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        // The child named VidaX must exist. It is detached before the mirror and reattached at its
        // saved world position, so the health display is not flipped or moved.
        Transform vidaNos = gameObject.transform.Find("VidaX").transform;
        Vector3 posicao = vidaNos.position;
        vidaNos.SetParent(null);
        tr.localScale = new Vector3(-tr.localScale.x, tr.localScale.y, tr.localScale.z);
        vidaNos.SetParent(transform);
        vidaNos.position = posicao;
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

            // Death needs a hit while the count is already at or below zero. With vidas 10, ten
            // single hits empty the bar and the eleventh kills.
            if (contadorVidas <= 0 && estaVivo == true)
            {
                estaVivo = false;
                Instantiate(DeadParticle, gameObject.transform.position, gameObject.transform.rotation);
                estaVivo = false;
                gameObject.tag = "MERDA";
                Instantiate(DeadParticle, gameObject.transform.position, gameObject.transform.rotation);
                StartCoroutine("Morreu");
            }
            else
            {
                contadorVidas--;
                // Both values are converted to float first, because int division would give 0 for
                // every count below the maximum. For example, 7 / 10 gives 0.7.
                float vida = contadorVidas;
                float vidaMax = vidas;
                VidaGraph.fillAmount = vida / vidaMax;
                StartCoroutine(BlinkGameObj());
            }




        }
        if(other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
            if (contadorVidas <= 0 && estaVivo == true)
            {
                estaVivo = false;
                Instantiate(DeadParticle, gameObject.transform.position, gameObject.transform.rotation);
                estaVivo = false;
                gameObject.tag = "MERDA";
                Instantiate(DeadParticle, gameObject.transform.position, gameObject.transform.rotation);
                StartCoroutine("Morreu");
            }
            else
            {
                if (other.CompareTag("PlayerBala2"))
                {
                    // Heavier projectiles can push the count below zero. From 3, a PlayerBala4 hit
                    // leaves -1, and the next hit of any of these tags kills.
                    contadorVidas = contadorVidas - 2;
                }
                if (other.CompareTag("PlayerBala3"))
                {
                    contadorVidas = contadorVidas - 3;
                }
                if (other.CompareTag("PlayerBala4"))
                {
                    contadorVidas = contadorVidas - 4;
                }
                float vida = contadorVidas;
                float vidaMax = vidas;
                VidaGraph.fillAmount = vida / vidaMax;
                StartCoroutine(BlinkGameObj());
            }




        }
        // Touching an Enemy2-tagged collider kills the boss outright, whatever the count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            Instantiate(DeadParticle, gameObject.transform.position, gameObject.transform.rotation);
            estaVivo = false;
            gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
    }

    public IEnumerator BlinkGameObj()
    {
        // The loop runs twice (count goes 0→1 and 1→2), so there are two red flashes, about 0.38 s
        // in all.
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
        // Hides the child canvas that holds the health bar, then waits 0.55 s for the death
        // animation before showing plataformaFinal and destroying the boss.
        GetComponentInChildren<Canvas>().enabled = false;
        AudioManager.instance.PlaySound("Explosion");
        animator.SetBool("morto", true);
        rb.velocity = new Vector2(0f, 0f);
         Instantiate(DeadParticle, transform.position, transform.rotation);
        yield return new WaitForSeconds(.55f);
        plataformaFinal.SetActive(true);
        Instantiate(DeadParticle, transform.position, transform.rotation);
        Destroy(gameObject);

    }
}
