using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerPrincipal : MonoBehaviour
{
    //ARMAS DO PLAYER
    [Header("armas")]
    private string gunSoundAtual;                                    //Som para cada arma que o player anda
    private int armaAtual; //variavel que dirá qual é a arma actual //Eu tenho 7 digitos parapa 7 armas dentro do jogo

    private GameObject cartuchoAtual; //variavel que dirá qual é o cartucho que está atualmente a ser usado
    public GameObject arma; //game object de cada arma

    //imagens de cada arma
    public Sprite gun1, gun2, gun3, gun4, gun5, gun6, gun7;

    //PLAYER NORMAL
    [Header("normal")]
    private Rigidbody2D rb;
    private Transform tr;
    private Animator animator;

    public Transform verificaChao;              //Onde esta chao
    public Transform verificaParede;            //Onde esta parede

    private bool estaAndar;
    private bool estaNoChao;
    private bool estaNaParede;
    private bool estaVivo;
    private bool viradoParaDireita;

    private GameObject checkPoint; //VARIAVEL QUE SE O PLAYER JÁ PASSOU POR ALGUM CHECKPOINT SE SIM MANTERÁ A FLAG
    private Vector3 posicaoInicial; //ONDE O PLAYER RENASCE SE AINDA NAO PASSOU POR NENHUM CHECKPOINT

    private float axis;            //Variavel que guarda o valor do eixo horizontal

    public float velocidade; //Velociade do player
    public float forcaPulo;   //Força do pulo
    public LayerMask solido;  //Layer que o player colide
    public LayerMask mar;     //Solido Layer mar

    // Forma dos ray cast
    public Vector3 YUI;
    public Vector3 YUI2;

    //BALAS
    [Header("BALAS")]
    //VARIAVEL PARA SABER QUAL A BALA QUE O PLAYER ESTA USAR
    private GameObject bullAtual;
    //BALAS PARA CADA ARMA
    public GameObject bullGun1,bullGun2,bullGun3,bullGun4,bullGun5,bullGun6,bullGun7;

    public Transform firePoint; //posição de onde sairá a bala

    [Header("Particulas")]
    public GameObject DeadParticle; //Particula do player
    //PARTICULA PARA CADA ARMA
    public GameObject cartuchoDaBala,cartuchoDaBala2;

    [Header("Disparos")]
    //SISTEMA DE DISPAROS
    private float waitBettweenShots;  //variavel que controla o tempo de espera entre tiros
    private float shotCounter;
    private bool andarComBotao;
    private bool emCimaPlataforma;

    private bool botaoAcao;
    private GameObject botaoAux;

    void Start()
    {
        //O PLAYER COMEÇA COM A ARMA NORMAL
        //SE O PLAYER APANHAR ALGUMA ARMA, MANTERÁ ESSA ARMA ATÉ MORRER
        armaAtual = 1;
        bullAtual = bullGun1;
        gunSoundAtual = "Shoot";
        cartuchoAtual = cartuchoDaBala;
        //--------------------------------
        
        waitBettweenShots = 0.19f; //tempo dos disparos da arma normal
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        animator = GetComponent<Animator>();
        posicaoInicial = transform.position;
        emCimaPlataforma = false;
        estaVivo = true;
        viradoParaDireita = true;
        shotCounter = waitBettweenShots;
    }

    // Update is called once per frame
    void Update()
    {
        shotCounter -= Time.deltaTime;
        if (Time.timeScale == 1 && estaVivo)
        {
            Animations();
            
            if(PlayerPrefs.GetInt("Controls") == 1)
            {
                if (!andarComBotao)
                {
                    axis = Input.GetAxisRaw("Horizontal");
                    estaAndar = Mathf.Abs(axis) > 0;

                    if (axis > 0 && !viradoParaDireita)
                    {
                        Flip();
                    }
                    else if (axis < 0 && viradoParaDireita)
                    {
                        Flip();
                    }
                }

                if (Input.GetButtonDown("Fire1"))
                {
                    PlayerFire();
                }

                if (Input.GetButtonDown("Jump"))
                {
                    PlayerJUMP();
                }
            }
        }
    }

    void FixedUpdate()
    {
        estaNaParede = Physics2D.OverlapBox(verificaParede.position,YUI2,0,solido);
        estaNoChao = Physics2D.OverlapBox(verificaChao.position,YUI,0,solido);

        if (estaAndar && !estaNaParede)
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

    public void PLayerAndarDireitaX()
    {
        andarComBotao = true;
        if (!viradoParaDireita)
        {
            Flip();
        }
        estaAndar = true;
    }

    public void PLayerAndarDireitaXX()
    {
        andarComBotao = false;
        viradoParaDireita = true;
        estaAndar = false;
    }

    public void PLayerAndarEsquerdaX()
    {
        andarComBotao = true;
        if (viradoParaDireita)
        {
            Flip();
        }
        estaAndar = true;
    }

    public void PLayerAndarEsquerdaXX()
    {
        andarComBotao = false;
        viradoParaDireita = false;
        estaAndar = false;
    }

    public void PlayerJUMP()
    {
        if (!emCimaPlataforma)
        {
            if (estaNoChao)
            {
                AudioManager.instance.PlaySound("Jump");
                rb.AddForce(tr.up * forcaPulo);
            }
        }
        else if (estaNoChao)
        {
            AudioManager.instance.PlaySound("Jump");
            rb.AddForce(tr.up * forcaPulo);
        }
    }

    public void PlayerFire()
    {
        if (estaVivo && !botaoAcao) //SE PLAYER ESTA VIVO E NÃO ESTAR A INTERAGIR NUM BOTAO, ELE DISPARA 
        {
            if (shotCounter < 0)
            {
                AudioManager.instance.PlaySound(gunSoundAtual);
                Instantiate(cartuchoAtual, firePoint.position, firePoint.rotation); //DISPARA O CARTUCHO
                shotCounter = waitBettweenShots;

                if (armaAtual == 1 || armaAtual ==2 || armaAtual ==3 || armaAtual == 7) //ARMAS QUE DISPARAM UM TIRO NORMAL
                {
                    Instantiate(bullAtual, firePoint.position, firePoint.rotation); //DISPARA A BALA NORMAL
                }

                if (armaAtual == 4) // ARMA QUE DIRPARA 3 TIROS CONSECUTIVOS 
                {
                    Instantiate(bullAtual, firePoint.position, firePoint.rotation); //DISPARA 1ª BALA

                    StartCoroutine("DisparaRuntime"); //CORROTINA PARA DISPARAR A 2ª E 3ª BALA
                }

                if (armaAtual == 5) // ARMA QUE DISPARA TIROS SE DIRECAO ALTERNADA
                {
                    Vector3 gunPosition = firePoint.position;

                    if (viradoParaDireita)
                    {
                        gunPosition.x = firePoint.position.x + 1.3f; // verifica se o player esta virado para a direita
                    }
                    else
                    {
                        gunPosition.x = firePoint.position.x - 1.3f;// verifica se o player esta virado para a esquerda
                    }

                    Instantiate(bullAtual, gunPosition, firePoint.rotation);
                }

                if (armaAtual == 6) 
                {
                    GameObject bull = Instantiate(bullAtual, firePoint.position, firePoint.rotation);

                    if (!viradoParaDireita)
                    {
                        bull.transform.localScale = new Vector3(bull.transform.localScale.x, bull.transform.localScale.y*1, bull.transform.localScale.z);
                        bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(-9,6),ForceMode2D.Impulse);
                    }
                    else
                    {
                        bull.transform.localScale = new Vector3(bull.transform.localScale.x , bull.transform.localScale.y * 1, bull.transform.localScale.z);
                        bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(9,6), ForceMode2D.Impulse);
                    }
                }
            }
        }

        if (botaoAcao)
        {
            botaoAux.GetComponent<LancaBombe>().DisparaBomba();
        }
    }

    public IEnumerator DisparaRuntime() //CORROTINA PARA DISPARAR AS BALAS QUE DISPARAM DE MANEIRA MAIS ESPERADA
    {
        yield return new WaitForSeconds(0.1f);
        shotCounter = waitBettweenShots;
        Instantiate(bullAtual, firePoint.position, firePoint.rotation); //DISPARA UMA BALA
        AudioManager.instance.PlaySound(gunSoundAtual);
        Instantiate(cartuchoAtual, firePoint.position, firePoint.rotation); // DISPARA UM CARTUCHO

        yield return new WaitForSeconds(0.1f);
        Instantiate(bullAtual, firePoint.position, firePoint.rotation); //DISPARA UMA BALA
        AudioManager.instance.PlaySound(gunSoundAtual);
        Instantiate(cartuchoAtual, firePoint.position, firePoint.rotation); // DISPARA UM CARTUCHO
    }

    private void Flip()
    {
        viradoParaDireita = !viradoParaDireita;
        tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
    }

    void Animations()
    {
        animator.SetBool("Andar", estaNoChao && estaAndar && !estaNaParede);
        animator.SetBool("Pular", !estaNoChao);
        animator.SetFloat("VelVertical", rb.velocity.y);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(verificaChao.position, YUI);
        Gizmos.DrawCube(verificaParede.position, YUI2);
    }

    //COLISIONES
    void OnTriggerEnter2D(Collider2D other) //TODAS AS DEFINIÇÕES REALIZADAS NO TRIGGER
    {
        if (other.CompareTag("checkpoint")) //SE FOR UM CHECKPOINT ENTÃO SERÁ ATIVA A PARTICULA E GUARDA QUAL FOI O CHECKPOINT JA PASSADO
        {
            ParticleSystem particle = other.GetComponent<ParticleSystem>();
            particle.Play();
            checkPoint = other.gameObject;
        }
        if(other.CompareTag("Enemy") || other.CompareTag("Enemy2") || other.CompareTag("BalaEnemy")) // se for colisão com um inimigo
        {
            StartCoroutine("Morreu");
        }
        if (other.CompareTag("Life")) //SE FOR COM VIDA, A VVIDA É GUARDADA E É DETRUIDA A COLLECTIBLE
        {
            GameManeger.AdicionarVidas(1);
            AudioManager.instance.PlaySound("Life");
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Gun1"))
        {
            armaAtual = 1; //VARIAVEL PARA SABER QUAL É A ARMA ATUAL --- NESSE CASO É A ARMA 1 
            arma.GetComponent<SpriteRenderer>().sprite = gun1; //assets da arma
            waitBettweenShots = 0.173f; // tempo para disparar balas ---- varia de arma para arma -------
            gunSoundAtual = "Shoot";//som da arma ----varia de arma para arma------
            bullAtual = bullGun1;   //BALA ACTUAL ----- VARIA DE ARMA PARA ARMA

            AudioManager.instance.PlaySound("GunPower");

            cartuchoAtual = cartuchoDaBala; //cartucho que saí cada vez que atira --- varia de arma para arma
            Destroy(other.gameObject);  //ARMA CAPTURADA É DESTRUIDA, PASSA A SEUR COMO SE A TIONHESE COMIDO
        }

        if (other.CompareTag("Gun2"))
        {
            armaAtual = 2;
            arma.GetComponent<SpriteRenderer>().sprite = gun2;
            waitBettweenShots = 0.09f;
            gunSoundAtual = "Shoot2";
            bullAtual = bullGun2;

            AudioManager.instance.PlaySound("GunPower");
            cartuchoAtual = cartuchoDaBala;

            Destroy(other.gameObject);
        }

        if (other.CompareTag("Gun3"))
        {
            armaAtual = 3;
            arma.GetComponent<SpriteRenderer>().sprite = gun3;
            waitBettweenShots = 0.22f;
            gunSoundAtual = "Shoot3";

            cartuchoAtual = cartuchoDaBala2;
            bullAtual = bullGun3;

            AudioManager.instance.PlaySound("GunPower");
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Gun4"))
        {
            armaAtual = 4;
            arma.GetComponent<SpriteRenderer>().sprite = gun4;
            waitBettweenShots = 0.3f;
            gunSoundAtual = "Shoot4";

            cartuchoAtual = cartuchoDaBala;
            bullAtual = bullGun4;

            AudioManager.instance.PlaySound("GunPower");
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Gun5"))
        {
            armaAtual = 5;
            arma.GetComponent<SpriteRenderer>().sprite = gun5;
            waitBettweenShots = 0.2f;
            gunSoundAtual = "Shoot5";
            cartuchoAtual = cartuchoDaBala;

            bullAtual = bullGun5;

            AudioManager.instance.PlaySound("GunPower");
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Gun6"))
        {
            armaAtual = 6;
            arma.GetComponent<SpriteRenderer>().sprite = gun6;
            waitBettweenShots = 0.3f;
            gunSoundAtual = "Shoot6";
            cartuchoAtual = cartuchoDaBala;

            bullAtual = bullGun6;

            AudioManager.instance.PlaySound("GunPower");
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Gun7"))
        {
            armaAtual = 7;
            arma.GetComponent<SpriteRenderer>().sprite = gun7;
            waitBettweenShots = 0.15f;
            gunSoundAtual = "Shoot7";
            cartuchoAtual = cartuchoDaBala;

            bullAtual = bullGun7;

            AudioManager.instance.PlaySound("GunPower");
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Botao"))
        {
            botaoAcao = true;
            botaoAux = other.gameObject;
        }

        if (other.CompareTag("Coin"))
        {
            GameManeger.AdicionarPontos(1);
            AudioManager.instance.PlaySound("Coin");
            Destroy(other.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Botao"))
        {
            botaoAcao = false;
            botaoAux = null;
        }
    }
    //FIM DE COLISOES

    public void OnCollisionEnter2D(Collision2D coll) //AQUI SAO DEFINIDOS TODOS OS COLLIDER SE EXISTIR COM DE UM OBJETO SOLIDO
    {
        //SE COLIDIR COM O OBJETO MAR ------ LAYER DE MAR ----
        if (mar.value == (mar.value | (1 << coll.gameObject.layer)))
        {
            StartCoroutine("Morreu");
        }
        
        if (coll.gameObject.CompareTag("Enemy"))
        {
            StartCoroutine("Morreu");
        }

        if (coll.gameObject.CompareTag("MovingPlatform")) // O PLAYER VAI SE TORNAR PAI DA PLATAFORMA QUE PISOU
        {
            transform.parent = coll.gameObject.transform;
            emCimaPlataforma = true;
        }
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("MovingPlatform"))  // QUANDO SAIR DE CIMA DA PLATAFORMA, O PLAYER DEIXA DE SER FILHO DA PLATAFORMA
        {
            transform.parent = null;
            emCimaPlataforma = false;
        }
    }
    // COLLISION STUFF Y ACABOU --------------------------

    //ROTINA DE MORTE DO PLAYER
    public IEnumerator Morreu()
    {
        if (estaVivo)
        {
            estaVivo = false; //para que nao rebenta mais vezes
            this.enabled = false; //desativar interação de controler
            arma.SetActive(false); // desativar arma do playes para nao dar facil

            if (PlayerPrefs.GetInt("vibracao") == 0)
            {
                Handheld.Vibrate();
            }
                
            AudioManager.instance.PlaySound("DeadPlayer");
            GameManeger.ReduzirVidas(1);//tirar uma vida

            //caso seja algum rebentamento na plataforma movel
            this.transform.parent = null;

            //Parar fisica de momentaneamente para nao scalar a materia
            this.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
            //RENDERER DO PLAYER PARA FALSE
            this.GetComponent<Renderer>().enabled = false;
            //DISATIVAR HITBOX DO PLAYER
            if (!botaoAcao)
            {
                this.GetComponent<BoxCollider2D>().enabled = false;
            }
            //definir velocidade de novo para zero
            rb.velocity = new Vector2(0, 0);

            //CRIAR PARTICULAS DO PLAYER
            Instantiate(DeadParticle, this.transform.position, this.transform.rotation);

            //ESPERAR
            yield return new WaitForSeconds(0.93f);
            //ARMA NORMAL
            ArmaNormalReset();

            andarComBotao = false;
            estaAndar = false;

            if (GameManeger.lives != 0) //SE AINDA NAO ESTOU SEM VIDAS, FAZER O SEU CHECKPOINT
            {
                andarComBotao = false;
                estaAndar = false;
                transform.parent = null;

                transform.position = checkPoint != null ? checkPoint.transform.position : posicaoInicial;

                GetComponent<Renderer>().enabled = true;
                GetComponent<BoxCollider2D>().enabled = true;
                //RENASCER
                GetComponent<Rigidbody2D>().isKinematic = false;
                arma.SetActive(true);
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                if (!viradoParaDireita)
                {
                    viradoParaDireita = true;
                    //rodar a imagem do player para a direita
                    tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
                }

                estaVivo = true;

                this.enabled = true;
            }
        }
    }

    //ARMA NORMAL RESET
    public void ArmaNormalReset()
    {
        armaAtual = 1;
        arma.GetComponent<SpriteRenderer>().sprite = gun1;
        waitBettweenShots = 0.19f;
        gunSoundAtual = "Shoot";
        bullAtual = bullGun1;
        cartuchoAtual = cartuchoDaBala;
    }

    //FAZER RESET DO PLAYER NORMAL
    public void ResetPersona()
    {
        transform.parent = null;
        GetComponent<Renderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        //RENASCER
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        if (!viradoParaDireita)
        {
            viradoParaDireita = true;
            //rodar a imagem do player para a direita
            tr.localScale = new Vector2(-tr.localScale.x, tr.localScale.y);
        }

        estaVivo = true;

        transform.position = checkPoint != null ? checkPoint.transform.position : posicaoInicial;

        this.enabled = true;
    }
}
