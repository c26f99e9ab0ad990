/*
 * Starts the boss sequence once. The first Player to enter the trigger shows bossNave. bossFinal
 * appears 0.5 s later, and bossNave is hidden 0.7 s after that, 1.2 s after entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AuxFimBandeira : MonoBehaviour
{
    public GameObject bossNave;
    public GameObject bossFinal;

    bool chegou;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !chegou)
        {
            // Setting chegou first stops later entries from restarting the sequence.
            chegou = true;
            bossNave.SetActive(true);
            StartCoroutine("MostrarBossFinal");
        }
    }

    public IEnumerator MostrarBossFinal()
    {
        yield return new WaitForSeconds(0.5f);
        bossFinal.SetActive(true);
        StartCoroutine("EsconderBossNave");
    }

    public IEnumerator EsconderBossNave()
    {
        yield return new WaitForSeconds(0.7f);
        bossNave.SetActive(false);
    }
}
