/*
 * Keeps the player's lives and points across the level. The player starts with 3 lives.
 */
using UnityEngine;

public class GameManeger : MonoBehaviour
{
    public static int lives = 3;
    public static int pontos;

    public static void AdicionarPontos(int pontosGanhos)
    {
        pontos += pontosGanhos;
    }

    public static void AdicionarVidas(int vidasGanhas)
    {
        lives += vidasGanhas;
    }

    public static void ReduzirVidas(int vidasPerdidas)
    {
        lives -= vidasPerdidas;
    }
}
