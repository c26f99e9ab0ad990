/*
 * Drives a player built on a ground strip through scripted input, simulated time and touches. It
 * checks walking, jumping, shooting with each gun pickup, coins and lives, death and respawn,
 * moving platforms, the bomb button and rockets. xUnit creates a new instance for each test, so
 * the constructor rebuilds the ground and player every time. Settings such as PlayerPrefs and
 * Time.timeScale are set inside the test that needs them. Assertions read velocities, positions,
 * object counts by name and whether a named sound played, so expected numbers such as 4 for
 * walking or 20 for a bullet come straight from the behaviour under test.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Level
{
    /// <summary>
    /// The player under test and its Rigidbody2D, which every velocity assertion reads.
    /// </summary>
    readonly PlayerPrincipal p;
    readonly Rigidbody2D rb;

    public PlayerTests()
    {
        Ground();
        p = Player();
        rb = p.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// GameObject.Find returns a single match, so when two Bala objects exist the tag check in the
    /// Gun2 test holds for whichever one is returned.
    /// </summary>
    GameObject Bullet() => GameObject.Find("Bala");

    [Fact]
    public void Walk_AxisWalksAndTurnsTheWallStops()
    {
        // Controls 1 makes the player follow the Horizontal axis, so it walks at 4 and then at -4,
        // and the -4 case also flips localScale.x to -1.
        PlayerPrefs.SetInt("Controls", 1);
        Input.SetAxisRaw("Horizontal", 1);
        Run(0.1f);
        Assert.Equal(4, rb.velocity.x);
        Input.SetAxisRaw("Horizontal", -1);
        Run(0.1f);
        Assert.Equal(-4, rb.velocity.x);
        Assert.Equal(-1, p.transform.localScale.x);
        // The extra Ground piece is placed next to the player and velocity is zeroed, so the
        // still-held axis of -1 must leave x velocity at 0.
        Ground(-0.5f, 0.5f, 0.2f);
        rb.velocity = Vector2.zero;
        Run(0.1f);
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void Walk_OnScreenButtonsWithControls0AndNoInputWhilePaused()
    {
        Run(Dt);
        // Controls keeps its default here, so the axis of -1 is ignored and the right button alone
        // must give +4.
        Input.SetAxisRaw("Horizontal", -1);
        p.PLayerAndarDireitaX();
        Run(0.1f);
        Assert.Equal(4, rb.velocity.x);
        // The XX calls release a button; velocity is zeroed so the 0 check shows that nothing
        // keeps pushing after the release.
        p.PLayerAndarDireitaXX();
        rb.velocity = Vector2.zero;
        Run(0.1f);
        Assert.Equal(0, rb.velocity.x);
        p.PLayerAndarEsquerdaX();
        Run(0.1f);
        Assert.Equal(-4, rb.velocity.x);
        Assert.Equal(-1, p.transform.localScale.x);
        p.PLayerAndarEsquerdaXX();

        PlayerPrefs.SetInt("Controls", 1);
        // A timeScale of 0.5 counts as paused here, so the held axis must leave velocity at 0 even
        // with Controls 1.
        Time.timeScale = 0.5f;
        rb.velocity = Vector2.zero;
        Input.SetAxisRaw("Horizontal", 1);
        Run(0.1f);
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void Jump_OnlyFromTheGround()
    {
        PlayerPrefs.SetInt("Controls", 1);
        // At y 5 the player is in the air, so pressing Jump must neither change y velocity nor
        // play the Jump sound.
        p.transform.position = new Vector3(0, 5, 0);
        Input.PressButton("Jump");
        Run(Dt);
        Assert.Equal(0, rb.velocity.y);
        Assert.False(Played("Jump"));
        p.transform.position = new Vector3(0, 0.5f, 0);
        Input.PressButton("Jump");
        Run(Dt);
        Assert.Equal(6, rb.velocity.y, 3);
        Assert.True(Played("Jump"));
    }

    [Fact]
    public void Shoot_BulletAndCartridgeAtTheFirePointThenWaits()
    {
        PlayerPrefs.SetInt("Controls", 1);
        // The test waits 0.2 s before the first shot. A second press one step later spawns
        // nothing, and PlayerFire works again only after another 0.2 s.
        Run(0.2f);
        Input.PressButton("Fire1");
        Run(Dt);
        Assert.Equal(1, Count("Bala"));
        Assert.Equal(1, Count("Cartucho"));
        Assert.Equal(p.firePoint.position, Bullet().transform.position);
        Assert.True(Played("Shoot"));
        Input.PressButton("Fire1");
        Run(Dt);
        Assert.Equal(1, Count("Bala"));
        Run(0.2f);
        p.PlayerFire();
        Assert.Equal(2, Count("Bala"));
    }

    [Fact]
    public void Shoot_BulletTakesThePlayersSideAndStopsOnSolidSeaOrEnemy()
    {
        Run(0.2f);
        p.PLayerAndarEsquerdaX();
        p.PlayerFire();
        Run(Dt);
        // Facing left gives the bullet a velocity of -20 and a mirrored scale of -1.
        Assert.Equal(-20, Bullet().GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, Bullet().transform.localScale.x);
        // An Untagged touch on the default layer must leave the bullet alive; only the cases in
        // the loop below remove it.
        Touch(Bullet().transform, "Untagged");
        Run(Dt);
        Assert.Equal(1, Count("Bala"));
        // Each case spawns a fresh bullGun1 and expects it gone after one step, and the three
        // Impacto objects show that each removal leaves one impact.
        foreach ((string tag, int layer) in new[] { ("Untagged", Solid), ("Untagged", Sea), ("Enemy", 0) })
        {
            GameObject b = Spawn(p.bullGun1);
            Touch(b.transform, tag, layer);
            Run(Dt);
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(b == null);
        }
        Assert.Equal(3, Count("Impacto"));
    }

    [Fact]
    public void Weapons_Gun2SwitchesSpriteWaitSoundBulletAndIsTaken()
    {
        Run(0.2f);
        // Touching Gun2 swaps the arma sprite and plays GunPower, and the pickup is checked gone
        // at the end.
        Touch(p, "Gun2");
        Assert.Equal("gun2", p.arma.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Played("GunPower"));
        // Two shots 0.1 s apart both spawn, each with the PlayerBala2 tag and the Shoot2 sound.
        p.PlayerFire();
        Run(0.1f);
        p.PlayerFire();
        Assert.Equal(2, Count("Bala"));
        Assert.Equal("PlayerBala2", Bullet().tag);
        Assert.True(Played("Shoot2"));
        Assert.Equal(0, Count("Gun2"));
    }

    [Fact]
    public void Weapons_Gun3AndGun7SwitchTheCartridgeAndSound()
    {
        Run(0.3f);
        Touch(p, "Gun3");
        p.PlayerFire();
        Assert.Equal(1, Count("Cartucho2"));
        Assert.True(Played("Shoot3"));
        // Gun7 replaces Gun3 without any reset, and after 0.3 s its shot drops Cartucho again
        // instead of Cartucho2.
        Touch(p, "Gun7");
        Run(0.3f);
        p.PlayerFire();
        Assert.Equal(1, Count("Cartucho"));
        Assert.True(Played("Shoot7"));
        Assert.Equal("gun7", p.arma.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Weapons_Gun4FiresThreeBullets01SecondsApart()
    {
        Run(0.2f);
        Touch(p, "Gun4");
        // One PlayerFire starts a burst: one Bala at once, then one more after each 0.1 s, three
        // in all, each with its own Cartucho.
        p.PlayerFire();
        Assert.Equal(1, Count("Bala"));
        Run(0.1f);
        Assert.Equal(2, Count("Bala"));
        Run(0.1f);
        Assert.Equal(3, Count("Bala"));
        Assert.Equal(3, Count("Cartucho"));
        Assert.Equal("PlayerBala4", Bullet().tag);
    }

    [Fact]
    public void Weapons_Gun5FiresAheadOfTheFirePointOnEitherSide()
    {
        Run(0.2f);
        Touch(p, "Gun5");
        p.PlayerFire();
        // The Gun5 bullet spawns 1.3 units ahead of firePoint on the side the player faces,
        // compared to four decimals.
        Assert.Equal(p.firePoint.position.x + 1.3f, Bullet().transform.position.x, 4);
        // The first bullet is removed so that Find returns the new one.
        Object.Destroy(Bullet());
        p.PLayerAndarEsquerdaX();
        Run(0.3f);
        p.PlayerFire();
        Assert.Equal(p.firePoint.position.x - 1.3f, Bullet().transform.position.x, 4);
    }

    [Fact]
    public void Weapons_Gun6LobsABombThatExplodesAndIsRemoved()
    {
        Run(0.2f);
        Touch(p, "Gun6");
        p.PlayerFire();
        // The Gun6 launch velocity is (9, 6), and the second half shows that x follows the facing
        // with (-9, 6).
        Assert.Equal(new Vector2(9, 6), Bullet().GetComponent<Rigidbody2D>().velocity);
        bulletGunsalta bomb = Bullet().GetComponent<bulletGunsalta>();
        // TempoParaRebentar is set to 1, so no Explosao may appear at 0.5 s; the Enemy touch then
        // sets it off early.
        bomb.TempoParaRebentar = 1;
        Run(0.5f);
        Assert.Equal(0, Count("Explosao"));
        Touch(bomb, "Enemy");
        Run(Dt);
        Assert.Equal(1, Count("Explosao"));
        // The bomb is expected gone one step after ExplosaoAnim is played on the explosion.
        GameObject.Find("Explosao").GetComponent<Animator>().Play("ExplosaoAnim");
        Run(Dt);
        Assert.True(bomb == null);

        p.PLayerAndarEsquerdaX();
        Run(0.3f);
        p.PlayerFire();
        Assert.Equal(new Vector2(-9, 6), Bullet().GetComponent<Rigidbody2D>().velocity);
        // Hitting the Sea layer removes the bomb within one step, leaving no Bala.
        Collide(Bullet().transform, "Untagged", Sea);
        Run(Dt);
        Assert.Equal(0, Count("Bala"));
    }

    [Fact]
    public void CoinsAndLives_AddThroughGameManegerWithTheirSounds()
    {
        Run(Dt);
        // One Coin raises pontos to 1, and one Life raises lives from 3 to 4; both pickups are
        // expected gone after the next step.
        Touch(p, "Coin");
        Touch(p, "Life");
        Assert.Equal(1, GameManeger.pontos);
        Assert.Equal(4, GameManeger.lives);
        Assert.True(Played("Coin"));
        Assert.True(Played("Life"));
        Run(Dt);
        Assert.Equal(0, Count("Coin") + Count("Life"));
    }

    [Fact]
    public void Death_LosesALifeOnceThenRespawnsAtTheCheckpoint()
    {
        GameObject checkpoint = Make("Checkpoint", 5, 0.5f, null, "checkpoint");
        checkpoint.AddComponent<ParticleSystem>();
        Run(0.2f);
        // Entering the checkpoint trigger starts its particles and makes (5, 0.5, 0) the respawn
        // point checked at the end.
        p.gameObject.SendMessage("OnTriggerEnter2D", checkpoint.AddComponent<BoxCollider2D>());
        Assert.True(checkpoint.GetComponent<ParticleSystem>().isPlaying);
        // Gun2 and a left facing are set up front, so the respawn can be seen to restore gun1 and
        // a scale of 1.
        Touch(p, "Gun2");
        p.PLayerAndarEsquerdaX();
        // Two hits in a row: BalaEnemy kills and prints Vibrate, and the Enemy touch during death
        // must not cost another life, so lives go from 3 to 2.
        string output = Output(() => Touch(p, "BalaEnemy"));
        Touch(p, "Enemy");
        Assert.Contains("Vibrate", output);
        Assert.Equal(2, GameManeger.lives);
        Assert.True(Played("DeadPlayer"));
        Assert.False(p.GetComponent<Renderer>().enabled);
        Assert.False(p.arma.activeSelf);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, rb.constraints);
        // Respawn timing: at 0.9 s the Particula exists and the player is still hidden; 0.04 s
        // later the player is visible and enabled again.
        Run(0.9f);
        Assert.Equal(1, Count("Particula"));
        Assert.False(p.GetComponent<Renderer>().enabled);
        Run(0.04f);
        Assert.True(p.GetComponent<Renderer>().enabled);
        Assert.True(p.enabled);
        Assert.Equal(new Vector3(5, 0.5f, 0), p.transform.position);
        Assert.Equal(1, p.transform.localScale.x);
        Assert.Equal("gun1", p.arma.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Death_FromTheSeaEnemyCollisionAndEnemy2UntilNoLivesAreLeft()
    {
        // With vibracao set to 1, the sea death must print no Vibrate.
        PlayerPrefs.SetInt("vibracao", 1);
        Run(Dt);
        // Without a checkpoint, respawn returns the player to (0, 0.5, 0) rather than to x 3,
        // where it died.
        p.transform.position = new Vector3(3, 0.5f, 0);
        Assert.DoesNotContain("Vibrate", Output(() => Collide(p, "Untagged", Sea)));
        Run(1);
        Assert.True(p.enabled);
        Assert.Equal(new Vector3(0, 0.5f, 0), p.transform.position);
        Collide(p, "Enemy");
        Run(1);
        Assert.Equal(1, GameManeger.lives);
        // Enemy2 takes the last life, and with 0 lives the player stays hidden and disabled after
        // 2 s instead of respawning.
        Touch(p, "Enemy2");
        Run(2);
        Assert.Equal(0, GameManeger.lives);
        Assert.False(p.GetComponent<Renderer>().enabled);
        Assert.False(p.enabled);
    }

    [Fact]
    public void MovingPlatform_CarriesThePlayerUntilItLeaves()
    {
        Run(Dt);
        Collider2D platform = Other("MovingPlatform");
        // Collision enter parents the player to the platform, so moving the platform 1 unit
        // carries the player along. On exit the parent is cleared and the world x of 1 is kept.
        p.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(platform));
        Assert.Equal(platform.transform, p.transform.parent);
        platform.transform.position += new Vector3(1, 0, 0);
        Assert.Equal(1, p.transform.position.x, 4);
        p.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(platform));
        Assert.Null(p.transform.parent);
        Assert.Equal(1, p.transform.position.x, 4);
    }

    [Fact]
    public void BombButton_FireLaunchesARocketOnceUntilTheReset()
    {
        GameObject botao = Make("Botao", 0, 0.5f, null, "Botao");
        Animator animator = botao.AddComponent<Animator>();
        LancaBombe lanca = botao.AddComponent<LancaBombe>();
        lanca.keyShow = Make("Tecla");
        lanca.keyShow.SetActive(false);
        lanca.firePoint = Make("Rampa", 0, 1, botao).transform;
        lanca.bullet = Prefab("Missel");
        // The missile prefab is set up before any copy exists, so spawned missiles carry speed 5,
        // the Solid mask and the Impacto particle.
        MisselControl missel = lanca.bullet.AddComponent<MisselControl>();
        missel.speed = 5;
        missel.solido = 1 << Solid;
        missel.BulletParticle = Prefab("Impacto");
        Run(0.2f);
        Collider2D inside = botao.AddComponent<BoxCollider2D>();
        // Both sides receive the trigger: the player stops firing bullets, and the button shows
        // keyShow.
        p.gameObject.SendMessage("OnTriggerEnter2D", inside);
        botao.SendMessage("OnTriggerEnter2D", p.GetComponent<Collider2D>());
        Assert.True(lanca.keyShow.activeSelf);

        // Inside the button, PlayerFire spawns no Bala and sets carrega on the animator.
        p.PlayerFire();
        Assert.Equal(0, Count("Bala"));
        Assert.True(animator.GetBool("carrega"));
        // The missile appears between 0.28 and 0.32 s into LancaAlevanca, plays Rocket and then
        // rises at 5 along y.
        animator.Play("LancaAlevanca");
        Run(0.28f);
        Assert.Equal(0, Count("Missel"));
        Run(0.04f);
        Assert.Equal(1, Count("Missel"));
        Assert.True(Played("Rocket"));
        Run(Dt);
        Assert.Equal(5, GameObject.Find("Missel").GetComponent<Rigidbody2D>().velocity.y);

        // After the animator is reset by hand, an immediate fire leaves carrega false; only after
        // 2 s does firing set it again.
        animator.Play("Idle");
        animator.SetBool("carrega", false);
        p.PlayerFire();
        Assert.False(animator.GetBool("carrega"));
        Run(2);
        p.PlayerFire();
        Assert.True(animator.GetBool("carrega"));

        // Leaving both triggers hides keyShow and gives firing back to the gun, which spawns one
        // Bala after the 0.2 s wait.
        botao.SendMessage("OnTriggerExit2D", p.GetComponent<Collider2D>());
        p.gameObject.SendMessage("OnTriggerExit2D", inside);
        Assert.False(lanca.keyShow.activeSelf);
        Run(0.2f);
        p.PlayerFire();
        Assert.Equal(1, Count("Bala"));
    }

    [Fact]
    public void Rocket_BurstsOnSolidOrEnemy()
    {
        // The same missile setup without a speed: one copy touches Solid, the other an Enemy, and
        // both burst into Impacto with RocketExplosion.
        GameObject prefab = Prefab("Missel");
        MisselControl missel = prefab.AddComponent<MisselControl>();
        missel.solido = 1 << Solid;
        missel.BulletParticle = Prefab("Impacto");
        GameObject a = Spawn(prefab);
        GameObject b = Spawn(prefab);
        Run(Dt);
        Touch(a.transform, "Untagged", Solid);
        Touch(b.transform, "Enemy");
        Run(Dt);
        Assert.True(a == null && b == null);
        Assert.Equal(2, Count("Impacto"));
        Assert.True(Played("RocketExplosion"));
    }
}
