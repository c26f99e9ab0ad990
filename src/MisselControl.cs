/*
 * Moves a missile upward at a fixed vertical speed, destroys it when it hits a solid layer or an
 * Enemy-tagged collider, and destroys it anyway after 6 s.
 */
using UnityEngine;

public class MisselControl : MonoBehaviour
{

    public float speed;
    public GameObject BulletParticle;
    public LayerMask solido;
    LineRenderer linR;



    void Start()
    {
        linR = GetComponent<LineRenderer>();
        linR.sortingLayerName = "Balas";
        linR.sortingOrder = -1; 
        Destroy(gameObject, 6f);
    }


    void Update()
    {
        // Only y is forced each frame; any horizontal velocity is kept.
        GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, speed);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // The layer's bit in the mask is set only when the collider's layer belongs to solido.
        if ((solido.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer))
        {
            UnityEngine.Object.Instantiate(BulletParticle, transform.position, transform.rotation);
            AudioManager.instance.PlaySound("RocketExplosion");
            Destroy(gameObject);
        }
        if (coll.tag == "Enemy")
        {
            UnityEngine.Object.Instantiate(BulletParticle, transform.position, transform.rotation);
            AudioManager.instance.PlaySound("RocketExplosion");
            Destroy(gameObject);
        }
    }
}
