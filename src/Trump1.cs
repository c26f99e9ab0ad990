/*
 * Drives a patrolling enemy that walks along solid ground, turns back at walls or ledges, faces
 * the player once the player is inside a circular range, and fires a rocket after a one-second
 * windup. Update refreshes the ground, wall and player checks and starts the firing coroutine.
 * FixedUpdate moves the body only while the enemy is alive and the shared parar flag is clear.
 * Tagged player bullets add to a damage count and blink the sprite red. Once that count has
 * reached vidas, the next hit starts the death coroutine, which destroys the object after a short
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trump1 : MonoBehaviour
{
    //Aqui estão todas as variáveis que discriminam os sítios do mapa que são verificados
    [Header("Verificadores")]
    public Transform verificaChao;
    public Transform verificaParede;
    public Transform verificaPlayer;
    //Aqui estão as medidas dos raios dos "Verificadores"
    [Header("MedidasERaios")]
    public Vector3 MedidasVerificaChao;
    public Vector3 MedidasVerificaParede;
    //VARIÁVEIS BOOLEANAS
    private bool estaVerPlayer;
    private bool estaAndar=true;
    private bool estaNaParede;
    private bool estaNoChao=true;
    private bool estaVivo;
    private bool viradoParaDireita;
    //COMPONENTES
    private GameObject checkPoint;
    private Rigidbody2D rb;
    private Transform tr;
    //VARIÁVEIS FLOAT
    public float velocidade;
    public float forcaPulo;
    public float raiox;
    //LAYERMASKS
    [Header("LayerMask")]
    public LayerMask solido;
    public LayerMask mar;
    public LayerMask player;
    //Aqui estão as variáveis que discriminam o tempo de espera entre tiros
    public float waitBettweenShots;
    /// <summary>
    /// Counts down every frame whether or not the player is seen, so a shot can start on the very
    /// frame the player enters range.
    /// </summary>
    private float shotCounter;
    //OBJECTOS DE BALAS
    [Header("BALAS")]
    public GameObject bullet;
    public GameObject smokeBullet;
    //POSIÇÃO B BULLET
    public Transform firePoint;
    //PARTICULAS
    [Header("Particulas")]
    public GameObject DeadParticle;
    public GameObject cartuchoDaBala;
    //VIDAS
    [Header("VIDAS")]
    public int vidas;
    private int contadorVidas;
    //PLAYER
    private GameObject playerObj;
    public GameObject olhos;
    /// <summary>
    /// Set when a shot is scheduled and cleared when the player leaves range; it stops walking in
    /// FixedUpdate and cancels a pending shot in EnemyFirex.
    /// </summary>
    private bool parar;
    private Animator animator;
    void Start()
    {

        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        estaVivo = true;
        viradoParaDireita = true;

        shotCounter = waitBettweenShots;
        
    }


    void Update()
    {

        
        estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0f, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0f, solido);

        olhos.SetActive(estaVerPlayer);

if(estaVivo){
        //Verifica para que lado o player está (Rodado em x)
       
        
if (estaVerPlayer)

        {

                // This uses estaVerPlayer from the previous frame, since the range check runs
                // further down; the enemy turns only when its facing disagrees with the side the
                // player is on.
                playerObj=GameObject.Find("Player");
                if(playerObj.transform.position.x < transform.position.x){
                     Debug.Log("atrasssssss"+viradoParaDireita);
                    if (viradoParaDireita){
                    
 
                    viradoParaDireita = false;
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                    }
                }
                else{
                    if(!viradoParaDireita){
                viradoParaDireita=true;

                transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
                }
                }

        }


        estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);

        shotCounter -= Time.deltaTime;
        // Example: with waitBettweenShots at 2, each shot resets the counter to 2, so shots come
        // at least two seconds apart.
        if (estaVerPlayer && shotCounter < 0)
        {
            shotCounter = waitBettweenShots;
            parar=true;
        StartCoroutine("EnemyFirex");
        }
        



        // A windup already in progress then fires nothing, and walking resumes.
        if(!estaVerPlayer){
            parar=false;
            animator.SetBool("parar", false);
        }
        }
    }

    /// <summary>
    /// Starts the stop animation, waits one second, and fires only if parar is still set and the
    /// enemy is alive. When the enemy faces left, the rocket's x and y scale and its
    /// BulletEnemyControl speed are negated so that it travels left.
    /// </summary>
    public IEnumerator EnemyFirex()
    {
        animator.SetBool("parar", true);
        yield return new WaitForSeconds(1);

        if (parar&&estaVivo)
        {
            
             
             AudioManager.instance.PlaySound("RocketBoss");
            Instantiate(smokeBullet, firePoint.position, firePoint.rotation);
            
            GameObject arrow =Instantiate(bullet, firePoint.position, firePoint.rotation);
            
            if (this.transform.localScale.x < 0) {
                arrow.transform.localScale = new Vector3(-arrow.transform.localScale.x,arrow.transform.localScale.y*-1,arrow.transform.localScale.z);
                arrow.GetComponent<BulletEnemyControl>().speed = -(arrow.GetComponent<BulletEnemyControl>().speed);
            } 
        }
    }


    private void FixedUpdate()
    {
if(estaVivo&&!parar){
        // A missing floor or a wall ahead turns the enemy around; the way then counts as clear
        // until Update checks again with the new facing.
        if (estaNoChao && !estaNaParede)
        {
            estaAndar = true;
        }
        else
        {
            estaAndar = false;

            Flip();
            estaNoChao = true;
            estaNaParede = false;
        }

        if (estaAndar)
        {
            //Direito virado para direta = true, virado para esquerda= direito virado para direita = false

            if (viradoParaDireita)
            {
                
                // Only the x velocity is set, so gravity still governs y.
                rb.velocity = new Vector2(velocidade, rb.velocity.y);
            }
            else
            {
                rb.velocity = new Vector2(-velocidade, rb.velocity.y);
            }
        }
}
    }

    void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        //Flips o personagem em x(180).
        tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
    }

   

    //Isto só serve para desenhar um objecto com a área que está a ser verificada no momento por verificaChao e verificaParede, para o nosso caso.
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
            // Death comes on the hit after the count reaches vidas: with vidas at 3, three hits
            // raise the count to 3 and the fourth hit kills.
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
                // With vidas at 3, a PlayerBala4 hit takes the count from 0 to 4, so the next hit
                // of any kind kills.
                if (other.CompareTag("PlayerBala2")) { contadorVidas = contadorVidas + 2; }
                if (other.CompareTag("PlayerBala3")) { contadorVidas = contadorVidas + 3; }
                if (other.CompareTag("PlayerBala4")) { contadorVidas = contadorVidas + 4; }
                StartCoroutine(BlinkGameObj());
            }
        }

        // Contact with an Enemy2 collider kills at once, ignoring the damage count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            Instantiate(DeadParticle, transform.position, transform.rotation);
            gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
    }



    public IEnumerator BlinkGameObj()
    {
        int count = 0;
        // The loop runs twice (count 0, then 1), giving two red flashes of about 0.19 seconds
        // each.
        while (count <= 1)
        {
            count += 1;
            GetComponent<SpriteRenderer>().color = Color.red;
            yield return new WaitForSeconds(0.09f);
            GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(0.1f);
        }

    }



    //Morre que nem uma abelha no pau.
    public IEnumerator Morreu()
    {
        // The 0.55-second wait lets the death animation play before the object is destroyed.
        estaVivo = false;
        AudioManager.instance.PlaySound("Explosion");
      
        animator.SetBool("morto", true);
        rb.velocity = new Vector2(0f, 0f);
        Instantiate(DeadParticle, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.55f);
        Destroy(gameObject);
    }


}
