/*
 * An enemy projectile. Each frame it sets its horizontal velocity to speed and keeps its vertical
 * velocity, and it removes itself after 6 s. On touching a solido or Matar layer it spawns an
 * impact particle, plus a pum effect for tank and boss shots, and is destroyed. Player bullets
 * also destroy it, except Boss and Rebola shots.
 */
using UnityEngine;

public class BulletEnemyControl : MonoBehaviour
{
    public TipoBala tipoBalaX;
    public enum TipoBala {SoldadoNormalBala,TankBala, BazucaBala, Boss, Rebola}

    /// <summary>
    /// The sign gives the direction; shooters set or negate this value after spawning the bullet.
    /// </summary>
    public float speed;
    public GameObject BulletParticle;
    public LayerMask solido;
    public LayerMask Matar;

    LineRenderer linR;
    public GameObject pum;
    // Start is called before the first frame update
    void Start()
    {
        linR = GetComponent<LineRenderer>();

        linR.sortingLayerName = "Balas";
        // Draws the line renderer below items with a higher order on the Balas sorting layer.
        linR.sortingOrder = -1;

        Destroy(gameObject, 6f);
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);

    }


    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Layer test: the bit for coll's layer must be set in the mask, so layer 8 tests mask bit
        // 256.
        if((solido.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer) || ((Matar.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer )))
        {
            Vector3 contactPos = transform.position;
            // The impact effect is offset 0.2 units along world x from the bullet.
            contactPos.x += 0.2f;
            Instantiate(BulletParticle, contactPos, transform.rotation);
            if (tipoBalaX == TipoBala.TankBala)
            {
                Instantiate(pum, contactPos, transform.rotation);
            }
            if (tipoBalaX == TipoBala.Boss)
            {
                Instantiate(pum, contactPos, transform.rotation);
            }
            Destroy(gameObject);
        }



        if (coll.CompareTag("PlayerBala") || coll.CompareTag("PlayerBala2") || coll.CompareTag("PlayerBala3") || coll.CompareTag("PlayerBala4"))
        {

                
            if (tipoBalaX != TipoBala.Boss && tipoBalaX != TipoBala.Rebola)
            {
                
                Instantiate(BulletParticle, this.transform.position, transform.rotation);
                // Only TankBala can reach this branch, because Boss is excluded above.
                if (tipoBalaX == TipoBala.TankBala || tipoBalaX == TipoBala.Boss)
                {
                    Instantiate(pum, transform.position, transform.rotation);
                }
                Destroy(gameObject);
            }
        }
    }



}
