// The start: plays the engine's part for one small level built in code. The scripts do the work;
// this host only builds the objects, moves the bodies, holds the input and delivers the contacts.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Layer numbers. The scripts get masks built from them, so 1 &lt;&lt; Solid = 256 selects only
    /// the ground in Physics2D queries. Dt is the length of every frame the host plays.
    /// </summary>
    const int Solid = 8, PlayerLayer = 9;
    const float Dt = 0.02f;
    static GameObject player;

    /// <summary>
    /// Parents first and sets localPosition afterwards, so the position is an offset from the
    /// parent. With no parent, it is the world position.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        GameObject g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// A template for Instantiate. Marked as a prefab, it is left out of the live scene, so Find,
    /// Count and the frame loop see only its copies.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject g = Make(name, Vector3.zero, null, tag);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<LineRenderer>();
        Engine.Prefab(g);
        return g;
    }

    /// <summary>
    /// GameObject.Find returns only the first live match. Each match is therefore renamed to an
    /// empty name, which lets the next Find reach the one after it, and the names are put back
    /// afterwards. Three live bullets named Bala give three passes and a count of 3.
    /// </summary>
    static int Count(string name)
    {
        List<GameObject> found = new List<GameObject>();
        for (GameObject g = GameObject.Find(name); g != null; g = GameObject.Find(name))
        {
            g.name = "";
            found.Add(g);
        }
        found.ForEach(g => g.name = name);
        return found.Count;
    }

    /// <summary>
    /// Looks among the AudioSources under AudioManager for the one whose object name ends in an
    /// underscore and the sound's name. With no such source, Array.Find gives null and reading
    /// isPlaying throws.
    /// </summary>
    static bool Played(string sound) =>
        Array.Find(GameObject.Find("AudioManager").GetComponentsInChildren<AudioSource>(), s => s.name.EndsWith("_" + sound)).isPlaying;

    /// <summary>
    /// A Sprite prints as its name, so this reads weapon gun1 or weapon gun2.
    /// </summary>
    static string Weapon() => "weapon " + player.GetComponent<PlayerPrincipal>().arma.GetComponent<SpriteRenderer>().sprite;

    /// <summary>
    /// The bullet figure counts live copies of both bullet prefabs. The prefabs themselves are not
    /// live, so they are not counted.
    /// </summary>
    static void Report(string what) =>
        Console.WriteLine($"{Time.time,5:0.00}s  {what,-40} points {GameManeger.pontos}  lives {GameManeger.lives}  " +
            $"bullets {Count("Bala") + Count("BalaEnemy")}  player at {player.transform.position}");

    // One frame, then the host's physics: the bodies it knows move by their velocity, the player falls onto the ground.
    static void Play(float seconds)
    {
        // The 0.001 margin absorbs float drift in t, so Play(Dt) runs exactly one frame and
        // Play(0.5f) runs 25.
        for (float t = 0; t < seconds - 0.001f; t += Dt)
        {
            Engine.Frame(Dt);
            Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
            // Only when constraints are exactly FreezePosition does the host leave the player
            // where it is. Otherwise gravity of 20 units per second squared, scaled by timeScale,
            // is added before moving, so with timeScale 0 the player stops.
            if (rb.constraints != RigidbodyConstraints2D.FreezePosition)
            {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 20 * Dt * Time.timeScale);
                player.transform.position += (Vector3)(rb.velocity * Dt * Time.timeScale);
                // The ground's top is at y 0, so y 0.5 keeps the player's one-unit box standing on
                // it, and landing also cancels the fall. An upward speed v rises for v/20 s, so 6
                // units/s comes back down after 0.6 s.
                if (player.transform.position.y < 0.5f)
                {
                    player.transform.position = new Vector3(player.transform.position.x, 0.5f, 0);
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
                // The x velocity moves the player only in the frame it was set. It is zeroed here,
                // so sideways motion needs a script to set it again every frame.
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            // Only the first enemy bullet found is moved and tested, and only by horizontal
            // distance. Within 0.5 of the player, it is delivered to the player as a trigger.
            // Destroy only queues the bullet; it goes at the end of the next Engine.Frame, before
            // this search runs again.
            BulletEnemyControl shot = UnityEngine.Object.FindObjectOfType<BulletEnemyControl>();
            if (shot != null)
            {
                shot.transform.position += (Vector3)(shot.GetComponent<Rigidbody2D>().velocity * Dt);
                if (Mathf.Abs(shot.transform.position.x - player.transform.position.x) < 0.5f)
                {
                    player.SendMessage("OnTriggerEnter2D", shot.GetComponent<Collider2D>());
                    UnityEngine.Object.Destroy(shot.gameObject);
                }
            }
        }
    }

    static void Main()
    {
        // Set before the first frame, so scripts that read it in Awake or Start find it.
        PlayerPrefs.SetInt("Controls", 1);

        GameObject cam = Make("Main Camera", new Vector3(0, 2, -10), null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();
        // Disabled, so Engine.Frame skips its OnRenderImage.
        cam.AddComponent<BoxBlur>().enabled = false;

        GameObject audio = Make("AudioManager", Vector3.zero);
        List<Sound> sounds = new List<Sound>();
        foreach (string n in new[] { "BackMusic", "Jump", "Shoot", "Shoot2", "GunPower", "Coin", "Shotgun", "DeadPlayer" })
            sounds.Add(new Sound { nome = n, clip = new AudioClip() });
        // The sound list is private, so it is written by reflection. This happens before the first
        // frame, when Awake runs, because AddComponent here does not wake the script.
        typeof(AudioManager).GetField("sounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(audio.AddComponent<AudioManager>(), sounds.ToArray());

        // On layer Solid, the box spans y -1 to 0. A check box at the player's feet (y 0) with
        // half height 0.05 gives dy = max(0, 0.5 - 0.05 - 0.5) = 0, which is an overlap.
        Make("Ground", new Vector3(0, -0.5f, 0), null, "Untagged", Solid).AddComponent<BoxCollider2D>().size = new Vector2(100, 1);

        // Tagged PlayerBala. Its copies keep the name Bala, which Count looks for.
        GameObject bullet = Prefab("Bala", "PlayerBala");
        bulletControler bc = bullet.AddComponent<bulletControler>();
        bc.speed = 20;
        bc.solido = 1 << Solid;
        GameObject cartridge = Prefab("Cartucho");

        // Starts resting on the ground, with its centre at y 0.5. It sits on PlayerLayer, the
        // layer the soldier's player mask selects.
        player = Make("Player", new Vector3(0, 0.5f, 0), null, "Player", PlayerLayer);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<SpriteRenderer>();
        PlayerPrincipal pp = player.AddComponent<PlayerPrincipal>();
        pp.arma = Make("Arma", new Vector3(0.3f, 0, 0), player);
        pp.arma.AddComponent<SpriteRenderer>();
        pp.verificaChao = Make("VerificaChao", new Vector3(0, -0.5f, 0), player).transform;
        pp.verificaParede = Make("VerificaParede", new Vector3(0.5f, 0, 0), player).transform;
        pp.firePoint = Make("FirePoint", new Vector3(0.6f, 0.1f, 0), player).transform;
        pp.YUI = new Vector3(0.5f, 0.1f, 0);
        pp.YUI2 = new Vector3(0.1f, 0.5f, 0);
        pp.gun1 = new Sprite { name = "gun1" };
        pp.gun2 = new Sprite { name = "gun2" };
        pp.velocidade = 4;
        pp.forcaPulo = 300;
        pp.solido = 1 << Solid;
        // Both weapons share one bullet prefab and one cartridge prefab, so counting Bala and
        // Cartucho covers shots from either gun.
        pp.bullGun1 = pp.bullGun2 = bullet;
        pp.cartuchoDaBala = pp.cartuchoDaBala2 = cartridge;
        pp.DeadParticle = Prefab("DeadParticle");

        GameObject checkpoint = Make("Checkpoint", new Vector3(2, 0.5f, 0), null, "checkpoint");
        checkpoint.AddComponent<ParticleSystem>();
        Collider2D checkpointCollider = checkpoint.AddComponent<BoxCollider2D>();
        // The host has no contact detection, so these objects are never touched by the player.
        // Instead, the host delivers their colliders to the player with SendMessage.
        Collider2D coin = Make("Coin", new Vector3(3, 0.5f, 0), null, "Coin").AddComponent<BoxCollider2D>();
        Collider2D gun2 = Make("Gun2", new Vector3(4, 0.5f, 0), null, "Gun2").AddComponent<BoxCollider2D>();

        // Layer 10 is in neither mask built above. The x scale of -1 mirrors the children made
        // next: VerificaParede at local x 0.5 sits at world x 8 + 0.5 * -1 = 7.5, and FirePoint
        // sits at 7.4, on the player's side.
        GameObject soldier = Make("Soldado", new Vector3(8, 0.5f, 0), null, "Enemy", 10);
        soldier.transform.localScale = new Vector3(-1, 1, 1);
        soldier.AddComponent<Rigidbody2D>();
        soldier.AddComponent<Animator>();
        soldier.AddComponent<SpriteRenderer>();
        soldier.AddComponent<BoxCollider2D>();
        EnemyControl ec = soldier.AddComponent<EnemyControl>();
        ec.verificaChao = Make("VerificaChao", new Vector3(0, -0.5f, 0), soldier).transform;
        ec.verificaParede = Make("VerificaParede", new Vector3(0.5f, 0, 0), soldier).transform;
        ec.verificaPlayer = Make("VerificaPlayer", Vector3.zero, soldier).transform;
        ec.firePoint = Make("FirePoint", new Vector3(0.6f, 0.1f, 0), soldier).transform;
        ec.MedidasVerificaChao = new Vector3(0.5f, 0.1f, 0);
        ec.MedidasVerificaParede = new Vector3(0.1f, 0.5f, 0);
        ec.raiox = 3;
        ec.solido = 1 << Solid;
        ec.player = 1 << PlayerLayer;
        ec.waitBettweenShots = 1;
        // The soldier's bullet prefab. Its copies move only through the host loop in Play, at the
        // velocity their script gives them.
        ec.bullet = Prefab("BalaEnemy", "BalaEnemy");
        ec.bullet.AddComponent<BulletEnemyControl>().speed = 10;

        GameObject end = Make("Fim", new Vector3(10, 0.5f, 0));
        endgame eg = end.AddComponent<endgame>();
        eg.DesbloqueoNivel = "Level2";
        eg.controls = Make("Controls", Vector3.zero);
        eg.wingame = Make("WinPanel", Vector3.zero);
        Make("Next", Vector3.zero, eg.wingame).AddComponent<Button>();
        // Hidden until the level ends. Its Next button, a child, is inactive in the hierarchy
        // along with it.
        eg.wingame.SetActive(false);
        eg.eventPause = Make("EventSystem", Vector3.zero).AddComponent<EventSystem>();
        Collider2D playerCollider = player.GetComponent<Collider2D>();

        // The first frame wakes and starts every live script, so this report shows what Awake and
        // Start did.
        Play(Dt);
        Report($"start, BackMusic {Played("BackMusic")}");
        // An axis stays set across frames until it is set again. A pressed button lasts only one
        // frame, because Engine.Frame clears presses at its end.
        Input.SetAxisRaw("Horizontal", 1);
        Play(0.5f);
        Input.SetAxisRaw("Horizontal", 0);
        Report("walked right");
        player.SendMessage("OnTriggerEnter2D", checkpointCollider);
        Report($"checkpoint, particles {checkpoint.GetComponent<ParticleSystem>().isPlaying}");
        Input.PressButton("Jump");
        Play(0.1f);
        Report($"jumped, Jump {Played("Jump")}");
        Play(0.6f);
        Report("landed");
        Input.PressButton("Fire1");
        Play(Dt);
        Report($"fired, Shoot {Played("Shoot")}, cartridges {Count("Cartucho")}");
        player.SendMessage("OnTriggerEnter2D", coin);
        Report("coin");
        player.SendMessage("OnTriggerEnter2D", gun2);
        Play(0.2f);
        Input.PressButton("Fire1");
        Play(Dt);
        Report($"{Weapon()}, fired, Shoot2 {Played("Shoot2")}");
        Input.SetAxisRaw("Horizontal", 1);
        // Walks right one frame at a time until the soldier's shotgun sound plays. There is no
        // frame limit, so this never ends if the sound never plays.
        while (!Played("Shotgun"))
            Play(Dt);
        Input.SetAxisRaw("Horizontal", 0);
        Report("the soldier sees the player and fires");
        // GetComponent<Renderer> finds the player's SpriteRenderer. The loop runs frames until
        // that renderer is disabled.
        while (player.GetComponent<Renderer>().enabled)
            Play(Dt);
        Report($"hit by the soldier's bullet, DeadPlayer {Played("DeadPlayer")}");
        Play(1f);
        Report($"back at the checkpoint, {Weapon()}");
        // The end trigger receives the player's collider directly, since the host does no contact
        // detection.
        end.SendMessage("OnTriggerEnter2D", playerCollider);
        Play(Dt);
        Report($"level end: win panel {eg.wingame.activeSelf}, controls {eg.controls.activeSelf}, timeScale {Time.timeScale}");
    }
}
