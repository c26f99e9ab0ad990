using UnityEngine;

public class bulletGunsalta : MonoBehaviour
{
    //bala que quando atinge algum coisa detona uma animaçõ
    [Header("Outros")]
    public float TempoParaRebentar; //tempo até a bomba rebentar
    public GameObject explosao; // particula da explosão da bba
    private float shotCounter; //FUNÇÃO PARA RECEBER O TEMP
    private bool rebentou; // bool para quando rebentar
    private bool destruido; // bool para quando é  detruidas a bba
    private GameObject IC; //instance for the ecplosao

    //LAYER MASK
    public LayerMask mar;     //Solido Layer mar

    // Start is called before the first frame update
    void Start()
    {
        rebentou = false;
        destruido = false;
        shotCounter = TempoParaRebentar;
    }

    // Update is called once per frame
    void Update()
    {
        shotCounter -= Time.deltaTime; //diminuir contador para ele detonar apos ultrapssar o tempo determnado

        if (!rebentou)
        {
            if (shotCounter < 0)// tempo passou, detuna bba
            {
                rebentou = true;// rebentou é true
                Vector3 pos = transform.position;
                pos.y = pos.y + 0.5f;

                IC = Instantiate(explosao, pos, explosao.transform.rotation); //rebentar a bba
            }
        }

        if (rebentou && !destruido) // QUANDO JÁ REBENTOU MAS AINDA NAO FOI DESTRUIDO
        {
            if (IC.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ExplosaoAnim")) // se o animator do objeto ja chegou ao nome para ser destruido, ele dsetrui
            {
                destruido = true;
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) //se colidir com alguem no trigger o contador acabo e detona bba
    {
        if(other.gameObject.tag == "Enemy")
        {
            shotCounter = -12;
        }
    }

    void OnCollisionEnter2D(Collision2D coll) //SE COLIDIR COM OUTRO INIMIGO OU SOLIDO, O CONTADOR É TIRADO E BBA TAMBEM EXPLODE
    {
        if (coll.gameObject.tag == "Enemy2" || coll.gameObject.tag == "Enemy")
            shotCounter = -12;
        if (mar.value == (mar.value | (1 << coll.gameObject.layer)))
        {
            Destroy(gameObject);
        }
    }
}
