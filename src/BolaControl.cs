/*
 * Counts a fuse down from TempoParaRebentar, then spawns the explosao prefab half a unit above the
 * object. The object is destroyed once that explosion's Animator reports the ExplosaoAnim state on
 * layer 0. Player bullets or touching the Player end the fuse at once, and touching any layer in
 * mar removes the object without an explosion.
 */
using UnityEngine;

public class BolaControl : MonoBehaviour
{
    [Header("Outros")]
    public float TempoParaRebentar;
    public GameObject explosao;
    private float shotCounter;
    private bool rebentou;
    private bool destruido;
    private GameObject IC;
    public LayerMask mar;


    void Start()
    {

        rebentou = false;
        destruido = false;
        shotCounter = TempoParaRebentar;
    }

    // Update is called once per frame
    void Update()
    {
        shotCounter -= Time.deltaTime;
        if (!rebentou && shotCounter < 0)
        {
            rebentou = true;
            Vector3 positions = transform.position;
            positions.y = positions.y + 0.5f;
            IC = Instantiate(explosao, positions, explosao.transform.rotation);
        }

        if (rebentou && !destruido)
        {
            if (IC.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ExplosaoAnim"))
            {
                destruido = true;
                Destroy(this.gameObject);
            }
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala") || other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {

            shotCounter = -12;
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            shotCounter = -12;
        }
        // Tests the other object's layer bit against mar: layer 4 gives 1 << 4 = 16, which matches
        // only if bit 16 is set in mar.value.
        if ((mar.value & (1 << coll.gameObject.layer)) == (1 << coll.gameObject.layer))
        {
            Destroy(this.gameObject);
        }
    }


}
