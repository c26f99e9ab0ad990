using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trex : MonoBehaviour
{

    //ROBO E SEUS VERIFICADORES
    [Header("Verificadores")]
    public Transform verificaChao;              //Pé do robo chão
    public Transform verificaParede;            //Pé do robo parede

    [Header("MedidasERaios")]
    public Vector3 MedidasVerificaChao;//Forma dos Raycast para Chão
    public Vector3 MedidasVerificaParede; //Forma dos Raycast para Parede

    private bool estaNaParede;
    private bool viradoParaDireita;
    private GameObject checkPoint;

    private Rigidbody2D rb;
    private Transform tr;
    public float velocidade;

    [Header("LayerMask")]
    public LayerMask solido;  //Layer que a seta colide
    public LayerMask mar;     //Solido Layer mar
    public LayerMask player;  //Layer player

    //Particula para rebentamento
    public GameObject DeadParticle;

    //VIDAS
    [Header("VIDAS")]
    public int vidas; //variavel que controla vidas do robo
    public int animal; //este é a mesma que na arvore, varia entre 1 a 4, o de baixo sera o 1 e o de cima o 4
    private int contadorVidas; //contador do dano recebido pelo robot
    public bool estaMorto; //quando o robot morre diz para ele nao apontar mais e nao ser tocado pelo player
    

    private Animator animator;
    private bool estaAndar = true; //Verdadeiro quando se esta movendo(a andar)
    private bool estaNoChao = true; //Verdadeiro quando esta no chão

    void Start()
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
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        viradoParaDireita = true;
        
    }

    // Update is called once per frame
    void Update()
    {
        //Lançar os Raycast
        estaNaParede = Physics2D.OverlapBox(verificaParede.position, MedidasVerificaParede, 0, solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position, MedidasVerificaChao, 0, solido);
    }

    void FixedUpdate()  
    {
        if (!estaMorto) //Se não estiver morto o Robo pode andar
        {
            if (estaNoChao && !estaNaParede) //Se estiver no chão e nao tiver em nenhuma parede, anda; senão para de andar
            {
                estaAndar = true;
            }
            else
            {
                estaAndar = false;
                Flip(); //Rodar o robo para a lado certo
                estaNoChao = true; //ate o Update verificar de novo, o caminho conta como livre
                estaNaParede = false;
            }

            if (estaAndar)
            {
                if (viradoParaDireita)
                {
                    rb.velocity = new Vector2(velocidade, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(-velocidade, rb.velocity.y);
                }
            }
        }
    }

    private void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, MedidasVerificaChao);
        Gizmos.DrawCube(verificaParede.position, MedidasVerificaParede);
    }

    //COLISIONES
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala")) // Se colidir com uma bala do player
        {
            if (contadorVidas >= vidas) //Se o robo ja nao tem vidas
            {
                //se o não esta morto
                if (!estaMorto)
                {
                    //fazer particulas do robo
                    Instantiate(DeadParticle, this.transform.position, this.transform.rotation);
                    this.gameObject.tag = "MERDA";
                    estaMorto = true; //ja esta morto
                    StartCoroutine("Morreu"); //fazer muerte
                }
            }
            else
            {
                contadorVidas++; //se as vidas nao estiver no maximo, fazer o contador ++
                StartCoroutine(BlinkGameObj()); //fica vermelho e "animação" sera feita
            }
        }

        if (other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4")) 
        {
            //mesma coisa, mas estas balas fazem mais dano
            if (contadorVidas >= vidas)
            {
                if (!estaMorto)
                {
                    Instantiate(DeadParticle, this.transform.position, this.transform.rotation);
                    this.gameObject.tag = "MERDA";
                    estaMorto = true;
                    StartCoroutine("Morreu");
                }
            }
            else
            {
                if (other.CompareTag("PlayerBala2"))
                    contadorVidas = contadorVidas + 2;
                if (other.CompareTag("PlayerBala3"))
                    contadorVidas = contadorVidas + 3;
                if (other.CompareTag("PlayerBala4"))
                    contadorVidas = contadorVidas + 4;

                StartCoroutine(BlinkGameObj());
            }
        }

        if (other.CompareTag("Enemy2") && !estaMorto) // se robo colidar com outro onimigo tambem morre
        {
            Instantiate(DeadParticle, this.transform.position, this.transform.rotation);
            this.gameObject.tag = "MERDA";
            estaMorto = true;
            StartCoroutine("Morreu");
        }
    }

    public IEnumerator BlinkGameObj() //funçao para fazer piscar sempre que recebe dano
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

    //ROTINA DE MORTE DO ROBO
    public IEnumerator Morreu()
    {
        //fazer particulas do rebentamento
        Instantiate(DeadParticle, this.transform.position, this.transform.rotation);
        AudioManager.instance.PlaySound("ExplosionRobo");
        //meter variavel para animação de morte
        animator.SetBool("morto", true);
        rb.velocity = new Vector2(0, 0);
        yield return new WaitForSeconds(0.65f);
        Destroy(gameObject);
    }
}
