/*
 * A breakable barrel that counts hits from player bullets. When it breaks, it plays its sound,
 * switches the animator to the destroyed state and, if temObjecto is set, spawns objectDentro at
 * pontoParaObjecto. The estaDestruido flag makes these steps run only once, and the barrel object
 * itself is never removed here.
 */
using UnityEngine;

public class barrilDes : MonoBehaviour
{
    [Header("VIDAS")]
    public int vidas;
    private int contadorVidas;
    private bool estaDestruido;
    private Animator animator;

    [Header("BarrilObjects")]
    public bool temObjecto;
    public GameObject objectDentro;
    public Transform pontoParaObjecto;
    // Start is called before the first frame update
    
    void Start()
    {
         // The sound is enabled only when the stored "effects" setting is 0.
         if (PlayerPrefs.GetInt("effects") == 0)
        {
            GetComponent<AudioSource>().enabled = true;
        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }
        
        estaDestruido = false;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("PlayerBala"))
        {
            // With vidas at 2, two PlayerBala hits raise the count to 2 and the third hit breaks
            // the barrel.
            if (contadorVidas >= vidas && !estaDestruido)
            {
                estaDestruido = true;
                GetComponent<AudioSource>().Play();
                animator.SetBool("destruido", true);
                if(temObjecto){
                    Instantiate(objectDentro,pontoParaObjecto.position,pontoParaObjecto.rotation);
                }
                
            }
            else
            {
                if(!estaDestruido){
                  contadorVidas++;  
                }
                
            }
        }
         // Any heavier bullet or an Enemy2 collider breaks the barrel at once, ignoring the count.
         if (other.CompareTag("Enemy2") || other.CompareTag("PlayerBala2") || other.CompareTag("PlayerBala3") || other.CompareTag("PlayerBala4"))
        {
                if(!estaDestruido){
                    estaDestruido = true;
                    GetComponent<AudioSource>().Play();
                    animator.SetBool("destruido", true);
                    if(temObjecto){
                        Instantiate(objectDentro,pontoParaObjecto.position,pontoParaObjecto.rotation);
                    }
                }
        }
        
    }
}
