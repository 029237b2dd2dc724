/*
 * Build empties the engine and creates the fight's objects, setting their components' fields in
 * code. It registers the fire, the ceiling piece and the bomb as prefabs, and keeps the player and
 * the boss in static fields. Do turns one typed line into calls on the player's Input System
 * handlers: each is pressed with a Performed context, held for some engine steps, then released
 * with a Canceled one, and the result is reported through Status. Build must run before Do, Status
 * or GridText, since all of them read those two fields.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine host's part: builds the boss-fight scene with its fields wired as the inspector would,
/// and steps the engine while it hands the player's typed commands to the Input System callbacks.
/// </summary>
public static class Arena
{
    /// <summary>
    /// Set by Build and read by Do, Status and GridText.
    /// </summary>
    static Player player;
    static Boss boss;

    /// <summary>
    /// Run stops stepping once this is true, and Status then reports the result instead of
    /// positions.
    /// </summary>
    public static bool Over => SceneManager.GetActiveScene().name == "TitleScene";

    public static void Build()
    {
        // Starting from an emptied engine means a second Build does not keep the objects of the
        // first.
        Engine.Clear("Arena");
        Box(Make("Ground", new Vector3(0, -5), null, "Ground", "Ground"), 44, 2);
        // Only the platform sits on the Unwalkable layer, which MakeGrid passes as each grid's
        // unwalkableMask; the ground is on layer Ground.
        Box(Make("Platform", new Vector3(10, -1.75f), null, "Ground", "Unwalkable"), 4, 0.5f);

        var health = Make("Health", Vector3.zero).AddComponent<Health>();
        // Status prints index 1 as the player's health and index 3 as the boss's.
        health.healths = new[] { 10, 10, 30, 30 };
        health.sliders = new[] { Make("PlayerBar", Vector3.zero).AddComponent<Slider>(), Make("BossBar", Vector3.zero).AddComponent<Slider>() };

        var p = Make("Player", new Vector3(-8, -3.5f), null, "Player");
        Box(p, 1, 1);
        player = p.AddComponent<Player>();
        player.rb = p.AddComponent<Rigidbody2D>();
        player.speed = 300;
        player.jumpForce = 8;
        player.downUnits = 0.6f;
        player.dashForce = 1;
        player.dashTime = 1;
        var sprite = Make("Sprite", Vector3.zero, p.transform);
        player.playerSprite = sprite.transform;
        player.attackHitbox = Make("AttackHitbox", new Vector3(0.9f, 0), sprite.transform);
        Box(player.attackHitbox, 0.8f, 0.8f);
        player.attackHitbox.AddComponent<BossAttackDetect>().healthScript = health;
        // The hitbox starts hidden. The sprite's clip plays while isAttacking is true and sends
        // StartAttack at 0.05 s and EndAttack at 0.3 s to the sprite's scripts, and AttackAnims is
        // one of them and holds this hitbox.
        player.attackHitbox.SetActive(false);
        var attackAnims = sprite.AddComponent<AttackAnims>();
        // The chained assignment gives AttackAnims and the player the same Animator, so a flag one
        // of them sets is seen by the other.
        attackAnims.animator = player.animator = Animate(sprite, "isAttacking", (0.05f, "StartAttack"), (0.3f, "EndAttack"));
        attackAnims.player = player;
        attackAnims.hitbox = player.attackHitbox;

        var fire = Make("Fire", Vector3.zero);
        Box(fire, 1, 1, true);
        Hazard(fire, 1).isFire = true;
        fire.AddComponent<FireDestroy>().fire = fire;
        // As a prefab, the fire is skipped by the engine's loops and by the Find calls until a
        // copy is instantiated.
        Engine.Prefab(fire);

        var piece = Make("Ceiling", Vector3.zero);
        piece.AddComponent<Rigidbody2D>();
        var falling = piece.AddComponent<FallingObstacle>();
        falling.thisObject = piece;
        falling.collider1 = Box(piece, 1, 1);
        // The falling piece's box starts disabled.
        falling.collider1.enabled = false;
        Hazard(piece, 2);
        Engine.Prefab(piece);

        var bombObject = Make("Bomb", Vector3.zero);
        var bomb = bombObject.AddComponent<Bomb>();
        bomb.speed = 2;
        // Index 0 stands for seeking and index 1 for having found the player; the bomb starts out
        // seeking, and the two states flip these flags.
        bomb.stateActive = new[] { true, false };
        // When isExploding is set, the clip calls HitboxActive after 0.2 s and Explode after 0.4 s
        // on the bomb's scripts.
        bomb.animator = Animate(bombObject, "isExploding", (0.2f, "HitboxActive"), (0.4f, "Explode"));
        bomb.sensorScript = Sensor(bombObject, 6, 6);
        bomb.hitbox = Make("Hitbox", Vector3.zero, bombObject.transform);
        Box(bomb.hitbox, 3, 3, true);
        Hazard(bomb.hitbox, 2);
        bomb.hitbox.SetActive(false);
        Engine.Prefab(bombObject);

        var b = Make("Boss", new Vector3(4, -3), null, "Boss");
        boss = b.AddComponent<Boss>();
        boss.boss = b.transform;
        boss.player = p.transform;
        boss.rb = b.AddComponent<Rigidbody2D>();
        boss.capCollider = Box<CapsuleCollider2D>(b, 1, 2);
        boss.animator = b.AddComponent<Animator>();
        boss.speed = 3;
        boss.jumpForce = 300;
        boss.jumpStateForce = 300;
        boss.downUnits = 1.1f;
        boss.time = 2;
        boss.sensorScript = Sensor(b, 12, 6);
        boss.gridScript = MakeGrid("A*", b.transform, p.transform);
        // This second grid has no seeker and is not kept here; only its target is set.
        MakeGrid("A* (Bomb)", null, p.transform);
        boss.feetHitbox = Make("Feet", new Vector3(0, -0.9f), b.transform);
        Box(boss.feetHitbox, 0.8f, 0.2f);
        var feet = boss.feetHitbox.AddComponent<FeetHitbox>();
        feet.feetHitbox = boss.feetHitbox;
        feet.bossScript = boss;
        feet.fallingCeiling = piece;
        boss.feetHitbox.SetActive(false);

        var anims = boss.baScript = b.AddComponent<BossAnims>();
        anims.bossScript = boss;
        anims.spearMoveSpeed = 8;
        anims.attackActive = new bool[3];
        var held = Make("HeldSpear", new Vector3(0.8f, 0), b.transform);
        held.SetActive(false);
        var thrown = Make("ThrownSpear", new Vector3(0.8f, 0), b.transform);
        Box(thrown, 1.5f, 0.3f, true);
        Hazard(thrown, 2);
        thrown.SetActive(false);
        anims.animator = new Animator[2];
        anims.weaponHitbox = new GameObject[2];
        // Weapon fills slots 0 and 1 of the two arrays sized just above, so they must be created
        // first. The weapons array then holds, in order: sword, dagger, held spear, thrown spear,
        // bomb prefab and fire prefab.
        anims.weapons = new[] { Weapon(anims, 0, "Sword", 2), Weapon(anims, 1, "Dagger", 1), held, thrown, bombObject, fire };
        b.AddComponent<BossBehaviourTree>().bossScript = boss;

        var agent = Make("Agent", new Vector3(0, 6));
        var boids = agent.AddComponent<BoidControl>();
        boids.agent1 = agent;
        boids.speed = 2;
        boids.distance = 0.5f;
        // Three Goal-tagged objects, at x −12, 0 and 12, all at height 7.
        foreach (var x in new[] { -12, 0, 12 }) Make("Goal", new Vector3(x, 7), null, "Goal");
    }

    /// <summary>Plays one typed command and returns the line to print.</summary>
    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty or blank line only reports and does not step the engine.
        if (words.Length == 0) return Status();
        bool timed = words[0] == "left" || words[0] == "right" || words[0] == "wait";
        float seconds = 0;
        // Timed commands need exactly two words and the others exactly one. "right 1.5" gives 1.5
        // s, "wait -1" is rejected for being negative, and "jump 2" is rejected for having a
        // second word.
        if (words.Length != (timed ? 2 : 1) || timed && (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0))
            return "error: expected left S, right S, wait S, jump, attack, roll or gizmos";
        switch (words[0])
        {
            case "left": Press(player.OnMove, -1f, seconds); break;
            case "right": Press(player.OnMove, 1f, seconds); break;
            case "wait": Run(seconds); break;
            case "jump": Press(player.OnJump, 1f, 0); break;
            case "attack": Press(player.OnAttack, 1f, 0); break;
            case "roll": Press(player.OnRoll, 1f, 0); break;
            // Gizmos only draws and reads the grid; it does not step the engine.
            case "gizmos": return GridText() + Status();
            default: return "error: unknown command " + words[0];
        }
        return Status();
    }

    static void Press(Action<InputAction.CallbackContext> action, float value, float seconds)
    {
        // The release carries 0, so a handler that reads the value sees the input stop. With
        // seconds at 0, Run still runs one step between press and release.
        action(new InputAction.CallbackContext(value, InputActionPhase.Performed));
        Run(seconds);
        action(new InputAction.CallbackContext(0f, InputActionPhase.Canceled));
    }

    static void Run(float seconds)
    {
        // The step count is seconds divided by the frame time, rounded, with a minimum of 1. If
        // Time.deltaTime were 0.02, "wait 1" would run 50 steps and "wait 0" one.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime)); i > 0 && !Over; i--) Engine.Step();
    }

    static string Status()
    {
        if (Over) return WinLose.lost ? "lost" : "won";
        var health = UnityEngine.Object.FindObjectOfType<Health>();
        Vector3 p = player.transform.position, b = boss.transform.position;
        // The first matching flag wins: a jumping boss shows as jumps even while chasing is set.
        string state = boss.currentlyJumping ? "jumps" : boss.chasing ? "chases" : boss.wandering ? "wanders" : "stands";
        return string.Format(CultureInfo.InvariantCulture,
            "t {0:0.00} | player ({1:0.0}, {2:0.0}) health {3} | boss ({4:0.0}, {5:0.0}) health {6} {7} | bombs {8} fires {9} pieces {10} | scene {11}",
            Time.time, p.x, p.y, health.healths[1], b.x, b.y, health.healths[3], state, UnityEngine.Object.FindObjectsOfType<Bomb>().Length,
            UnityEngine.Object.FindObjectsOfType<FireDestroy>().Length, UnityEngine.Object.FindObjectsOfType<FallingObstacle>().Length,
            SceneManager.GetActiveScene().name);
    }

    /// <summary>The boss's grid from its gizmos, top row first: '.' walkable, '#' blocked, '*' on the path.</summary>
    static string GridText()
    {
        // The flag stays set after this call.
        boss.gridScript.gizmosEnabled = true;
        Engine.DrawGizmos();
        // Wire cubes are dropped and rows are grouped by the exact y of each cube's center, so
        // cubes of one row must share that y; each row is then sorted left to right.
        return string.Concat(Gizmos.drawn.Where(d => !d.wire).GroupBy(d => d.center.y).OrderByDescending(row => row.Key)
            .Select(row => new string(row.OrderBy(d => d.center.x)
                .Select(d => d.color.Equals(Color.red) ? '#' : d.color.Equals(Color.black) ? '*' : '.').ToArray()) + "\n"));
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged", string layer = "Default")
    {
        var o = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        o.transform.parent = parent;
        // The parent is set first, so the given position is taken relative to it.
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>
    /// The generic form lets the boss get a CapsuleCollider2D through the same helper.
    /// </summary>
    static T Box<T>(GameObject o, float width, float height, bool trigger = false) where T : Collider2D, new()
    {
        var c = o.AddComponent<T>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger = false) => Box<BoxCollider2D>(o, width, height, trigger);

    static AttackDetect Hazard(GameObject o, int damage)
    {
        var hazard = o.AddComponent<AttackDetect>();
        hazard.damage = damage;
        return hazard;
    }

    static Animator Animate(GameObject o, string parameter, params (float, string)[] events)
    {
        var animator = o.AddComponent<Animator>();
        animator.AddClip(parameter, events);
        return animator;
    }

    static Sensors Sensor(GameObject owner, float width, float height)
    {
        // The sensor is a separate child, so its wide trigger box does not replace the owner's own
        // collider.
        var area = Make("Sensor", Vector3.zero, owner.transform);
        Box(area, width, height, true);
        return area.AddComponent<Sensors>();
    }

    static Grid MakeGrid(string name, Transform seeker, Transform target)
    {
        var o = Make(name, Vector3.zero);
        var grid = o.AddComponent<Grid>();
        grid.unwalkableMask = LayerMask.GetMask("Unwalkable");
        grid.gridWorldSize = new Vector2(40, 20);
        grid.nodeRadius = 0.5f;
        var pathfinding = o.AddComponent<Pathfinding>();
        pathfinding.seeker = seeker;
        pathfinding.target = target;
        return grid;
    }

    /// <summary>A boss weapon in its slot: hidden, with its Animator's attack clip and a hidden trigger hitbox.</summary>
    static GameObject Weapon(BossAnims anims, int slot, string name, int damage)
    {
        var weapon = Make(name, Vector3.zero, anims.transform);
        // The clip sends NameHitboxOn at 0.2 s and NameHitboxOff at 0.5 s to the weapon's scripts,
        // and FindBossAnimScript there is handed the BossAnims.
        anims.animator[slot] = Animate(weapon, "isAttacking", (0.2f, name + "HitboxOn"), (0.5f, name + "HitboxOff"));
        weapon.AddComponent<FindBossAnimScript>().bossAnims = anims;
        var hitbox = anims.weaponHitbox[slot] = Make(name + "Hitbox", new Vector3(1.2f, 0), weapon.transform);
        Box(hitbox, 1.5f, 1, true);
        Hazard(hitbox, damage);
        hitbox.SetActive(false);
        weapon.SetActive(false);
        return weapon;
    }
}
