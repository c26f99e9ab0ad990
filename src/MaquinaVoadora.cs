/*
 * Moves a flying enemy left and right around its starting x and destroys it after enough player
 * hits. Update switches the sign of useSpeed whenever the object moves more than distance from
 * origx, then translates by it. OnTriggerEnter2D adds 1 to 4 hits per projectile tag to
 * contadorVidas. Once the count reaches vidas, the enemy turns off Lazer, sets estaMorto to stop
 * movement, and starts Morreu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaquinaVoadora : MonoBehaviour
{
    [Header("VIDAS")]
    public int vidas;
    int contadorVidas;
    bool estaMorto;
    public GameObject DeadParticle;
    Animator animator;
    Rigidbody2D rb;
    public float directionSpeed = 3.0f;
    public float distance = 3.0f;
    public GameObject Lazer;
    float useSpeed;
    float origx;

    private void Start()
    {
        if (PlayerPrefs.GetInt("effects") == 0)
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }

        estaMorto = false;
        animator = GetComponent<Animator>();
        origx = transform.position.x;
        // A negative speed makes the first movement go toward lower x.
        useSpeed = -directionSpeed;
    }

    private void Update()
    {
        if (!estaMorto)
        {
            // origx - x grows as the object moves left. With origx = 0 and distance = 3, it moves
            // left until x < -3, then right until x > 3. Because the check uses a strict
            // comparison after moving, it can go up to one frame's step past each end.
            if (origx - transform.position.x > distance)
            {
                useSpeed = directionSpeed;
            }
            else if (origx - transform.position.x < -distance)
            {
                useSpeed = -directionSpeed;
            }
            // Translate with three floats moves in local space, so the object's rotation affects
            // which way it travels.
            transform.Translate(useSpeed * Time.deltaTime, 0, 0);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            // The count is checked before it is raised, so a run of PlayerBala hits kills on hit
            // vidas + 1.
            if (contadorVidas >= vidas){
                // estaMorto makes the death sequence start only once, even if more bullets arrive.
                if (!estaMorto)
                {
                    Lazer.SetActive(false);
                    UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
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
        if (other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
            if (contadorVidas >= vidas)
            {
                if (!estaMorto)
                {
                    Lazer.SetActive(false);
                    UnityEngine.Object.Instantiate(DeadParticle, transform.position, transform.rotation);
                    gameObject.tag = "MERDA";
                    estaMorto = true;
                    StartCoroutine("Morreu");
                }

            }
            else
            {
                // The amount added follows the tag. With vidas = 4, one PlayerBala3 hit leaves the
                // count at 3, and a later hit of any kind finds it under 4 only if none came in
                // between.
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
        AudioManager.instance.PlaySound("ExplosionRobo");
        animator.SetBool("morto",true);
        yield return new WaitForSeconds(0.65f);
        Destroy(gameObject);
    }
}
