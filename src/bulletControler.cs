using UnityEngine;

public class bulletControler : MonoBehaviour
{

    public float speed;
    PlayerPrincipal player;
    public GameObject BulletParticle;
    public LayerMask solido;  //Layer que o player colide
    public LayerMask mar;     //Solido Layer mar

    private LineRenderer linR;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerPrincipal>();

        linR = GetComponent<LineRenderer>();
        linR.sortingLayerName = "Balas";
        linR.sortingOrder = (-1);

        //EU FAÇO ESTE IFZITO QUE É PARA SABER SE O PLAYER ESTA VIRADO PARA A ESQUERDA(SE SIM COMO AS BALAS TEM SEMPRE A MESMA DIRECCÃO(HORIZONTAL)
        //FACO COM QUE VA PARA A ESQUERDA)
        if (player.transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            speed = -speed;
        }

        Destroy(gameObject,5); //se as balas nao bateram em algum lado, vao sumir para a memoria nao ficar pesada
    }

    // Update is called once per frame
    void Update()
    {
        //coisas fisicas é no Update para ficar mais suave
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
    }

    private void OnTriggerEnter2D(Collider2D coll) // colisão
    {
        if (solido.value == (solido.value | (1 << coll.gameObject.layer)) || mar.value == (mar.value | (1 << coll.gameObject.layer)))
        {
            Instantiate(BulletParticle, this.transform.position, this.transform.rotation);
            Destroy(gameObject);
        }

        if (coll.tag == "Enemy")
        {
            Instantiate(BulletParticle, this.transform.position, this.transform.rotation);
            Destroy(gameObject);
        }
    }
}
