/*
 * Moves a projectile horizontally in the direction the player faced when it spawned, keeping its
 * vertical velocity. It spawns particles and destroys itself on touching a collider on the solido
 * or mar layers or one tagged Enemy. Otherwise it is removed after 5 s.
 */
using UnityEngine;

public class testeBalaEspecial : MonoBehaviour
{
    public float speed;
    PlayerPrincipal player;
    public GameObject BulletParticle;
    public LayerMask solido;
    public LayerMask mar;
    LineRenderer linR;

    void Start()
    {
        player = FindObjectOfType<PlayerPrincipal>();
        linR = GetComponent<LineRenderer>();
        linR.sortingLayerName = "Balas";
        linR.sortingOrder = -1;
        // Direction is fixed once at spawn: a negative player x scale mirrors the projectile and
        // negates speed.
        if (player.transform.localScale.x < 0f)
        {
            gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            speed = -speed;
        }
        Destroy(gameObject, 5f);
    }

    void Update()
    {
        // Only x is driven; the existing y velocity is kept.
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        // A layer is in a mask when its bit survives the AND. Layer 8 gives 1 << 8 = 256, so the
        // test passes when the mask includes 256.
        if (((1 << coll.gameObject.layer) == ((1 << coll.gameObject.layer) & solido.value)) || ((1 << coll.gameObject.layer) == ((1 << coll.gameObject.layer) & mar.value)))
        {
            Instantiate(BulletParticle, transform.position, transform.rotation);
            Destroy(gameObject);
        }
        if (coll.tag == "Enemy")
        {
            Instantiate(BulletParticle, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
