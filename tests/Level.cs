// The tests' one shared builder: it plays the engine's part as the example does, with a fresh
// scene, an AudioManager holding every sound the scripts play, and the player and enemies built
// as the scripts expect them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base class for the test classes. It builds scenes, runs frames, reads and writes fields by name,
/// and delivers hits.
/// </summary>
public abstract class Level
{
    /// <summary>
    /// Layer numbers. Masks are built as 1 &lt;&lt; layer, for example Solid 8 gives 256.
    /// </summary>
    public const int Sea = 4, Solid = 8, PlayerLayer = 9, EnemyLayer = 10, Matar = 11;
    /// <summary>
    /// One frame is 0.02 s, which is 50 frames per second.
    /// </summary>
    public const float Dt = 0.02f;

    static readonly string[] Sounds = { "BackMusic", "Jump", "Shoot", "Shoot2", "Shoot3", "Shoot4", "Shoot5", "Shoot6", "Shoot7",
        "GunPower", "Coin", "Life", "DeadPlayer", "Rocket", "RocketExplosion", "Shotgun", "CanhaoShoot", "Bazuca", "SoldierDie",
        "Explosion", "Explosion2", "ExplosionRobo", "RocketBoss", "newEnyShoot", "Sniper", "Molotov" };

    /// <summary>
    /// xUnit makes a new instance of the test class for each test, so this constructor resets the
    /// shared statics before every test. The assembly attribute runs tests one at a time because
    /// these statics are shared.
    /// </summary>
    protected Level()
    {
        Engine.Clear();
        // Without this, the previous test's instance would still be held in this static field.
        AudioManager.instance = null;
        GameManeger.lives = 3;
        GameManeger.pontos = 0;
        // Each Sound carries only its nome. Played later looks for an AudioSource whose name ends
        // in an underscore and that nome.
        Set(Make("AudioManager").AddComponent<AudioManager>(), "sounds", Sounds.Select(n => new Sound { nome = n }).ToArray());
    }

    protected static void Run(float seconds)
    {
        // The frame count is seconds / Dt rounded, so 0.1 gives 5 frames. Math.Round sends halves
        // to even, so Run(0.01f) runs no frame at all.
        for (int i = 0; i < Math.Round(seconds / Dt); i++)
            Engine.Frame(Dt);
    }

    protected static void RunUntil(Func<bool> done)
    {
        // At most 500 frames, 10 s, then the assert fails instead of looping forever on a
        // condition that never comes true.
        for (int i = 0; i < 500 && !done(); i++)
            Engine.Frame(Dt);
        Assert.True(done());
    }

    /// <summary>
    /// Console output is swapped for a buffer and restored in finally, even when act throws. The
    /// stub Debug writes to Console, so logged errors land in the returned text.
    /// </summary>
    protected static string Output(Action act)
    {
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        Console.SetOut(output);
        try { act(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static void Set(object target, string field, object value)
    {
        // Public and non-public instance fields are both searched. A name the target lacks gives
        // null, and the value is then silently dropped.
        FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // A Vector3 is converted for a Vector2 field, so one call can fill fields of either type.
        if (value is Vector3 v && f?.FieldType == typeof(Vector2))
            value = (Vector2)v;
        f?.SetValue(target, value);
    }

    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    protected static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        GameObject g = new GameObject(name) { tag = tag, layer = layer };
        // The position is set after parenting, so x and y are relative to the parent when one is
        // given.
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    protected static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject g = Make(name, 0, 0, null, tag);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<LineRenderer>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        g.AddComponent<SpriteRenderer>();
        Engine.Prefab(g);
        return g;
    }

    /// <summary>
    /// The box is 1 high, so its top is at y + 0.5. The defaults give a floor at y 0 spanning x -50
    /// to 50.
    /// </summary>
    protected static GameObject Ground(float x = 0, float y = -0.5f, float width = 100, int layer = Solid)
    {
        GameObject g = Make("Ground", x, y, null, "Untagged", layer);
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return g;
    }

    // A player's or enemy's object with the parts that the scripts read, standing on y = 0.
    protected static T Actor<T>(float x, string tag = "Enemy", int layer = EnemyLayer) where T : MonoBehaviour, new()
    {
        // The body centre is at y 0.5, so the ground check at local (0, -0.5) lies at y 0, on a
        // default floor's top.
        GameObject g = Make(typeof(T).Name, x, 0.5f, null, tag, layer);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<AudioSource>();
        g.AddComponent<BoxCollider2D>();
        T t = g.AddComponent<T>();
        Set(t, "verificaChao", Make("Chao", 0, -0.5f, g).transform);
        Set(t, "verificaParede", Make("Parede", 0.5f, 0, g).transform);
        Set(t, "verificaPlayer", Make("Olho", 0, 0, g).transform);
        Set(t, "firePoint", Make("FirePoint", 0.6f, 0.1f, g).transform);
        // firepoint reuses the FirePoint child just made, for scripts that spell the field that
        // way.
        Set(t, "firepoint", t.transform.Find("FirePoint"));
        // Fields under several names get the same sizes, because Set skips those a script lacks.
        foreach (string f in new[] { "MedidasVerificaChao", "verificaChaoMedidas", "YUI" })
            Set(t, f, new Vector3(0.5f, 0.1f, 0));
        foreach (string f in new[] { "MedidasVerificaParede", "YUI2" })
            Set(t, f, new Vector3(0.1f, 0.5f, 0));
        Set(t, "solido", (LayerMask)(1 << Solid));
        Set(t, "mar", (LayerMask)(1 << Sea));
        Set(t, "player", (LayerMask)(1 << PlayerLayer));
        Set(t, "raiox", 3f);
        Set(t, "DeadParticle", Prefab("Particula"));
        Set(t, "bullet", EnemyBullet());
        Set(t, "smokeBullet", Prefab("Fumo"));
        return t;
    }

    protected static GameObject EnemyBullet(BulletEnemyControl.TipoBala tipo = BulletEnemyControl.TipoBala.SoldadoNormalBala)
    {
        // Named and tagged BalaEnemy, at speed 10, with hits on Solid and Matar.
        GameObject b = Prefab("BalaEnemy", "BalaEnemy");
        BulletEnemyControl c = b.AddComponent<BulletEnemyControl>();
        c.tipoBalaX = tipo;
        c.speed = 10;
        c.solido = 1 << Solid;
        c.Matar = 1 << Matar;
        c.BulletParticle = Prefab("Impacto");
        c.pum = Prefab("Pum");
        return b;
    }

    protected static PlayerPrincipal Player(float x = 0)
    {
        PlayerPrincipal p = Actor<PlayerPrincipal>(x, "Player", PlayerLayer);
        p.name = "Player";
        p.arma = Make("Arma", 0.3f, 0, p.gameObject);
        p.arma.AddComponent<SpriteRenderer>();
        p.velocidade = 4;
        p.forcaPulo = 300;
        foreach (int i in Enumerable.Range(1, 7))
        {
            Set(p, "gun" + i, new Sprite { name = "gun" + i });
            // Gun 1 fires PlayerBala and guns 2 to 7 fire PlayerBala2 to PlayerBala4, capped by
            // Math.Min. For example, gun 6 gives PlayerBala4.
            GameObject b = Prefab("Bala", i == 1 ? "PlayerBala" : "PlayerBala" + Math.Min(i, 4));
            if (i == 6)
            {
                bulletGunsalta g = b.AddComponent<bulletGunsalta>();
                g.explosao = Prefab("Explosao");
                g.mar = 1 << Sea;
            }
            else
            {
                bulletControler c = b.AddComponent<bulletControler>();
                c.speed = 20;
                c.solido = 1 << Solid;
                c.mar = 1 << Sea;
                c.BulletParticle = Prefab("Impacto");
            }
            Set(p, "bullGun" + i, b);
        }
        p.cartuchoDaBala = Prefab("Cartucho");
        p.cartuchoDaBala2 = Prefab("Cartucho2");
        return p;
    }

    protected static GameObject Spawn(GameObject prefab) => UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);

    protected static bool Played(string sound) =>
        AudioManager.instance.GetComponentsInChildren<AudioSource>().First(s => s.name.EndsWith("_" + sound)).isPlaying;

    // Counts the scene's objects of that name.
    protected static int Count(string name)
    {
        List<GameObject> found = new List<GameObject>();
        for (GameObject g = GameObject.Find(name); g != null; g = GameObject.Find(name))
        {
            // Find returns the first match, so each found object is renamed to move on to the
            // next. Every name is restored afterwards.
            g.name = "";
            found.Add(g);
        }
        found.ForEach(g => g.name = name);
        return found.Count;
    }

    // Another object's collider, far from the rest of the scene.
    protected static Collider2D Other(string tag, int layer = 0) =>
        Make(tag, -1000, -1000, null, tag, layer).AddComponent<BoxCollider2D>();

    protected static void Touch(Component target, string tag, int layer = 0) =>
        target.gameObject.SendMessage("OnTriggerEnter2D", Other(tag, layer));

    protected static void Collide(Component target, string tag, int layer = 0) =>
        target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(Other(tag, layer)));
}
