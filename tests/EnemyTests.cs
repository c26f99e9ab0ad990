/*
 * Drives the enemy scripts through scenes built with the Level helpers. Each test places ground, a
 * player and one or more enemies, then advances the engine in fixed 0.02 s frames with Run or
 * RunUntil. It then checks velocities, facing (the sign of localScale.x), spawned objects counted
 * by name, and the sounds played. Hits are delivered with Touch and Collide, which call the
 * handlers directly with a tagged collider placed far away. The damage theory repeats one kill
 * sequence for fourteen enemy types, each flagged by whether an Enemy2 touch kills it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : Level
{
    /// <summary>
    /// Returns the first scene object with the given name. The tank test renames its bullet prefab
    /// to BalaTank so that the two kinds of shot can be told apart here.
    /// </summary>
    static T Shot<T>(string name = "BalaEnemy") => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void EnemyControl_WalksTurnsAtWallsAndLedgesAndFiresAtThePlayer()
    {
        // Ground 6 wide centred on x 0 spans -3 to 3 with its top at y 0, so the later move to
        // -3.5 puts the ground check past the edge.
        Ground(0, -0.5f, 6);
        Player(-1);
        EnemyControl soldier = Actor<EnemyControl>(1), tank = Actor<EnemyControl>(-2);
        tank.TipoDeEnemy = EnemyControl.TipoEnemy.Tank;
        tank.bullet.name = "BalaTank";
        soldier.velocidade = tank.velocidade = 1;
        soldier.waitBettweenShots = tank.waitBettweenShots = 0.5f;
        // A wall 0.2 wide spans x 1.4 to 1.6. The soldier at x 1 has its wall check at local 0.5,
        // which is world x 1.5 and inside the wall, so it turns left at once. The tank at -2 keeps
        // walking right.
        Ground(1.5f, 0.5f, 0.2f);
        Run(0.1f);
        Rigidbody2D rb = soldier.GetComponent<Rigidbody2D>();
        Assert.Equal(-1, soldier.transform.localScale.x);
        Assert.Equal(-1, rb.velocity.x);
        Assert.Equal(1, tank.GetComponent<Rigidbody2D>().velocity.x);
        Run(0.45f);
        Assert.Equal(1, Count("BalaEnemy"));
        // Each shot carries the prefab's speed of 10, signed by the shooter's facing: -10 from the
        // soldier facing left, +10 from the tank facing right.
        Assert.Equal(-10, Shot<BulletEnemyControl>().speed);
        Assert.Equal(-1, Shot<Transform>().localScale.x);
        Assert.Equal(10, Shot<BulletEnemyControl>("BalaTank").speed);
        Assert.Equal(1, Count("Fumo"));
        Assert.True(Played("Shotgun") && Played("CanhaoShoot"));

        // The ground check lands at (-3.5, 0). Its box is 0.5 wide and so reaches only -3.25,
        // short of the ground edge at -3, and the soldier finds a ledge.
        soldier.transform.position = new Vector3(-3.5f, 0.5f, 0);
        Run(Dt);
        // Two physics steps after one check turn it once.
        for (int i = 0; i < 2; i++)
            typeof(EnemyControl).GetMethod("FixedUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(soldier, null);
        Assert.Equal(1, soldier.transform.localScale.x);
        Assert.Equal(1, rb.velocity.x);
    }

    [Fact]
    public void Canhao_SoldierTurnsToThePlayerAndFiresAtARandomSpeed()
    {
        Player(-1);
        Canhao c = Actor<Canhao>(1);
        Run(Dt);
        Assert.Equal(-1, c.transform.localScale.x);
        // The player at -1 is on the left, so the random speed, between 7 and 20 in size, comes
        // out negative.
        Assert.InRange(Shot<BulletEnemyControl>().speed, -20f, -7f);
        Assert.Equal(1, Count("Fumo"));
        Assert.True(Played("Bazuca"));
    }

    [Fact]
    public void Trump1_StopsTurnsShowsItsEyesAndFiresARocketAfterTheWindup()
    {
        Ground();
        Player(-1);
        Trump1 t = Actor<Trump1>(1);
        t.velocidade = 1;
        t.waitBettweenShots = 0.5f;
        t.olhos = Make("Olhos", 0, 0, t.gameObject);
        t.olhos.SetActive(false);
        Run(0.1f);
        Assert.True(t.olhos.activeSelf);
        Assert.Equal(-1, t.transform.localScale.x);
        Run(0.45f);
        Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
        // The velocity is zeroed by hand so the next 5 frames show whether the script sets it
        // again. It stays at 0 while the animator's parar is set.
        rb.velocity = Vector2.zero;
        Run(0.1f);
        Assert.Equal(0, rb.velocity.x);
        Assert.True(t.GetComponent<Animator>().GetBool("parar"));
        // No rocket exists yet during the windup. It appears within the following 0.9 s.
        Assert.Equal(0, Count("BalaEnemy"));
        Run(0.9f);
        Assert.Equal(1, Count("BalaEnemy"));
        Assert.Equal(-10, Shot<BulletEnemyControl>().speed);
        Assert.Equal(1, Count("Fumo"));
        Assert.True(Played("RocketBoss"));
    }

    [Fact]
    public void Rebolar_WindupFiresNothingOnceThePlayerHasLeft()
    {
        Ground();
        PlayerPrincipal p = Player(-1);
        Rebolar r = Actor<Rebolar>(1);
        r.velocidade = 1;
        r.waitBettweenShots = 0.5f;
        Run(0.55f);
        Assert.True(r.GetComponent<Animator>().GetBool("parar"));
        // The player is moved 11 units away, well past the raiox of 3 that Actor gives every
        // script. So the windup ends with no shot, and the enemy walks on at velocidade 1.
        p.transform.position = new Vector3(-10, 0.5f, 0);
        Run(1);
        Assert.Equal(0, Count("BalaEnemy"));
        Assert.False(r.GetComponent<Animator>().GetBool("parar"));
        Assert.Equal(1, r.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void NewEnemy1_WalksAndFiresTwoShots03SecondsApart()
    {
        Ground();
        Player(-1);
        newEnemy1 e = Actor<newEnemy1>(1);
        e.velocidade = 1;
        e.waitBettweenShots = 0.5f;
        Run(0.55f);
        Assert.Equal(1, e.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(1, Count("BalaEnemy"));
        Assert.True(Played("newEnyShoot"));
        // 15 more frames, 0.3 s, bring the second shot while it keeps walking.
        Run(0.3f);
        Assert.Equal(2, Count("BalaEnemy"));
    }

    [Fact]
    public void Boss1_WalksFiresJumpsThreeTimesAndDiesWhenItsHealthIsGone()
    {
        Ground();
        Player(-1);
        Boss1 b = Actor<Boss1>(1);
        // The health bar sits at local (0, 1) under the boss, which starts at (1, 0.5). This gives
        // the world position (1, 1.5) checked later.
        GameObject vida = Make("VidaX", 0, 1, b.gameObject);
        vida.AddComponent<Canvas>();
        b.VidaGraph = vida.AddComponent<Image>();
        b.plataformaFinal = Make("Plataforma");
        b.plataformaFinal.SetActive(false);
        b.velocidade = 2;
        b.vidas = 4;
        b.waitBettweenShots = 0.1f;
        b.waitBettweenSaltos = 1;
        Rigidbody2D rb = b.GetComponent<Rigidbody2D>();
        Run(0.2f);
        Assert.Equal(2, rb.velocity.x);
        Assert.True(Played("RocketBoss"));
        // Each jump sets velocity.y to 14. Clearing it afterwards lets RunUntil wait for the next
        // jump, and after the third no jump comes within 0.1 s.
        for (int i = 0; i < 3; i++)
        {
            RunUntil(() => rb.velocity.y > 0);
            Assert.Equal(14, rb.velocity.y);
            rb.velocity = Vector2.zero;
        }
        Run(0.1f);
        Assert.Equal(0, rb.velocity.y);
        Assert.Equal(2, Mathf.Abs(rb.velocity.x));
        Assert.Equal(new Vector3(1, 1.5f, 0), vida.transform.position);

        // With vidas 4, a PlayerBala hit counts 1 and leaves fillAmount at 1 - 1/4 = 0.75.
        // PlayerBala3 adds 3, making 4 and a fill of 0, yet the boss lives until the next hit
        // finds the count at vidas.
        Touch(b, "PlayerBala");
        Assert.Equal(0.75f, b.VidaGraph.fillAmount);
        Touch(b, "PlayerBala3");
        Assert.Equal(0, b.VidaGraph.fillAmount);
        Assert.Equal("Enemy", b.tag);
        Touch(b, "PlayerBala");
        Assert.Equal("MERDA", b.tag);
        Assert.False(vida.GetComponent<Canvas>().enabled);
        // Within 30 frames of the death the final platform is shown and the boss object is gone.
        Run(0.6f);
        Assert.True(b.plataformaFinal.activeSelf);
        Assert.True(b == null);
    }

    [Fact]
    public void Drone_TurnsAndFliesAtThePlayerInRange()
    {
        Player(-1);
        Drone d = Actor<Drone>(1);
        d.speed = 1;
        Run(0.2f);
        Assert.Equal(-1, d.transform.localScale.x);
        // Speed 1 over 10 frames moves the drone 0.2 toward the player, so x goes from 1 to 0.8,
        // checked to three decimals.
        Assert.Equal(0.8f, d.transform.position.x, 3);
    }

    [Fact]
    public void FireGuy_WalksAndItsFireGoesOutOnDeath()
    {
        Ground();
        FireGuy f = Actor<FireGuy>(0);
        f.velocidade = 1;
        f.fogo = Make("Fogo", 0, 0, f.gameObject);
        Run(Dt);
        Assert.Equal(1, f.GetComponent<Rigidbody2D>().velocity.x);
        // A single PlayerBala hit kills it and turns its fire child off.
        Touch(f, "PlayerBala");
        Assert.False(f.fogo.activeSelf);
        Assert.True(f.estaMorto);
        Assert.True(Played("Explosion2"));
    }

    [Fact]
    public void Heli_FliesBackAndForthAndDropsBombsWithABeep()
    {
        Player(1);
        Heli h = Actor<Heli>(1);
        // heliSound takes the AudioSource that Actor added, and beepBomb gets a second source, so
        // the beep is checked on its own.
        h.heliSound = h.GetComponent<AudioSource>();
        h.beepBomb = h.gameObject.AddComponent<AudioSource>();
        h.distance = 1;
        h.directionSpeed = 10;
        h.waitBettweenShots = 1;
        Run(0.12f);
        Assert.Equal(-1, h.transform.localScale.x);
        Run(0.1f);
        Assert.True(h.transform.position.x < 2);
        Assert.Equal(0, Count("BalaEnemy"));
        // With waitBettweenShots 1, no bomb exists at 0.22 s and one exists by 1.06 s.
        Run(0.84f);
        Assert.Equal(1, Count("BalaEnemy"));
        Assert.True(h.beepBomb.isPlaying);
    }

    [Fact]
    public void MaquinaVoadora_FliesBackAndForthAndItsLaserGoesOutOnDeath()
    {
        MaquinaVoadora m = Actor<MaquinaVoadora>(0);
        m.distance = 0.5f;
        m.directionSpeed = 5;
        m.Lazer = Make("Lazer", 0, 0, m.gameObject);
        Run(0.1f);
        // With distance 0.5 it reaches x -0.5 within 5 frames. The two later samples show it
        // heading back to the right.
        Assert.Equal(-0.5f, m.transform.position.x, 3);
        Run(0.04f);
        float x = m.transform.position.x;
        Run(0.04f);
        Assert.True(m.transform.position.x > x);
        Touch(m, "PlayerBala2");
        Assert.False(m.Lazer.activeSelf);
        Assert.True(Played("ExplosionRobo"));
    }

    [Fact]
    public void RoboBolas_LobsBallsThatBurstAndAreRemoved()
    {
        PlayerPrincipal p = Player(-1);
        RoboBolas r = Actor<RoboBolas>(1);
        r.waitBettweenShots = 0.5f;
        r.bullet = Prefab("Bola");
        BolaControl bola = r.bullet.AddComponent<BolaControl>();
        bola.TempoParaRebentar = 1;
        bola.explosao = Prefab("Explosao");
        // The layer mask is 1 << 4 = 16, for the Sea layer.
        bola.mar = 1 << Sea;
        Run(0.55f);
        // Sending the player 50 units away after the first lob stops further lobs from changing
        // the counts below.
        p.transform.position = new Vector3(-50, 0, 0);
        Vector2 v = GameObject.Find("Bola").GetComponent<Rigidbody2D>().velocity;
        Assert.InRange(v.x, 3, 10);
        Assert.Equal(5, v.y);
        Assert.True(Played("CanhaoShoot"));
        // Three more balls, each meeting a different end: a PlayerBala3 touch, a collision with
        // the Player, and a collision on the sea layer.
        GameObject shot = Spawn(r.bullet);
        GameObject hit = Spawn(r.bullet);
        GameObject sea = Spawn(r.bullet);
        Run(Dt);
        Touch(shot.transform, "PlayerBala3");
        Collide(hit.transform, "Player");
        Collide(sea.transform, "Untagged", Sea);
        Run(Dt);
        // The sea ball is removed the next frame. Two explosions exist by then, and a third
        // appears within the next second, since TempoParaRebentar is 1.
        Assert.True(sea == null);
        Assert.Equal(2, Count("Explosao"));
        Run(1);
        Assert.Equal(3, Count("Explosao"));
        // Find returns the first match, so each explosion is renamed once its ExplosaoAnim starts,
        // letting the loop reach the next one. With all of them played, no ball is left.
        for (GameObject e = GameObject.Find("Explosao"); e != null; e = GameObject.Find("Explosao"))
        {
            e.GetComponent<Animator>().Play("ExplosaoAnim");
            e.name = "";
        }
        Run(Dt);
        Assert.Equal(0, Count("Bola"));
    }

    [Fact]
    public void Saltitao_JumpsAtThePlayerTurnsOnLandingAndDiesInTheSea()
    {
        Ground();
        Player(-1);
        Saltitao s = Actor<Saltitao>(1);
        s.waitBettweenShots = 0.1f;
        Rigidbody2D rb = s.GetComponent<Rigidbody2D>();
        RunUntil(() => rb.velocity.y > 0);
        // The first jump goes the way it faces, toward +x. The landing then turns it toward the
        // player at -1, and the second jump goes toward -x.
        Assert.InRange(rb.velocity.x, 6, 11);
        Assert.Equal(15, rb.velocity.y);
        Assert.True(s.GetComponent<Animator>().GetBool("salta"));
        rb.velocity = Vector2.zero;
        Run(Dt);
        Assert.Equal(-1, s.transform.localScale.x);
        RunUntil(() => rb.velocity.y > 0);
        Assert.InRange(rb.velocity.x, -11, -6);
        // A collision on the sea layer kills it: the tag becomes MERDA, its position is frozen,
        // and the object is gone within 26 frames.
        Collide(s, "Untagged", Sea);
        Assert.Equal("MERDA", s.tag);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, rb.constraints);
        Run(0.52f);
        Assert.True(s == null);
    }

    [Fact]
    public void Sniper_TurnsToThePlayerAndFiresAt20()
    {
        Player(-1);
        Sniper s = Actor<Sniper>(1);
        Run(Dt);
        Assert.Equal(-1, s.transform.localScale.x);
        Assert.Equal(-20, Shot<BulletEnemyControl>().speed);
        Assert.True(Played("Sniper"));
        // vidas 9 keeps it alive so the private counter can be read: PlayerBala4 adds 4 to it.
        s.vidas = 9;
        Touch(s, "PlayerBala4");
        Assert.Equal(4, Get<int>(s, "contadorVidas"));
    }

    [Fact]
    public void Trex_WalksAndTurnsAtAWall()
    {
        Ground();
        Trex t = Actor<Trex>(0);
        t.velocidade = 1;
        // A wall from x 0.4 to 0.6 covers the Trex's wall check at x 0.5.
        Ground(0.5f, 0.5f, 0.2f);
        Run(0.1f);
        Assert.Equal(-1, t.transform.localScale.x);
        Assert.Equal(-1, t.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void LancaMolot_ThrowsAMolotovThatBurnsOnSolidAndIsRemovedInTheSea()
    {
        Ground();
        PlayerPrincipal p = Player(-1);
        lancaMolot l = Actor<lancaMolot>(1);
        l.waitBettweenShots = 0.5f;
        l.bullet = Prefab("Molotov");
        cocktail c = l.bullet.AddComponent<cocktail>();
        c.solido = 1 << Solid;
        c.mar = 1 << Sea;
        Run(0.55f);
        p.transform.position = new Vector3(-50, 0, 0);
        // After the first windup, lanca is set and it faces left, yet no Molotov exists until the
        // throw, which comes within the next second.
        Assert.True(l.GetComponent<Animator>().GetBool("lanca"));
        Assert.Equal(-1, l.transform.localScale.x);
        Assert.Equal(0, Count("Molotov"));
        Run(1);
        GameObject molotov = GameObject.Find("Molotov");
        Rigidbody2D rb = molotov.GetComponent<Rigidbody2D>();
        Assert.InRange(rb.velocity.x, -11, -5);
        Assert.Equal(9.3f, rb.velocity.y, 3);
        // Hitting solid plays the sound, makes the body kinematic and stops it. The molotov then
        // burns for between 3.4 and 3.6 s before it is removed.
        Collide(molotov.transform, "Untagged", Solid);
        Assert.True(Played("Molotov"));
        Assert.True(rb.isKinematic);
        Assert.Equal(Vector2.zero, rb.velocity);
        Run(3.4f);
        Assert.False(molotov == null);
        Run(0.2f);
        Assert.True(molotov == null);
        GameObject sunk = Spawn(l.bullet);
        // A molotov that meets the sea is removed the next frame instead.
        Collide(sunk.transform, "Untagged", Sea);
        Run(Dt);
        Assert.True(sunk == null);
    }

    [Fact]
    public void EnemyBullet_FliesIsRemovedAfter6SecondsAndBurstsOnSolid()
    {
        GameObject prefab = EnemyBullet();
        GameObject a = Spawn(prefab);
        GameObject b = Spawn(prefab);
        Run(Dt);
        Assert.Equal(10, a.GetComponent<Rigidbody2D>().velocity.x);
        // Touching solid removes b and leaves one Impacto and no Pum.
        Touch(b.transform, "Untagged", Solid);
        Run(Dt);
        Assert.True(b == null);
        Assert.Equal(1, Count("Impacto"));
        Assert.Equal(0, Count("Pum"));
        // The bullet is still there at 297 frames, 5.94 s, and gone at 302 frames, 6.04 s.
        Run(5.9f);
        Assert.False(a == null);
        Run(0.1f);
        Assert.True(a == null);
    }

    [Fact]
    public void EnemyBullet_MatarLayerPumAndPlayerBulletsSpareBossAndRebolaShots()
    {
        GameObject[] shots = Array.ConvertAll(new[] { BulletEnemyControl.TipoBala.TankBala, BulletEnemyControl.TipoBala.Boss,
            BulletEnemyControl.TipoBala.Rebola, BulletEnemyControl.TipoBala.SoldadoNormalBala },
            t => Spawn(EnemyBullet(t)));
        Run(Dt);
        // The TankBala shot meets the Matar layer, and the other three each get a PlayerBala2
        // touch.
        Touch(shots[0].transform, "Untagged", Matar);
        foreach (GameObject s in shots[1..])
            Touch(s.transform, "PlayerBala2");
        Run(Dt);
        // The TankBala and SoldadoNormalBala shots go, with two Impacto and one Pum between them.
        // The Boss and Rebola shots survive player bullets.
        Assert.True(shots[0] == null && shots[3] == null);
        Assert.False(shots[1] == null || shots[2] == null);
        Assert.Equal(2, Count("Impacto"));
        Assert.Equal(1, Count("Pum"));
        // The Boss shot is removed on solid, which adds a second Pum.
        Touch(shots[1].transform, "Untagged", Solid);
        Run(Dt);
        Assert.True(shots[1] == null);
        Assert.Equal(2, Count("Pum"));
    }

    /// <summary>
    /// The bool says whether a touch tagged Enemy2 kills that type. FireGuy, Heli and
    /// MaquinaVoadora are flagged false.
    /// </summary>
    public static TheoryData<Type, bool> Enemies => new TheoryData<Type, bool>
    {
        { typeof(EnemyControl), true }, { typeof(Canhao), true }, { typeof(Trump1), true }, { typeof(Rebolar), true },
        { typeof(newEnemy1), true }, { typeof(Drone), true }, { typeof(FireGuy), false }, { typeof(Heli), false },
        { typeof(MaquinaVoadora), false }, { typeof(RoboBolas), true }, { typeof(Saltitao), true }, { typeof(Sniper), true },
        { typeof(Trex), true }, { typeof(lancaMolot), true },
    };

    static MonoBehaviour Enemy(Type type)
    {
        // Actor<T> is generic and the type is known only at run time, so the method is built with
        // MakeGenericMethod. Invoke fills in no default arguments, so x, tag and layer are all
        // passed explicitly.
        MonoBehaviour e = (MonoBehaviour)typeof(Level).GetMethod("Actor", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
            .MakeGenericMethod(type).Invoke(null, new object[] { 0f, "Enemy", EnemyLayer });
        // Every optional part is offered to every type, and Set skips any name that a type lacks.
        foreach (string part in new[] { "fogo", "Lazer", "olhos" })
            Set(e, part, Make(part, 0, 0, e.gameObject));
        Set(e, "heliSound", e.GetComponent<AudioSource>());
        // With vidas 1, the first hit counts 1 and the second finds the count at vidas and kills.
        Set(e, "vidas", 1);
        return e;
    }

    [Theory]
    [MemberData(nameof(Enemies))]
    public void DamageRule_EachEnemyDiesOnTheHitThatFindsTheCountAtVidas(Type type, bool enemy2Kills)
    {
        MonoBehaviour e = Enemy(type), other = Enemy(type);
        Run(Dt);
        Touch(e, "PlayerBala");
        Assert.Equal(Color.red, e.GetComponent<SpriteRenderer>().color);
        Assert.Equal("Enemy", e.tag);
        Touch(e, "PlayerBala");
        Assert.Equal("MERDA", e.tag);
        Assert.True(e.GetComponent<Animator>().GetBool("morto"));
        // other stands in the same spot and takes only the Enemy2 touch.
        Touch(other, "Enemy2");
        Assert.Equal(enemy2Kills, other.CompareTag("MERDA"));
        Run(1);
        Assert.True(e == null);
    }

    [Fact]
    public void DamageRule_HeavierBulletsAddMoreAndTheDeadDieOnce()
    {
        EnemyControl e = Actor<EnemyControl>(0);
        e.vidas = 9;
        Run(Dt);
        // Starting from 0, PlayerBala2 adds 2, PlayerBala3 adds 3 and PlayerBala4 adds 4, giving
        // 2, 5 and 9. The next hit finds 9, equal to vidas, and kills.
        foreach ((string tag, int count) in new[] { ("PlayerBala2", 2), ("PlayerBala3", 5), ("PlayerBala4", 9) })
        {
            Touch(e, tag);
            Assert.Equal(count, Get<int>(e, "contadorVidas"));
        }
        Touch(e, "PlayerBala");
        // This second PlayerBala lands on an enemy that is already dead. The object is still
        // removed between 0.5 and 0.6 s after the kill.
        Touch(e, "PlayerBala");
        Assert.Equal(2, Count("Particula"));
        Assert.True(Played("SoldierDie"));
        Run(0.5f);
        Assert.False(e == null);
        Run(0.1f);
        Assert.True(e == null);
    }
}
