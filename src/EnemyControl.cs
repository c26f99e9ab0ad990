/*
 * A patrolling enemy, either Soldado or Tank. FixedUpdate walks it along the ground at velocidade
 * and turns it around at walls or ledges, using box checks that Update refreshes each frame. While
 * alive it fires whenever the player is inside a detection circle and the shot timer has run out.
 * Player bullets raise a hit count and flash the sprite. Past vidas, or on Enemy2 contact, it
 * stops, spawns death particles, plays a sound and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyControl : MonoBehaviour
{

    public enum TipoEnemy { Soldado,Tank}

    [Header("TipoEnemy")]
    public TipoEnemy TipoDeEnemy;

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

    private Animator animator;
    private bool estaAndar = true;
    private bool estaNoChao = true;
    // Start is called before the first frame update
    void Start()
    {
        
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        estaVivo = true;

        this.viradoParaDireita = true;
        shotCounter = waitBettweenShots;
    }

    // Update is called once per frame
    void Update()
    {
        // The ground and wall checks run even after death; only their use is gated by estaVivo.
        estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0f, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0f, solido);

        if (estaVivo)
        {
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);


            // The timer runs whether or not the player is seen, so a player entering range after
            // it has run out is fired at immediately.
            shotCounter -= Time.deltaTime;
            if (estaVerPlayer)
            {

                if (shotCounter < 0)
                {

                    shotCounter = waitBettweenShots;
                    EnemyFire();

                }

            }


        }

       
    }


    void FixedUpdate()
    {
        if (estaVivo)
        {
            // Walks only when there is ground below and no wall ahead, and flips otherwise. After a
            // flip the way counts as clear until Update checks again with the new facing.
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
                if (viradoParaDireita)
                {
                    // Only x is set, so vertical velocity and gravity still apply.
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
        // Tank shots also spawn smoke at the fire point; soldier shots do not.
        if (TipoDeEnemy == TipoEnemy.Soldado)
        {
            AudioManager.instance.PlaySound("Shotgun");
        }
        else
        {
            AudioManager.instance.PlaySound("CanhaoShoot");
            Instantiate(smokeBullet, firePoint.position, firePoint.rotation);
        }

        GameObject newBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);

        // The direction comes from the sign of the x scale, which Flip negates. A left-facing
        // enemy mirrors the bullet on x and y and negates the speed set on the bullet prefab.
        if (this.transform.localScale.x < 0)
        {
            newBullet.transform.localScale = new Vector3(-newBullet.transform.localScale.x, newBullet.transform.localScale.y * -1, newBullet.transform.localScale.z);
            newBullet.GetComponent<BulletEnemyControl>().speed = -newBullet.GetComponent<BulletEnemyControl>().speed;
        }

    }


    private void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        // Negating the x scale mirrors the sprite and everything under this transform; EnemyFire
        // reads this sign to aim.
        tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
    }


   

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, MedidasVerificaChao);
        Gizmos.DrawCube(verificaParede.position, MedidasVerificaParede);
        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            // The kill check runs before counting. With vidas 2, two PlayerBala hits make the
            // count 2, and the third spawns DeadParticle and starts Morreu, which spawns another.
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                Instantiate(DeadParticle, transform.position, transform.rotation);
                estaVivo = false;
                // Retags the object on death, so any check that matches its former tag no longer
                // matches it.
                this.gameObject.tag = "MERDA";
                StartCoroutine("Morreu");
            }
            else
            {
                contadorVidas += 1;
                StartCoroutine(BlinkGameObj());
            }
        }

        if(other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4") )
        {
            if (contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                Instantiate(DeadParticle, transform.position, transform.rotation);
                estaVivo = false;
                this.gameObject.tag = "MERDA";
                StartCoroutine("Morreu");
            }
            else
            {
                // For example, with vidas 3 a PlayerBala3 hit makes the count 3, and the next hit
                // of any kind kills.
                if(other.CompareTag("PlayerBala2"))
                {
                    contadorVidas += 2;
                }

                if(other.CompareTag("PlayerBala3"))
                {
                    contadorVidas += 3;
                }

                if(other.CompareTag("PlayerBala4"))
                {
                    contadorVidas += 4;
                }
                StartCoroutine(BlinkGameObj());
            }
        }

        // Enemy2 contact kills a living enemy at once, with no count check.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            Instantiate(DeadParticle, transform.position, transform.rotation);
            estaVivo = false;
            this.gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
    }

    public IEnumerator BlinkGameObj()
    {
        // Two red and white flashes, about 0.38 s in all.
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

        if(TipoDeEnemy == TipoEnemy.Soldado)
        {
           
            AudioManager.instance.PlaySound("SoldierDie");
        }
        else
        {
            AudioManager.instance.PlaySound("Explosion");
        }
        
        this.animator.SetBool("morto", true);
        // Zeroes the velocity; FixedUpdate no longer drives the enemy because estaVivo is false.
        rb.velocity = new Vector2(0f, 0f);
        Instantiate(DeadParticle, transform.position, transform.rotation);
        // The death animation and particles get 0.55 s before the object is destroyed.
        yield return new WaitForSeconds(0.55f);
         
        Destroy(gameObject);
    }

}
