/*
 * Checks the arcade field: how the quads are numbered, which quad the player is in, how enemy
 * waves come in, how enemies chase, and how fireballs and experience work. Each test gets a fresh
 * run through the base constructor. This constructor then starts the program, runs "GoField" and
 * looks up the manager and player by object name. Tests move time forward with "wait" commands and
 * read the scene back. Place clears the first wave and adds one enemy that stays still, so a shot
 * can be checked against a single known target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FieldTests : Game
{
    readonly GameManagerArcade manager;
    readonly PlayerArcade player;

    public FieldTests()
    {
        Program.Start();
        Program.Run("GoField");
        // GameObject.Find returns null when no object has that name, so GetComponent would throw
        // here before any test runs.
        manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();
        player = GameObject.Find("Player").GetComponent<PlayerArcade>();
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects by default, so enemies disabled by
    /// PutAwayTheFirstWave are no longer counted.
    /// </summary>
    static EnemyArcade[] Enemies() => Object.FindObjectsOfType<EnemyArcade>();

    // The first wave, from any edge, is put away before it enters a quad: nothing stands round the player.
    static void PutAwayTheFirstWave()
    {
        foreach (EnemyArcade each in Enemies())
        {
            each.gameObject.SetActive(false);
        }
    }

    // One enemy alone on the field; it stays in the quad where it is put.
    EnemyArcade Place(int x, int y)
    {
        PutAwayTheFirstWave();
        EnemyArcade enemy = Object.Instantiate(manager.enemyBasic, new Vector3(x, y, -1), Quaternion.identity).GetComponent<EnemyArcade>();
        // Setting speed to zero keeps the enemy in the quad where it was spawned, so the test
        // knows which quad's listEnemy it belongs to.
        enemy.speed = 0;
        return enemy;
    }

    [Fact]
    public void TheQuadsAreNumberedAndEachOneThePlayerEntersSetsItsPlace()
    {
        // The 81 quads form a 9 by 9 grid: list index i is column i % 9, row i / 9, so index 40 is
        // (4, 4) and index 13 is (4, 1).
        for (int i = 0; i < 81; i++)
        {
            Assert.Same(manager.miniQuadList[i], manager.miniQuad[i % 9, i / 9]);
            Assert.Equal((i % 9, i / 9), (manager.miniQuad[i % 9, i / 9].GetComponent<MiniQuad>().x, manager.miniQuad[i % 9, i / 9].GetComponent<MiniQuad>().y));
        }

        PutAwayTheFirstWave();
        // The click must bring the player to (0, 4) within one second, and the log line and the
        // manager's x and y must agree on that quad.
        Program.Run("click 528 540");
        Assert.Contains("player (0.00, 4.00, 0.00) quad (0, 4)", Program.Run("wait 1"));
        Assert.Equal((0, 4), (manager.x, manager.y));
    }

    [Fact]
    public void WavesComeOnOneEdgeOfTheQuadsRoundThePlayerAndGrow()
    {
        player.inUI = true;

        Assert.Equal(5, Enemies().Length);

        List<int> counts = new List<int>();
        // These waits add up to 14, 21, 35, 48, 59 and 67 seconds; the count grows by 5 per wave
        // and by 6 from the fifth.
        foreach (string wait in new[] { "wait 14", "wait 7", "wait 14", "wait 13", "wait 11", "wait 8" })
        {
            Program.Run(wait);
            counts.Add(Enemies().Length);
        }
        Assert.Equal(new[] { 5, 10, 15, 20, 26, 32 }, counts);

        // New runs: each first wave keeps to one edge, and each of the four edges has its turn.
        bool[] seen = new bool[4];
        // An entry is true when every enemy has y == 1, x == 7, y == 7 or x == 1. The loop stops
        // as soon as all four have been seen, with a limit of 200 restarts.
        for (int run = 0; run < 200 && !seen.All(side => side); run++)
        {
            Program.Start();
            Program.Run("GoField");
            EnemyArcade[] wave = Enemies();
            bool[] on = { wave.All(e => e.transform.position.y == 1), wave.All(e => e.transform.position.x == 7), wave.All(e => e.transform.position.y == 7), wave.All(e => e.transform.position.x == 1) };
            Assert.Contains(true, on);
            for (int side = 0; side < 4; side++)
            {
                seen[side] |= on[side];
            }
        }
        Assert.All(seen, Assert.True);
    }

    [Fact]
    public void EnemiesAreHeldByTheLastQuadTheyEnteredAndChaseThePlayerOnlyWhenNear()
    {
        player.inUI = true;
        Program.Run("wait 0.01");
        EnemyArcade enemy = Enemies()[0];
        Vector3 start = enemy.transform.position;
        Assert.False(enemy.accurateFollow);

        // The player is moved away, yet after 0.05 s the enemy is still heading for (4, 4). The
        // unit vectors must match within 0.001, so it is not following the player yet.
        player.transform.position = new Vector3(4, 0, 0);
        Program.Run("wait 0.05");
        Assert.True(Vector3.Distance((new Vector3(4, 4, 0) - start).normalized, (enemy.transform.position - start).normalized) < 0.001f);

        Program.Run("wait 5");
        List<MiniQuad> quads = manager.miniQuadList.Select(q => q.GetComponent<MiniQuad>()).ToList();
        foreach (EnemyArcade each in Enemies())
        {
            // Each enemy must appear in exactly one quad's listEnemy, and that quad must be its
            // own miniQuad.
            Assert.Equal(new[] { each.miniQuad }, quads.Where(q => q.listEnemy.Contains(each)));
        }
        Assert.True(enemy.accurateFollow);
        Assert.True(Vector3.Distance(enemy.transform.position, player.transform.position) < 0.5f);
    }

    [Theory]
    [InlineData(4, 4, 5, 5)]
    [InlineData(8, 8, 7, 7)]
    [InlineData(0, 4, 1, 5)]
    public void ThePlayerShootsAFireBallThatKillsTheNearestEnemyRoundIt(int x, int y, int enemyX, int enemyY)
    {
        player.transform.position = new Vector3(x, y, 0);
        EnemyArcade enemy = Place(enemyX, enemyY);

        Assert.True(WaitFor(() => Object.FindObjectsOfType<FireBallArcade>().Length == 1, 0.5f));
        Transform fireBall = Object.FindObjectsOfType<FireBallArcade>()[0].transform;
        Program.Run("wait 0.01");
        // Expected rotation is the angle to the enemy plus 180: from (4, 4) to (5, 5) gives 45 +
        // 180 = 225, and from (8, 8) to (7, 7) gives -135 + 180 = 45.
        Assert.Equal(Mathf.Atan2(enemyY - y, enemyX - x) * Mathf.Rad2Deg + 180, fireBall.rotation.eulerAngles.z, 3);
        Assert.Equal(10 / 60f, Vector3.Distance(fireBall.position, player.transform.position), 3);

        // A destroyed Unity object compares equal to null, so this waits for the kill.
        Assert.True(WaitFor(() => enemy == null, 0.5f));
        Assert.DoesNotContain(enemy, manager.miniQuad[enemyX, enemyY].GetComponent<MiniQuad>().listEnemy);
        Assert.Equal("1", manager.textExp.text);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Program.Run("wait 0.25");
        Assert.Null(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void AnEnemyAlreadyMarkedDeadIsNotShotAgain()
    {
        EnemyArcade enemy = Place(5, 4);
        Program.Run("wait 0.01");
        // Once fictiveLife is zero, no fireball may be fired at the enemy in half a second, and it
        // must still exist.
        enemy.fictiveLife = 0;

        Program.Run("wait 0.5");
        Assert.Empty(Object.FindObjectsOfType<FireBallArcade>());
        Assert.True(enemy != null);
    }

    [Fact]
    public void KillsRaiseTheLevelWithinSeventySeconds()
    {
        Program.Run("wait 70");

        Assert.Equal("1", manager.textLevel.text);
        Assert.True(int.Parse(manager.textExp.text) < int.Parse(manager.textExpToLevelUp.text));
        // The threshold must be 20 plus a whole number of tens.
        Assert.Equal(0, (int.Parse(manager.textExpToLevelUp.text) - 20) % 10);
    }

    [Fact]
    public void ExpBelowTheThresholdDoesNotLevelUpAndAtItWrapsAndTheThresholdGrowsByTenAWave()
    {
        // 19 experience stays below 20. One more reaches it, so the level goes up, experience
        // wraps to 0 and the threshold becomes 30.
        manager.GiveExp(19);
        Assert.Equal(("0", "19", "20"), (manager.textLevel.text, manager.textExp.text, manager.textExpToLevelUp.text));

        manager.GiveExp(1);
        Assert.Equal(("1", "0", "30"), (manager.textLevel.text, manager.textExp.text, manager.textExpToLevelUp.text));
    }
}
