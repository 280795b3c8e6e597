/*
 * Tests SampleScene by driving it through Engine.Execute commands and reading Data, components and
 * tilemaps by name. The constructor empties Data.GoList and runs one wait step, so each test
 * starts with no placed objects listed. The Shot helper spawns a bullet directly on a target; the
 * tests then check its effect after one wait.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class SeaTests : SceneTest
{
    public SeaTests() : base("SampleScene")
    {
        // Unity's Destroy is deferred and leaves list entries in place, so the list is also
        // cleared by hand.
        foreach (GameObject placed in Data.GoList)
            UnityEngine.Object.Destroy(placed);
        Data.GoList.Clear();
        Engine.Execute("wait");
    }

    private static EndlessRandom Endles => Get<EndlessRandom>("EndlessRandom");

    /// <summary>
    /// A null owner falls back to the bullet itself. Player shots here pass (target, false, Ship)
    /// and enemy shots pass (target, true, null).
    /// </summary>
    private static Bullet Shot(GameObject target, bool enemyFire, GameObject goSelf)
    {
        Bullet bullet = UnityEngine.Object.Instantiate(Get<Spiel>("Spiel").bullet).GetComponent<Bullet>();
        bullet.transform.position = target.transform.position;
        bullet.enemyFire = enemyFire;
        bullet.goSelf = goSelf ?? bullet.gameObject;
        return bullet;
    }

    [Fact]
    public void RightAndLeftTurnUpSailsAlongTheHeadingAndTheCameraFollows()
    {
        // Right 10 reads -5 degrees and a following Left 20 reads +5, so each command unit turns
        // half a degree.
        Engine.Execute("Right 10");
        Assert.Equal(-5, Ship.transform.rotation.eulerAngles.z, 3);
        Engine.Execute("Left 20");
        Assert.Equal(5, Ship.transform.rotation.eulerAngles.z, 3);

        Engine.Execute("Up 50");
        Engine.Execute("wait 2");

        Vector3 p = Ship.transform.position;
        // The expected values assume a start at (2, 1) and 3 units sailed on a 5 degree heading,
        // where positive z tilts the bow toward negative x.
        Assert.Equal(2 - 3 * System.MathF.Sin(5 * Mathf.Deg2Rad), p.x, 3);
        Assert.Equal(1 + 3 * System.MathF.Cos(5 * Mathf.Deg2Rad), p.y, 3);
        Transform cam = Engine.Find("Main Camera").transform;
        Assert.Equal(p.x, cam.position.x, 3);
        Assert.Equal(p.y, cam.position.y, 3);
        Assert.Equal(-10, cam.position.z, 3);
        Assert.Equal(5, cam.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void BroadsidesFireThreeBulletsAndLockTheSide()
    {
        Engine.Execute("Fire1");
        Engine.Execute("wait");

        // Fire1 fires left: every ball must move faster than 9 units toward negative x.
        Collider2D[] kugeln = Near("Kugel(Clone)");
        Assert.Equal(3, kugeln.Length);
        Assert.All(kugeln, k => Assert.Equal("K3", k.GetComponent<SpriteRenderer>().sprite.name));
        Assert.All(kugeln, k => Assert.Equal(21, k.GetComponent<Bullet>().ttl));
        Assert.All(kugeln, k => Assert.True(k.GetComponent<Rigidbody2D>().velocity.x < -9));
        // The left slider at 100 is the lock on that side.
        Assert.Equal(100, Get<Slider>("slShotLeft").value);
        // A ttl of 21 means the balls survive 20 wait steps and are gone after the 21st.
        Engine.Execute("wait 20");
        Assert.Equal(3, Near("Kugel(Clone)").Length);
        Engine.Execute("wait 1");
        Assert.Empty(Near("Kugel(Clone)"));

        Engine.Execute("Fire2 110");
        Assert.Equal(0, Get<Slider>("slShotRight").value);
        Assert.Empty(Near("Kugel(Clone)"));
    }

    [Fact]
    public void BonusShotsLockOneStepAndEachBroadsideUsesOne()
    {
        // With two bonus shots, Fire1 leaves the left slider at 1 instead of 100 and uses up one
        // bonus shot.
        Data.ExtraSchuss = 2;

        Engine.Execute("Fire1");
        Engine.Execute("wait");

        Assert.Equal(1, Get<Slider>("slShotLeft").value);
        Assert.Equal(1, Data.ExtraSchuss);
        Assert.Equal(3, Near("Kugel(Clone)").Length);
    }

    [Fact]
    public void TheSeaFillsAroundStartPosAndMovesWithTheShip()
    {
        Tilemap boden = Get<Tilemap>("Boden");
        // 1600 tiles form a 40 by 40 block; x runs from -18 to 21 and y from -19 to 20.
        Assert.Equal(1600, boden.tileCount);
        Assert.NotNull(boden.GetTile(new Vector3Int(-18, -19, 0)));
        Assert.NotNull(boden.GetTile(new Vector3Int(21, 20, 0)));
        Assert.True(Get<Tilemap>("Kolidier").tileCount > 0);

        Ship.transform.position = new Vector3(8, 1, 0);
        Engine.Execute("wait");

        Assert.Equal(1600, boden.tileCount);
        // After the ship moves to x = 8, the block spans x from -13 to 26. It has shifted five
        // columns and still holds 1600 tiles.
        Assert.NotNull(boden.GetTile(new Vector3Int(26, 1, 0)));
        Assert.Null(boden.GetTile(new Vector3Int(-14, 1, 0)));
        Assert.NotNull(boden.GetTile(new Vector3Int(-13, 1, 0)));
    }

    [Fact]
    public void EnemiesFurtherThan21AreRemoved()
    {
        // At 20 units the enemy is kept and at 22 it is removed, which brackets the 21-unit limit.
        GameObject near = Place(Endles.goEnemy1, 20, 0);
        GameObject far = Place(Endles.goEnemy1, 22, 0);

        Engine.Execute("wait");

        Assert.Contains(near, Data.GoList);
        Assert.DoesNotContain(far, Data.GoList);
        Assert.False(Engine.Contains(far));
    }

    [Fact]
    public void AnEnemyTurnsToTheShipFiresThenSailsToWithin3()
    {
        GameObject brigg = Place(Endles.goEnemy1, -5, 0);

        Engine.Execute("wait 250");
        // The enemy starts 5 units to the left. After 250 steps it must face within 6 degrees of
        // -90, with its first shot coming on the next step.
        Assert.InRange(brigg.transform.rotation.eulerAngles.z, -96, -84);
        Assert.Empty(Near("Kugel(Clone)"));
        Engine.Execute("wait");
        Assert.Single(Near("Kugel(Clone)"));

        Engine.Execute("wait 100");
        Vector3 stop = brigg.transform.position;
        // The enemy stops between 2.9 and 3 units from the ship, and its x must not change over
        // the next 50 steps.
        Assert.InRange(Vector3.Distance(stop, Ship.transform.position), 2.9f, 3);
        Engine.Execute("wait 50");
        Assert.Equal(stop.x, brigg.transform.position.x, 3);
    }

    [Fact]
    public void SunkEnemiesCountForTheirType()
    {
        GameObject brigg = Place(Endles.goEnemy1, -2, 0);
        // With 1 hp the brigg sinks to the left broadside. Each sinking adds one point, so the
        // three enemy types bring Points to 3.
        brigg.GetComponent<RoboPrefab>().hp = 1;

        Engine.Execute("Fire1");
        Engine.Execute("wait 10");

        Assert.Equal(1, Data.Points);
        Assert.Equal(1, Data.Schiff1);
        Assert.DoesNotContain(brigg, Data.GoList);
        Assert.False(Engine.Contains(brigg));
        foreach (GameObject prefab in new[] { Endles.goEnemy2, Endles.goEnemy3 })
        {
            GameObject enemy = Place(prefab, 0, 5);
            enemy.GetComponent<RoboPrefab>().hp = 1;
            Shot(enemy, false, Ship);
            Engine.Execute("wait");
        }
        Assert.Equal(3, Data.Points);
        Assert.Equal(1, Data.Schiff2);
        Assert.Equal(1, Data.Schiff3);
    }

    [Fact]
    public void EnemyBulletsSpareEnemiesAndTheShipsOwnSpareTheShip()
    {
        GameObject brigg = Place(Endles.goEnemy1, 0, 5);

        Shot(brigg, true, null);
        Shot(Ship, false, Ship);
        Engine.Execute("wait");

        // Both shots land without effect: the brigg keeps 3 hp and the ship keeps 100.
        Assert.Equal(3, brigg.GetComponent<RoboPrefab>().hp);
        Assert.Equal(100, Data.Hp);
    }

    [Fact]
    public void SinkingsLeaveGoldNowAndThen()
    {
        for (int i = 0; i < 300; i++)
        {
            GameObject enemy = Place(Endles.goEnemy1, 0, 5);
            enemy.GetComponent<RoboPrefab>().hp = 1;
            Shot(enemy, false, Ship);
            Engine.Execute("wait");
        }

        // After 300 sinkings only gold drops may remain listed. There must be between 1 and 40 of
        // them, so some but few sinkings drop gold.
        Assert.Equal(300, Data.Points);
        Assert.All(Data.GoList, g => Assert.Contains(g.name, new[] { "GoldHerz(Clone)", "GoldKugel(Clone)" }));
        Assert.InRange(Data.GoList.Count, 1, 40);
    }

    [Fact]
    public void EnemyBulletsDamageTheShipUntilTheLostScene()
    {
        Shot(Ship, true, null);
        Engine.Execute("wait");
        // One enemy hit costs 1 HP, and a hit at 1 HP switches the scene to "Lost".
        Assert.Equal(99, Data.Hp);

        Data.Hp = 1;
        Shot(Ship, true, null);
        Engine.Execute("wait");
        Assert.Equal("Lost", Engine.scene);
    }

    [Fact]
    public void PickupsHealToAtMost100AndGiveBonusShots()
    {
        Data.Hp = 90;
        // The heart is placed on the ship itself; at 90 HP it heals to 100, not beyond.
        GameObject herz = Place(Get<Spiel>("Spiel").bullet.GetComponent<Bullet>().goGoldHerz, 0, 0);
        Engine.Execute("wait");
        Assert.Equal(100, Data.Hp);
        Assert.False(Engine.Contains(herz));

        Place(Get<Spiel>("Spiel").bullet.GetComponent<Bullet>().goGoldKugel, 0, 0);
        Engine.Execute("wait 51");
        // The gold ball gives 10 bonus shots, shows the bonus icon and count, and leaves
        // Data.GoList empty.
        Assert.Equal(10, Data.ExtraSchuss);
        Assert.NotNull(Engine.Find("ImgGKugel"));
        Assert.Equal("10", Get<TMP_Text>("TxtGKugel").text);
        Assert.Empty(Data.GoList);
    }

    [Fact]
    public void LevelAndHudFollowPointsAndHp()
    {
        Data.Points = 37;
        Data.Hp = 70;

        Engine.Execute("wait 51");

        // 37 points must show as level 4 in txt2 and as "37" in txt, and 70 HP must set the life
        // slider to 70.
        Assert.Equal("4", Get<TMP_Text>("txt2").text);
        Assert.Equal("37", Get<TMP_Text>("txt").text);
        Assert.Equal(70, Get<Slider>("slLeben").value);
    }
}
