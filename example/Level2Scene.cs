// Level2 (build index 2): the common level parts, a long floor and one of each enemy, spaced so
// the player meets them one by one. Each enemy is built by Enemy(): tag Enemy on the enemy layer,
// a body collider and a rigidbody, Movement and Attack with a hitbox child where its controller
// uses them; its Animation child (Animator, model renderer, animation script and clip events)
// and its Audio child (AudioSource and audio script). The map with x positions is in the README.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void Level2()
    {
        LevelParts.Build(0, 1, -6, 225);
        Parts.Block("Floor", -7, 0, 240, 1);
        Parts.Block("WallLeft", -7, 6, 1, 6);
        Parts.Block("WallRight", 225, 6, 1, 6);

        var soldier = Enemy("Soldier", 12, true);
        soldier.AddComponent<SoldierController>().Set("xStartPosition", 10f).Set("xEndPosition", 16f)
            .Set("xAttackDistance", 1.5f).Set("yAttackDistance", 1f).Set("attackCooldown", 2f);
        Animation<SoldierAnimation>(soldier, 90, "attack");
        Audio<SoldierAudio>(soldier, ("runningClips", "soldier steps"), ("attackClips", "soldier attack"), ("deathClips", "soldier death"));

        var executioner = Enemy("Executioner", 30, true);
        executioner.AddComponent<ExecutionerController>().Set("xStartPosition", 28f).Set("xEndPosition", 34f)
            .Set("xAttackDistance", 1f).Set("yAttackDistance", 1f).Set("attackCooldown", 2f);
        var model = Animation<ExecutionerAnimation>(executioner, 90, "attack");
        model.GetComponent<Animator>().AddClipEvent("death", 1, "DropAxe");
        model.AddComponent<DropAxeScript>();
        var axe = Host.Obj("axe", model.transform, 0.5f, 1).AddComponent<MeshRenderer>();
        var axeRef = Host.Obj("axe_ref", model.transform, 0.5f, 0.1f).AddComponent<MeshRenderer>();
        axeRef.enabled = false;
        model.GetComponent<ExecutionerAnimation>().Set("axeHanded", axe).Set("axeReleased", axeRef);
        Audio<ExecutionerAudio>(executioner, ("walkingClips", "executioner steps"), ("attackClips", "executioner attack"), ("deathClips", "executioner death"));

        var wolf = Enemy("Wolf", 48, false);
        wolf.AddComponent<WolfController>().Set("xActivationDistance", 8f).Set("yActivationDistance", 3f)
            .Set("xAttackDistance", 1.5f).Set("yAttackDistance", 1f).Set("attackCooldown", 2f);
        wolf.GetComponent<Movement>().Set("speed", 4f);
        Animation<WolfAnimation>(wolf, 90, "attack");
        Audio<WolfAudio>(wolf, ("idleClips", "wolf growl"), ("runningClips", "wolf run"), ("attackClips", "wolf bite"), ("deathClips", "wolf death"));

        var orc = Enemy("Orc", 66, false);
        var particles = Host.Obj("Particles", orc.transform, -1, 0.9f);
        particles.AddComponent<ParticleSystem>().Play();
        particles.SetActive(false);
        var particleHitbox = Hitbox(particles, 0, 0, 1.2f, "ParticleHitbox");
        orc.AddComponent<OrcController>().Set("xActivationDistance", 8f).Set("yActivationDistance", 3f)
            .Set("xAttackDistance", 1.5f).Set("yAttackDistance", 1f).Set("attackCooldown", 2f)
            .Set("particleSystem", particles).Set("particleCollider", particleHitbox);
        var orcAnimator = Animation<OrcAnimation>(orc, 90, "attack").GetComponent<Animator>();
        orcAnimator.AddClipEvent("attack", 0.3f, "EnableParticles");
        orcAnimator.AddClipEvent("attack", 0.4f, "EnablePSCollider");
        orcAnimator.AddClipEvent("attack", 0.6f, "DisablePSCollider");
        orcAnimator.AddClipEvent("attack", 0.9f, "DisableParticles");
        Audio<OrcAudio>(orc, ("idleClips", "orc grunt"), ("runningClips", "orc run"), ("attackClips", "orc roar"), ("deathClips", "orc death"));

        var zone = Host.Obj("MutantJumpZone", null, 87, 1.5f);
        zone.Box(14, 3, true);
        zone.AddComponent<MutantJumpZone>();
        var mutant = Enemy("Mutant", 86, false);
        mutant.AddComponent<MutantController>().Set("xStartPosition", 83f).Set("xEndPosition", 89f)
            .Set("xActivationDistance", 8f).Set("yActivationDistance", 6f)
            .Set("xAttackDistance", 1.5f).Set("yAttackDistance", 1f).Set("attackCooldown", 2f)
            .Set("runningSpeed", 4f).Set("walkingSpeed", 2f);
        Animation<MutantAnimation>(mutant, 90, "attack");
        Audio<MutantAudio>(mutant, ("walkingClips", "mutant steps"), ("runningClips", "mutant run"), ("attackClips", "mutant attack"),
            ("jumpingClips", "mutant jump"), ("deathClips", "mutant death"));

        var prefabs = Host.Obj("Prefabs");
        prefabs.SetActive(false);
        var arrow = Host.Obj("Arrow", prefabs.transform);
        arrow.Box(0.6f, 0.2f, true);
        arrow.AddComponent<ArrowMove>().Set("speed", 8f).Set("timeToDisable", 2f);
        arrow.AddComponent<AttackCollider>().Set("targetTags", new List<string> { "Player" });
        Host.Obj("ArrowMesh", arrow.transform).AddComponent<MeshRenderer>();
        Host.Obj("Trail", arrow.transform).AddComponent<TrailRenderer>();
        Host.Obj("ArrowPool").AddComponent<GameObjectsPool>().Set("arrowPrefab", arrow);
        var archer = Enemy("Archer", 108, null, 0.9f);
        archer.AddComponent<ArcherController>().Set("xAttackDistance", 10f).Set("yAttackDistance", 3f)
            .Set("arrowOrigin", new Vector3(-1, 0.3f, 0));
        var archerAnimator = Animation<ArcherAnimation>(archer, -90, null).GetComponent<Animator>();
        archerAnimator.AddClipEvent("attacking", 0.3f, "PickArrow");
        archerAnimator.AddClipEvent("attacking", 0.6f, "DrawBow");
        archerAnimator.AddClipEvent("attacking", 0.9f, "ShootArrow");
        archerAnimator.AddClipLoop("attacking", 1.2f, "die");
        Audio<ArcherAudio>(archer, ("pickArrowClips", "pick arrow"), ("drawBowClips", "draw bow"), ("shootArrowClips", "shoot arrow"), ("deathClips", "archer death"));

        var armor = Enemy("Armor", 124, true);
        armor.AddComponent<ArmorController>().Set("xAttackDistance", 1.5f).Set("yAttackDistance", 1f).Set("attackCooldown", 2f);
        Animation<ArmorAnimation>(armor, 90, "attack");

        Parts.Block("BatCeiling", 136, 6.3f, 12, 0.5f);
        var bat = Enemy("Bat", 140, null, 5, 0.8f, 0.6f);
        var batHitbox = Hitbox(bat, 0, 0, 0.8f);
        batHitbox.SetActive(true);
        bat.AddComponent<BatBehaviour>().Set("triggerDist", 4f).Set("attackLength", 4f).Set("hRelative", 1f)
            .Set("topLimit", 6f).Set("speed", 5f).Set("delay", 1f)
            .Set("normalCollider", bat.GetComponent<Collider>()).Set("attackCollider", batHitbox.GetComponent<Collider>());
        Animation<BatAnimator>(bat, 0, null).GetComponent<BatAnimator>().Set("rotateSpeed", 360f);
        Audio<BatAudio>(bat, ("attackClips", "bat wings"), ("deathClips", "bat death"));

        var batWave = Enemy("BatWave", 190, null, 1, 0.8f, 0.6f);
        Hitbox(batWave, 0, 0, 0.8f).SetActive(true);
        batWave.AddComponent<BatWaveBehaviour>().Set("height", 1.5f).Set("length", 1f).Set("speed", -1f);
        Host.Obj("Model", batWave.transform).AddComponent<MeshRenderer>();

        var flyer = Enemy("FlyingMutant", 200, null, 4, 1, 1);
        var flyerHitbox = Hitbox(flyer, 0, 0, 1);
        flyerHitbox.SetActive(true);
        flyer.AddComponent<FlyingMutant>().Set("triggerDist", 6f).Set("relativePos", new Vector3(3, 3, 0)).Set("hRelative", 1f)
            .Set("acc", 0.1f).Set("maxSpeed", 6f).Set("attackingSpeed", 6f).Set("delay", 2f)
            .Set("normalCollider", flyer.GetComponent<Collider>()).Set("attackCollider", flyerHitbox.GetComponent<Collider>());
        Host.Obj("Model", flyer.transform).AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// An enemy at (x, y), tag Enemy on the enemy layer, with a w x h body collider (its bottom at y
    /// for walkers, centred for fliers) and a rigidbody. A walker (facingRight not null) gets
    /// Movement on the ground and Attack with its hitbox child on the side it faces.
    /// </summary>
    static GameObject Enemy(string name, float x, bool? facingRight, float y = 0, float w = 0.8f, float h = 1.8f)
    {
        var enemy = Host.Obj(name, null, x, y, "Enemy");
        enemy.layer = Parts.EnemyLayer;
        var body = enemy.Box(w, h);
        enemy.AddComponent<Rigidbody>();
        if (facingRight == null) return enemy;
        body.center = new Vector3(0, h / 2, 0);
        Parts.Movement(enemy, 2, 1 << Parts.GroundLayer);
        var hitbox = Hitbox(enemy, facingRight.Value ? 0.8f : -0.8f, 0.9f, 0.8f);
        enemy.AddComponent<Attack>().Set("attackCollider", hitbox).Set("secondsActiveCollider", 0.2f);
        return enemy;
    }

    /// <summary>An inactive trigger child that hits the player (AttackCollider for Player).</summary>
    static GameObject Hitbox(GameObject enemy, float x, float y, float w, string name = "Hitbox")
    {
        var hitbox = Host.Obj(name, enemy.transform, x, y);
        hitbox.Box(w, 1, true);
        hitbox.AddComponent<AttackCollider>().Set("targetTags", new List<string> { "Player" });
        hitbox.SetActive(false);
        return hitbox;
    }

    /// <summary>
    /// The Animation child turned by yaw: Animator, the model's renderer and the animation script;
    /// with an attack parameter, the attack clip's events (movement lock and hitbox timing).
    /// </summary>
    static GameObject Animation<T>(GameObject enemy, float yaw, string attack) where T : MonoBehaviour
    {
        var model = Host.Obj("Animation", enemy.transform);
        model.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        var animator = model.AddComponent<Animator>();
        if (attack != null)
        {
            animator.AddClipEvent(attack, 0.1f, "DisableMovement");
            animator.AddClipEvent(attack, 0.5f, "StartAttack");
            animator.AddClipEvent(attack, 0.7f, "StopAttack");
            animator.AddClipEvent(attack, 0.9f, "EnableMovement");
        }
        model.AddComponent<MeshRenderer>();
        model.AddComponent<T>();
        return model;
    }

    /// <summary>The Audio child: an AudioSource and the audio script with one placeholder clip per clip list.</summary>
    static void Audio<T>(GameObject enemy, params (string field, string clip)[] clips) where T : MonoBehaviour
    {
        var audio = Host.Obj("Audio", enemy.transform).AddComponent<T>();
        foreach (var (field, clip) in clips) audio.Set(field, new[] { Host.Clip(clip, 0.8f) });
    }
}
