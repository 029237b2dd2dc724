using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's arena through its command step, each test from a freshly built scene. The
/// boss picks its first attack 5 s in, so shorter tests are not disturbed by it.
/// </summary>
public class ArenaTests
{
    readonly Player player;
    readonly Boss boss;
    readonly BossAnims anims;
    readonly Health health;

    /// <summary>
    /// Random is seeded before the scene is built so any random choice made while building repeats
    /// in every test. The static WinLose flags are reset because an earlier test may have ended a
    /// fight.
    /// </summary>
    public ArenaTests()
    {
        Random.InitState(7);
        WinLose.won = WinLose.lost = false;
        Arena.Build();
        player = Object.FindObjectOfType<Player>();
        boss = Object.FindObjectOfType<Boss>();
        anims = boss.baScript;
        health = Object.FindObjectOfType<Health>();
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Arena.Do(command);
    }

    void PlacePlayer(float x, float y = -3.5f) => player.transform.position = new Vector3(x, y);

    static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    [Fact]
    public void PlayerWalksJumpsOnlyWhenGroundedAndDashes()
    {
        Do("right 1");
        Assert.InRange(player.transform.position.x, -2.3f, -1.7f);
        // After a 2 s wait the player is grounded, so a jump gives an upward speed of 7 to 8. It
        // is still airborne 0.3 s later, so the second jump must not add speed and the speed stays
        // under 5.
        Do("wait 2", "jump");
        Assert.InRange(player.rb.velocity.y, 7f, 8f);
        Do("wait 0.3", "jump");
        Assert.True(player.rb.velocity.y < 5f);

        // A roll after a 2 s wait covers 3.3 to 3.9 in 0.2 s, about 16.5 to 19.5 units per second.
        // A roll issued right after it moves only 1.0 to 1.4, so it does not dash again.
        Do("wait 2", "roll");
        float start = player.transform.position.x;
        Do("right 0.2");
        Assert.InRange(player.transform.position.x - start, 3.3f, 3.9f);
        Do("roll");
        start = player.transform.position.x;
        Do("right 0.2");
        Assert.InRange(player.transform.position.x - start, 1.0f, 1.4f);
    }

    [Fact]
    public void PlayerAttackTakesThreeFromTheBossUntilEndAttack()
    {
        // At x 2.5 the swing reaches the boss and takes 3 at once, leaving 27, and the second
        // slider shows the same value.
        PlacePlayer(2.5f);
        Do("attack");
        Assert.True(player.attackHitbox.activeSelf);
        Assert.Equal(27, health.healths[3]);
        Assert.Equal(27, health.sliders[1].value);
        Do("wait 0.5");
        Assert.False(player.attackHitbox.activeSelf || player.attacking);
        // Half a second later the attack is over, yet a new attack still does no damage. Only
        // after 1.1 s more does the next one take 3 again, down to 24.
        Do("attack");
        Assert.Equal(27, health.healths[3]);
        Do("wait 1.1", "attack");
        Assert.Equal(24, health.healths[3]);
    }

    [Fact]
    public void WeaponHitboxAndFireHurtThePlayerAndFireIsUsedUp()
    {
        PlacePlayer(2.5f);
        Do("wait 0.1");
        // Calls the sword's animation event by hand, so the test does not wait for the boss to
        // choose an attack.
        anims.SwordActive();
        Do("wait 0.3");
        Assert.Equal(8, health.healths[1]);
        // Stepping out of reach and back within two short waits must not cost health again, so one
        // sword swing hurts only once.
        PlacePlayer(-2);
        Do("wait 0.02");
        PlacePlayer(2.5f);
        Do("wait 0.02");
        Assert.Equal(8, health.healths[1]);
        // A fire object made at the player's position takes 1 health, and no FireDestroy object is
        // left 0.1 s later.
        Object.Instantiate(anims.weapons[5], player.transform.position, Quaternion.identity);
        Do("wait 0.1");
        Assert.Equal(7, health.healths[1]);
        Assert.Equal(0, Count<FireDestroy>());
    }

    [Theory]
    [InlineData(0, 30, false)]
    [InlineData(10, 0, true)]
    [InlineData(0, 0, false)]
    public void HealthAtZeroEndsTheFight(int playerHealth, int bossHealth, bool won)
    {
        // Setting a health straight to the given value and waiting one short step must load
        // TitleScene. With both at 0, the third case expects a loss, not a win.
        health.healths[1] = playerHealth;
        health.healths[3] = bossHealth;
        Do("wait 0.02");
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
        Assert.Equal(won, WinLose.won);
        Assert.Equal(!won, WinLose.lost);
    }

    [Fact]
    public void BossFacesThePlayerChasesInsideItsSensorAndWandersOutside()
    {
        // The boss wanders at first with scale x of -1, the opposite of the 1 it shows later, when
        // the player is to its right.
        Do("wait 0.1");
        Assert.True(boss.wandering && !boss.chasing);
        Assert.Equal(-1, boss.transform.localScale.x);
        // At x 0 the player is inside the sensor, so the boss chases and moves below x 3.5. After
        // 2 s it stands 0 to 2.5 to the player's right with no horizontal speed.
        PlacePlayer(0);
        Do("wait 0.5");
        Assert.True(boss.chasing && !boss.wandering);
        Assert.True(boss.transform.position.x < 3.5f);
        Do("wait 2");
        Assert.InRange(boss.transform.position.x - player.transform.position.x, 0f, 2.5f);
        Assert.Equal(0, boss.rb.velocity.x);
        PlacePlayer(boss.transform.position.x + 3);
        Do("wait 0.1");
        Assert.Equal(1, boss.transform.localScale.x);
        // With the player at -15 the boss goes back to wandering. Placed at x 18.5 with ran set to
        // 1, it must move left within 0.5 s.
        PlacePlayer(-15);
        Do("wait 0.1");
        Assert.True(boss.wandering && !boss.chasing);
        boss.transform.position = new Vector3(18.5f, -3);
        boss.ran = 1;
        Do("wait 0.5");
        Assert.True(boss.transform.position.x < 18);
    }

    /// <summary>
    /// Each of the three chase attacks counts once while it is showing, so a result of 1 means
    /// exactly one was used.
    /// </summary>
    int ChaseAttacks() => new[] { anims.weapons[0].activeSelf, anims.weapons[1].activeSelf, boss.currentlyJumping }.Count(used => used);

    /// <summary>
    /// weapons[2] and weapons[3] together count as one attack, added to the numbers of live bombs
    /// and fires.
    /// </summary>
    int WanderAttacks() => (anims.weapons[2].activeSelf || anims.weapons[3].activeSelf ? 1 : 0) + Count<Bomb>() + Count<FireDestroy>();

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BossUsesOneAttackOfItsStateAfterFiveSeconds(bool chase)
    {
        // At x 1 the player is close enough for the boss to chase; with no placement the boss
        // wanders. The checks at 4.9 s and 5.1 s fall on either side of the 5 s choice.
        if (chase) PlacePlayer(1);
        Func<int> attacks = chase ? ChaseAttacks : WanderAttacks;
        Do("wait 4.9");
        Assert.Equal(0, attacks());
        Do("wait 0.2");
        Assert.Equal(1, attacks());
    }

    [Fact]
    public void SwordFollowsItsAnimationSpearFliesAndReturnsBombAndFireAppearAtTheBoss()
    {
        // The sword shows at 0.1 s, before its hitbox, and the hitbox is on by 0.3 s. By 0.6 s the
        // hitbox, the sword and isAttacking are all off.
        anims.SwordActive();
        Do("wait 0.1");
        Assert.True(anims.weapons[0].activeSelf && !anims.weaponHitbox[0].activeSelf);
        Do("wait 0.2");
        Assert.True(anims.weaponHitbox[0].activeSelf);
        Do("wait 0.3");
        Assert.False(anims.weaponHitbox[0].activeSelf || anims.weapons[0].activeSelf || anims.animator[0].GetBool("isAttacking"));

        float x = boss.transform.position.x;
        // 0.6 s after the throw the spear is detached and more than 2 left of the boss's starting
        // x. 5 s later it is hidden and back under the boss, at exactly weapons[2]'s position,
        // because Assert.Equal compares the Vector3 fields and does not use the stub's tolerant
        // ==.
        anims.StartCoroutine(anims.ThrowSpear());
        Do("wait 0.6");
        Assert.True(anims.weapons[3].activeSelf && anims.weapons[3].transform.parent == null);
        Assert.True(anims.weapons[3].transform.position.x < x - 2);
        Do("wait 5");
        Assert.False(anims.weapons[3].activeSelf);
        Assert.Same(boss.transform, anims.weapons[3].transform.parent);
        Assert.Equal(anims.weapons[2].transform.position, anims.weapons[3].transform.position);

        anims.BombActive();
        anims.FireActive();
        Assert.Equal(boss.transform.position, Object.FindObjectOfType<Bomb>().transform.position);
        Assert.Equal(boss.transform.position, Object.FindObjectOfType<FireDestroy>().transform.position);
    }

    [Fact]
    public void JumpAttackLandsAtThePlayerAndDropsACeilingPieceThatGoesAfterItLands()
    {
        // During the jump the capsule collider is off and the boss neither chases nor wanders.
        // After 1.1 s it is above y 1, at exactly the player's x.
        anims.JumpActive();
        Do("wait 0.1");
        Assert.True(boss.currentlyJumping && !boss.capCollider.enabled);
        Assert.False(boss.chasing || boss.wandering);
        Do("wait 1");
        Assert.True(boss.transform.position.y > 1);
        Assert.Equal(player.transform.position.x, boss.transform.position.x);
        // Waits in steps of 0.02 s, up to 200 of them (4 s), until the jump ends. It then expects
        // the collider back on, the feet hitbox off, and the boss near y -3 half a second later.
        for (int i = 0; i < 200 && boss.currentlyJumping; i++) Do("wait 0.02");
        Assert.True(boss.capCollider.enabled && !boss.feetHitbox.activeSelf);
        Do("wait 0.5");
        Assert.InRange(boss.transform.position.y, -3.1f, -2.9f);

        var piece = Object.FindObjectOfType<FallingObstacle>();
        var body = piece.GetComponent<Rigidbody2D>();
        // Waits until the falling piece has its collider on and no vertical speed, then expects it
        // to still exist at 2.9 s and to be gone by 3.1 s.
        for (int i = 0; i < 200 && !(piece.collider1.enabled && body.velocity.y == 0); i++) Do("wait 0.02");
        Do("wait 2.9");
        Assert.True(piece != null);
        Do("wait 0.2");
        Assert.True(piece == null);
    }

    [Fact]
    public void BombSeeksFindsThePlayerExplodesAndTheBombGridTakesTheNextBomb()
    {
        // stateActive[0] marks seeking. A player 2.5 to the bomb's right switches it to
        // stateActive[1].
        anims.BombActive();
        var bomb = Object.FindObjectOfType<Bomb>();
        Do("wait 0.1");
        Assert.True(bomb.stateActive[0] && !bomb.stateActive[1]);
        PlacePlayer(bomb.transform.position.x + 2.5f);
        Do("wait 0.1");
        Assert.True(bomb.stateActive[1] && !bomb.stateActive[0]);
        bool hitbox = false;
        // Runs up to 150 steps (3 s), recording whether the hitbox ever showed before the bomb is
        // gone. The blast leaves the player at 8.
        for (int i = 0; i < 150 && bomb != null; i++)
        {
            Do("wait 0.02");
            hitbox |= bomb.hitbox.activeSelf;
        }
        Assert.True(hitbox && bomb == null);
        Assert.Equal(8, health.healths[1]);

        // The next bomb must become the seeker of the pathfinder named A* (Bomb).
        anims.BombActive();
        Do("wait 0.1");
        Assert.Same(Object.FindObjectOfType<Bomb>().transform, GameObject.Find("A* (Bomb)").GetComponent<Pathfinding>().seeker);
    }

    [Fact]
    public void BombGoesBackToSeekingWhenThePlayerLeavesBeforeItExplodes()
    {
        anims.BombActive();
        var bomb = Object.FindObjectOfType<Bomb>();
        // 0.06 s near the player sets stateActive[1]. Moving the player to -15 before any blast
        // returns the bomb to seeking without exploding.
        PlacePlayer(bomb.transform.position.x + 2.5f);
        Do("wait 0.06");
        Assert.True(bomb.stateActive[1]);
        PlacePlayer(-15);
        Do("wait 0.1");
        Assert.True(bomb.stateActive[0] && !bomb.stateActive[1] && !bomb.exploding);
    }

    [Fact]
    public void PathGoesAroundBlockedNodesFromAfterTheStartToTheTargetAndStaysWhenUnreachable()
    {
        // The boss is at (10, -3), the player 2 higher and the grid moved to (2, 1). The path must
        // have more than two walkable nodes, start at a neighbour of the boss's node rather than
        // that node, and end on the player's node within 1 unit of the player.
        PlacePlayer(10, -1);
        boss.transform.position = new Vector3(10, -3);
        var grid = boss.gridScript;
        grid.transform.position = new Vector3(2, 1);
        Do("wait 0.1");
        var path = grid.path;
        var start = grid.NodeFromWorldPoint(boss.transform.position);
        Assert.True(path.Count > 2 && path.All(node => node.walkable));
        Assert.Contains(path[0], grid.GetNeighbours(start));
        Assert.Same(grid.NodeFromWorldPoint(player.transform.position), path[path.Count - 1]);
        Assert.True(Vector3.Distance(player.transform.position, path[path.Count - 1].worldPosition) < 1);

        // Targeting the platform, which the path cannot reach, must leave the same path object in
        // place.
        GameObject.Find("A*").GetComponent<Pathfinding>().target = GameObject.Find("Platform").transform;
        Do("wait 0.1");
        Assert.Same(path, grid.path);
    }

    [Fact]
    public void BoidHeadsForGoalsOneAfterAnother()
    {
        var agent = Object.FindObjectOfType<BoidControl>().agent1.transform;
        var goals = GameObject.FindGameObjectsWithTag("Goal");
        var reached = new HashSet<GameObject>();
        // Within 2000 steps, each move must be under 1e-5 or bring the agent nearer to some goal
        // by almost the whole distance moved, with 1e-4 of slack. For example, a step of 0.1 must
        // cut that distance by more than 0.0999. A goal counts as reached within 0.5, and two must
        // be reached.
        for (int i = 0; i < 2000 && reached.Count < 2; i++)
        {
            var before = agent.position;
            Do("wait 0.02");
            float moved = Vector3.Distance(before, agent.position);
            Assert.True(moved < 1e-5f || goals.Any(g => Vector3.Distance(before, g.transform.position) - Vector3.Distance(agent.position, g.transform.position) > moved - 1e-4f));
            reached.UnionWith(goals.Where(g => Vector3.Distance(agent.position, g.transform.position) <= 0.5f));
        }
        Assert.Equal(2, reached.Count);
    }

    [Fact]
    public void FireRemovesItselfAfterTwelveSeconds()
    {
        // The fire still exists after 11.9 s and is gone by 12.1 s.
        anims.FireActive();
        var fire = Object.FindObjectOfType<FireDestroy>();
        Do("wait 11.9");
        Assert.True(fire != null);
        Do("wait 0.2");
        Assert.True(fire == null);
    }
}
