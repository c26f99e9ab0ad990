/*
 * A stationary shooter, either Soldado or Tank. While alive it watches a circle for the player
 * layer and, while the player is inside, fires every waitBettweenShots seconds; a Soldado also
 * turns to face the player. Player bullets add 1 to 4 to a hit count and flash the sprite. Once
 * the count has reached vidas, the next hit plays death effects and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Canhao : MonoBehaviour
{
    public enum TipoEnemy { Soldado,Tank}

    [Header("TIPOScript")]
    public TipoEnemy TipoDeEnemy;

    [Header("BALAS")]
    public GameObject bullet;
    public GameObject smokeBullet;
    public Transform firePoint;

    [Header("Verificadores")]
    public Transform verificaPlayer;

    /// <summary>
    /// Radius of the detection circle around verificaPlayer, which is also drawn as a gizmo.
    /// </summary>
    public float raiox;
    private bool estaVerPlayer;

    [Header("LayerMask")]
    public LayerMask player;

    [Header("Outros")]
    public float waitBettweenShots;
    /// <summary>
    /// Counts down on every live frame whether or not the player is seen, so a player entering
    /// range after the interval has passed is shot at immediately.
    /// </summary>
    private float shotCounter;

    [Header("VIDAS")]
    public int vidas;

    public GameObject DeadParticle;
    private int contadorVidas;


    private bool estaVivo;



    private Animator animator;

    private GameObject playerObj;
    /// <summary>
    /// Starts as true, and flips only negate the x scale, so it stays correct only if the sprite
    /// begins facing right.
    /// </summary>
    public bool viradoParaDireita = true;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        shotCounter = waitBettweenShots;
        this.estaVivo = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (estaVivo)
        {
            estaVerPlayer = Physics2D.OverlapCircle(verificaPlayer.position, raiox, player);


            shotCounter -= Time.deltaTime;

            if (estaVerPlayer && TipoDeEnemy == TipoEnemy.Soldado)
            {
                // Finds the player by the object name Player on every frame the player is in
                // range.
                playerObj = GameObject.Find("Player");

                // Turns left when the player is to the left, and flips only when the side changes
                // so the scale is not negated every frame.
                if (playerObj.transform.position.x < this.transform.position.x)
                {
                    if (viradoParaDireita == true)
                    {
                        viradoParaDireita = false;
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1f);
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

            if (estaVerPlayer)
            {
                if (shotCounter < 0)
                {

                   
                    // The timer is reset before firing, so with waitBettweenShots 1.5 the shots
                    // come about 1.5 s apart while the player stays in range.
                    shotCounter = waitBettweenShots;
                        EnemyFire();

                }

            }
        }
    }


    public void EnemyFire()
    {
        if (TipoDeEnemy == TipoEnemy.Tank)
        {
            AudioManager.instance.PlaySound("CanhaoShoot");
        }
        else
        {
            AudioManager.instance.PlaySound("Bazuca");
        }
        // The bullet and the smoke both take the fire point's position and rotation.
        GameObject newBullet = Instantiate(bullet, firePoint.position, firePoint.rotation);
        Instantiate(smokeBullet, firePoint.position, firePoint.rotation);

        if (viradoParaDireita == false)
        {
            // Facing left mirrors the bullet on x and y and gives it a negative speed whose size
            // is a random value from 7 to 20.
            newBullet.transform.localScale = new Vector3(-newBullet.transform.localScale.x, newBullet.transform.localScale.y * -1f, newBullet.transform.localScale.z);
            newBullet.GetComponent<BulletEnemyControl>().speed = -Random.Range(7f, 20f);
        }
        else
        {
            newBullet.transform.localScale = new Vector3(newBullet.transform.localScale.x, newBullet.transform.localScale.y * 1f, newBullet.transform.localScale.z);
            newBullet.GetComponent<BulletEnemyControl>().speed = Random.Range(7f, 20f);
        }
    }

    private void OnDrawGizmosSelected()
    {

        Gizmos.color = Color.blue;

        Gizmos.DrawWireSphere(verificaPlayer.position, raiox);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            // The kill check runs before counting. With vidas 3, three PlayerBala hits raise the
            // count to 3 and the fourth starts Morreu. After death, hits still count and flash.
            if(contadorVidas >= vidas && estaVivo)
            {
                estaVivo = false;
                // Retags the object on death, so any check that matches its former tag no longer
                // matches it.
                this.gameObject.tag = "MERDA";
                StartCoroutine("Morreu");
            }else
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
                this.gameObject.tag = "MERDA";
                StartCoroutine("Morreu");
            }
            else
            {
                if (other.CompareTag("PlayerBala2"))
                {
                    // Heavier bullets add more. With vidas 5, a PlayerBala4 hit makes 4, a
                    // PlayerBala2 hit makes 6, and the next hit of any kind kills.
                    contadorVidas += 2;
                }

                if (other.CompareTag("PlayerBala3"))
                {
                    contadorVidas += 3;
                }

                if (other.CompareTag("PlayerBala4"))
                {
                    contadorVidas += 4;
                }
                StartCoroutine(BlinkGameObj());
            }
        }

        // Enemy2 contact kills a living cannon at once; it skips the count.
        if (other.CompareTag("Enemy2") && estaVivo)
        {
            estaVivo = false;
            estaVivo = false;
            this.gameObject.tag = "MERDA";
            StartCoroutine("Morreu");
        }
    }


    public IEnumerator BlinkGameObj()
    {
        int count = 0;
        // Two red and white flashes, about 0.38 s in all.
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


        // Both branches spawn DeadParticle twice; only the sound differs.
        if(TipoDeEnemy == TipoEnemy.Tank)
        {
            Instantiate(DeadParticle, transform.position, transform.rotation);
            AudioManager.instance.PlaySound("Explosion");
            Instantiate(DeadParticle, transform.position, transform.rotation);
        }
        else
        {
            Instantiate(DeadParticle, transform.position, transform.rotation);
            AudioManager.instance.PlaySound("SoldierDie");
            Instantiate(DeadParticle, transform.position, transform.rotation);
        }


        // Sets the death animation flag. Update has already stopped acting because estaVivo is
        // false, and the object is destroyed 0.55 s later.
        this.animator.SetBool("morto", true);
        yield return new WaitForSeconds(0.55f);
       
        Destroy(gameObject);
    }
}
