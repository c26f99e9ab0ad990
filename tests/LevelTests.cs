/*
 * Exercises the scripts that are not enemies: special and shotgun bullets, barrels, the mine with
 * camera shake, the level-end panel, the boss arrival, one-shot effects, the FPS counter, the
 * selection fix and the Tiled map helpers. Each test builds its objects with the Level helpers,
 * advances fixed frames and checks the resulting state, positions, animator flags and console
 * output.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Level
{
    static GameObject MainCamera()
    {
        // Placed at (0, 2) and tagged MainCamera. The shake test expects the camera back at
        // exactly (0, 2) afterwards.
        GameObject cam = Make("Main Camera", 0, 2, null, "MainCamera");
        cam.AddComponent<Camera>();
        return cam;
    }

    [Fact]
    public void SpecialBulletAndShotgunFlash_FaceThePlayersSideAndGo()
    {
        PlayerPrincipal p = Player();
        GameObject especial = Prefab("Especial"), flash = Prefab("Flash");
        testeBalaEspecial t = especial.AddComponent<testeBalaEspecial>();
        t.speed = 15;
        t.solido = 1 << Solid;
        t.mar = 1 << Sea;
        t.BulletParticle = Prefab("Impacto");
        flash.AddComponent<ShotGunScriptBala>();
        Run(Dt);
        // The player is turned left before the spawn, so the special bullets take speed -15 and a
        // scale of -1, and the flash also faces left.
        p.PLayerAndarEsquerdaX();
        GameObject a = Spawn(especial), b = Spawn(especial), c = Spawn(especial), f = Spawn(flash);
        Run(Dt);
        Assert.Equal(-15, a.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, a.transform.localScale.x);
        Assert.Equal(-1, f.transform.localScale.x);
        // Solid, the sea and an Enemy touch each remove one special bullet and leave one Impacto
        // each. The flash goes once its animator reaches fim.
        Touch(a.transform, "Untagged", Solid);
        Touch(b.transform, "Untagged", Sea);
        Touch(c.transform, "Enemy");
        f.GetComponent<Animator>().Play("fim");
        Run(Dt);
        Assert.True(a == null && b == null && c == null && f == null);
        Assert.Equal(3, Count("Impacto"));
    }

    [Fact]
    public void Barrels_ExplodeOrBreakAfterTheirHitsOrAtOnce()
    {
        Barrel barrel = Actor<Barrel>(0), quick = Actor<Barrel>(3);
        barrilDes des = Actor<barrilDes>(6), quickDes = Actor<barrilDes>(9);
        barrel.vidas = des.vidas = 1;
        des.temObjecto = true;
        des.objectDentro = Prefab("Premio");
        des.pontoParaObjecto = des.transform;
        Run(Dt);
        // The barrel has vidas 1, so the first PlayerBala hit only turns it red. An enemy bullet
        // then destroys it.
        Touch(barrel, "PlayerBala");
        Assert.Equal(Color.red, barrel.GetComponent<SpriteRenderer>().color);
        Assert.False(barrel.GetComponent<Animator>().GetBool("morto"));
        Touch(barrel, "BalaEnemy");
        Assert.True(barrel.GetComponent<Animator>().GetBool("morto"));
        Assert.True(Played("Explosion"));
        Touch(des, "PlayerBala");
        Assert.False(des.GetComponent<Animator>().GetBool("destruido"));
        Touch(des, "PlayerBala");
        Assert.True(des.GetComponent<Animator>().GetBool("destruido"));
        Assert.True(des.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Count("Premio"));
        // quick and quickDes keep their default vidas, and a single heavier bullet destroys each
        // of them.
        Touch(quick, "PlayerBala3");
        Touch(quickDes, "PlayerBala2");
        Assert.True(quick.GetComponent<Animator>().GetBool("morto"));
        Assert.True(quickDes.GetComponent<Animator>().GetBool("destruido"));
        Run(0.52f);
        Assert.True(barrel == null && quick == null);
        // After 26 frames the exploded barrels are removed, but the broken barrilDes remains.
        Assert.False(des == null);
    }

    [Fact]
    public void Mine_ExplodesAndShakesTheCameraThenPutsItBack()
    {
        CameraShake shake = MainCamera().AddComponent<CameraShake>();
        shake.shakeDuration = 0.2f;
        putaMina mina = Actor<putaMina>(5);
        Run(Dt);
        // A Player collision plays the explosion, turns off the collider and sets morto. The next
        // frame has moved the camera.
        Collide(mina, "Player");
        Assert.True(Played("Explosion"));
        Assert.False(mina.GetComponent<BoxCollider2D>().enabled);
        Assert.True(mina.GetComponent<Animator>().GetBool("morto"));
        Run(Dt);
        Assert.NotEqual(new Vector3(0, 2, 0), shake.transform.position);
        // After tum and 12 frames the camera is back at (0, 2) and shakeDuration reads 0.55, not
        // the 0.2 set above.
        shake.tum();
        Run(0.24f);
        Assert.Equal(new Vector3(0, 2, 0), shake.transform.position);
        Assert.Equal(0.55f, shake.shakeDuration);
        Run(0.36f);
        Assert.True(mina == null);
    }

    [Fact]
    public void LevelEnd_ShowsTheWinPanelPausesAndNextLevelLoads()
    {
        PlayerPrincipal p = Player();
        BoxBlur blur = MainCamera().AddComponent<BoxBlur>();
        blur.enabled = false;
        blur.Iterations = 2;
        endgame end = Make("Fim").AddComponent<endgame>();
        end.DesbloqueoNivel = "Level2";
        end.controls = Make("Controls");
        end.wingame = Make("Win");
        Button next = Make("Next", 0, 0, end.wingame).AddComponent<Button>();
        end.wingame.SetActive(false);
        end.eventPause = Make("Events").AddComponent<EventSystem>();
        // In build order, Menu is 0, Level1 is 1 and Loading is 2. GetActiveScene takes buildIndex
        // from this list.
        SceneManager.scenesInBuild = new List<string> { "Menu", "Level1", "Loading" };
        SceneManager.LoadScene("Level1");
        Run(Dt);
        // The player's own collider is sent as the trigger.
        end.gameObject.SendMessage("OnTriggerEnter2D", p.GetComponent<Collider2D>());
        Run(Dt);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.True(end.wingame.activeSelf);
        Assert.False(end.controls.activeSelf);
        Assert.Same(next.gameObject, end.eventPause.currentSelectedGameObject);
        Assert.True(blur.enabled);
        Assert.Equal(0, Time.timeScale);
        end.NextLevel();
        // CurrenteLevel 2 is the build index after Level1's 1. Loading becomes the active scene
        // and time runs again.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrenteLevel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BossArrival_ShowsTheShipThenTheBossThenHidesTheShipOnce()
    {
        AuxFimBandeira aux = Make("Bandeira").AddComponent<AuxFimBandeira>();
        aux.bossNave = Make("Nave");
        aux.bossFinal = Make("Boss");
        aux.bossNave.SetActive(false);
        aux.bossFinal.SetActive(false);
        Run(Dt);
        aux.gameObject.SendMessage("OnTriggerEnter2D", Other("Player"));
        Assert.True(aux.bossNave.activeSelf);
        // The boss appears between 0.48 and 0.52 s. The ship stays until 1.18 s and is hidden by
        // 1.24 s, and a second trigger does not show it again.
        Run(0.48f);
        Assert.False(aux.bossFinal.activeSelf);
        Run(0.04f);
        Assert.True(aux.bossFinal.activeSelf);
        Run(0.66f);
        Assert.True(aux.bossNave.activeSelf);
        Run(0.06f);
        Assert.False(aux.bossNave.activeSelf);
        aux.gameObject.SendMessage("OnTriggerEnter2D", Other("Player"));
        Assert.False(aux.bossNave.activeSelf);
    }

    [Fact]
    public void OneShotEffects_AreRemovedAtStateFim()
    {
        GameObject anim = Make("Anim");
        anim.AddComponent<Animator>();
        anim.AddComponent<DestroyAnimObj>();
        ExplosionAux explosion = Actor<ExplosionAux>(0);
        Run(Dt);
        Assert.False(anim == null || explosion == null);
        // Both objects are removed on the frame after their animators reach fim.
        anim.GetComponent<Animator>().Play("fim");
        explosion.GetComponent<Animator>().Play("fim");
        Run(Dt);
        Assert.True(anim == null && explosion == null);
    }

    [Fact]
    public void FPSCounter_OffWhenTheSettingIs0ElseShowsTheMeanRate()
    {
        FPSCounter off = Make("Off").AddComponent<FPSCounter>();
        off.FPSoBJ = Make("OffText");
        Run(Dt);
        // FPS was never set, and GetInt gives 0 for a key that is absent, so this counter hides
        // its object and disables itself.
        Assert.False(off.FPSoBJ.activeSelf);
        Assert.False(off.enabled);
        PlayerPrefs.SetInt("FPS", 1);
        FPSCounter on = Make("On").AddComponent<FPSCounter>();
        on.FPS = Make("Text").AddComponent<Text>();
        on.FPSoBJ = on.FPS.gameObject;
        Run(0.44f);
        Assert.True(on.FPSoBJ.activeSelf);
        // At 0.02 s per frame the mean rate is 1 / 0.02 = 50.
        Assert.Equal("50", on.FPS.text);
    }

    [Fact]
    public void EventFix_SelectsTheLastSelectedAgainWhenTheSelectionEmpties()
    {
        EventSystem es = Make("Events").AddComponent<EventSystem>();
        GameObject play = Make("Play"), options = Make("Options");
        es.firstSelectedGameObject = play;
        Make("Fix").AddComponent<EventFix>().es = es;
        Run(Dt);
        Assert.Same(play, es.currentSelectedGameObject);
        es.SetSelectedGameObject(options);
        Run(Dt);
        // Clearing the selection brings back the last selected object, options, and not the first
        // one.
        es.SetSelectedGameObject(null);
        Run(Dt);
        Assert.Same(options, es.currentSelectedGameObject);
    }

    [Fact]
    public void TiledMaps_TileWindowInitialOpacityAndLeftOverImporter()
    {
        GameObject tile = Make("Tile");
        MeshRenderer mr = tile.AddComponent<MeshRenderer>();
        TileAnimator anim = tile.AddComponent<TileAnimator>();
        // Shown from 0.25 to 0.5 s of each 1 s loop: off at 0.2 s, on at 0.3 s, off at 0.6 s and
        // on again at 1.3 s, which is 0.3 s into the second loop.
        anim.StartTime = 0.25f;
        anim.Duration = 0.25f;
        anim.TotalAnimationTime = 1;
        Material tileset = new Material();
        tileset.SetColor("_Color", Color.white);
        MeshRenderer layer = Make("Layer").AddComponent<MeshRenderer>(), other = Make("Other").AddComponent<MeshRenderer>();
        layer.material = other.material = tileset;
        // Only this layer gets InitialOpacity 0.4 as its alpha. The other keeps the white tint's
        // alpha of 1.
        layer.gameObject.AddComponent<TiledInitialShaderProperties>().InitialOpacity = 0.4f;
        other.gameObject.AddComponent<TiledInitialShaderProperties>();
        Run(0.2f);
        Assert.False(mr.enabled);
        Assert.Equal(0.4f, layer.material.GetColor("_Color").a);
        Assert.Equal(1f, other.material.GetColor("_Color").a);
        Run(0.1f);
        Assert.True(mr.enabled);
        Run(0.3f);
        Assert.False(mr.enabled);
        Run(0.7f);
        Assert.True(mr.enabled);
        Make("Import").AddComponent<ImportBehaviour>();
        // Two frames of 0.04 s run under Output, and the captured text must hold exactly two lines
        // from LogError, which starts with "Error: ".
        Assert.Equal(2, Regex.Matches(Output(() => Run(0.04f)), "Error: ImportBehaviour").Count);
    }
}
