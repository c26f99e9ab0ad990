/*
 * Shotgun blast effect that faces the player's way when spawned and removes itself once its
 * animation reaches the fim state.
 */
using UnityEngine;

public class ShotGunScriptBala : MonoBehaviour
{
    PlayerPrincipal player;

    void Start()
    {
        player = FindObjectOfType<PlayerPrincipal>();
        
        // A negative x scale means the player was flipped to face left.
        if(player.transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fim"))
        {
            Destroy(gameObject);
        }
    }
}
