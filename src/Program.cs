/*
 * Builds the Menu, SampleScene and Lost scenes in code, creating GameObjects and components and
 * filling their public fields, then runs them from console text commands. Engine.Load calls a
 * builder after clearing the previous objects, so each one starts from an empty scene. The bullet,
 * the two pickups and the three enemies are built once and handed to Engine.Prefab, which removes
 * them from the running set, so only copies made by Instantiate move, update and collide.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

// The start: builds the scenes that Unity would load, wired as the inspector would, and runs them on typed commands.
public static class Program
{
    public static void Main()
    {
        // Must come before Run: Engine.Load looks the scene name up in a dictionary, which throws
        // for a name that was never added.
        Register();
        Engine.Run("Menu", Console.In, Console.Out);
    }

    public static void Register()
    {
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("SampleScene", BuildSampleScene);
        Engine.AddScene("Lost", BuildLost);
    }

    private static void BuildMenu()
    {
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        menu.btStart = Make<Button>("btStart");
        menu.btEnde = Make<Button>("btEnde");
        menu.btBest = Make<Button>("btBest");
        // Created inactive, so Engine.Find, click commands and the screen ignore it until
        // something sets it active.
        menu.btBack = Make<Button>("btBack", false);
        menu.txtBest = Make<TMP_Text>("txtBest", false);
        menu.txtTitel = Make<TMP_Text>("txtTitel");
        menu.image = Make<Image>("image");
    }

    private static void BuildLost()
    {
        Ende ende = new GameObject("Ende").AddComponent<Ende>();
        ende.txt = Make<TMP_Text>("txt");
        ende.btBack = Make<Button>("btBack");
        ende.btBack2 = Make<Button>("btBack2", false);
        ende.btSec = Make<Button>("btSec");
        ende.txtRes = Make<TMP_Text>("txtRes");
        ende.txtSec = Make<TMP_Text>("txtSec", false);
        ende.image = Make<Image>("image");
        ende.imageSec = Make<Image>("imageSec", false);
    }

    private static void BuildSampleScene()
    {
        GameObject ship = new GameObject("Ship");
        ship.transform.position = new Vector3(2, 1, 0);
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<Collider2D>();
        // Three fire points per side at x -0.6 or 0.6; the angle turns their up vector sideways,
        // so at 90 degrees (0,1,0) becomes (-1,0,0) and at -90 it becomes (1,0,0), and they turn
        // with the ship because rotation adds the parent's angle.
        Transform firePointL1 = Child(ship, "firePointL1", -0.6f, -0.5f, 90);
        Transform firePointL2 = Child(ship, "firePointL2", -0.6f, 0, 90);
        Transform firePointL3 = Child(ship, "firePointL3", -0.6f, 0.5f, 90);
        Transform firePointR1 = Child(ship, "firePointR1", 0.6f, -0.5f, -90);
        Transform firePointR2 = Child(ship, "firePointR2", 0.6f, 0, -90);
        Transform firePointR3 = Child(ship, "firePointR3", 0.6f, 0.5f, -90);

        GameObject mainCamera = new GameObject("Main Camera");
        Camera cam = mainCamera.AddComponent<Camera>();
        CameraFollow follow = mainCamera.AddComponent<CameraFollow>();
        follow.target = ship.transform;
        follow.offset = new Vector3(0, 0, -10);
        // Places the camera at (2,1,-10); the screen measures collider distance to it in x and y
        // only, so z does not matter.
        mainCamera.transform.position = ship.transform.position + follow.offset;

        GameObject startPos = new GameObject("StartPos");
        startPos.transform.position = new Vector3(2, 1, 0);
        GameObject grid = new GameObject("Grid");
        // Child with a zero offset only parents each map under Grid; a Tilemap's name is its
        // object's name, which the screen prints with the tile count.
        Tilemap boden = Child(grid, "Boden", 0, 0, 0).gameObject.AddComponent<Tilemap>();
        Tilemap kolidier = Child(grid, "Kolidier", 0, 0, 0).gameObject.AddComponent<Tilemap>();
        Tilemap extra = Child(grid, "Extra", 0, 0, 0).gameObject.AddComponent<Tilemap>();

        GameObject goldHerz = Pickup("GoldHerz", 20, 0);
        GameObject goldKugel = Pickup("GoldKugel", 0, 10);
        GameObject kugel = new GameObject("Kugel");
        Bullet bullet = kugel.AddComponent<Bullet>();
        bullet.goGoldHerz = goldHerz;
        bullet.goGoldKugel = goldKugel;
        kugel.AddComponent<Rigidbody2D>();
        kugel.AddComponent<Collider2D>().radius = 0.1f;
        kugel.AddComponent<SpriteRenderer>();
        // Clone only rewrites references inside the copied tree, so bullet copies keep pointing at
        // the goldHerz and goldKugel templates.
        Engine.Prefab(kugel);
        GameObject brigg = Enemy("Brigg", 1, 3, kugel);
        GameObject fleute = Enemy("Fleute", 2, 6, kugel);
        GameObject korvette = Enemy("Korvette", 3, 10, kugel);

        TMP_Text txt = Make<TMP_Text>("txt");
        TMP_Text txt2 = Make<TMP_Text>("txt2");
        Slider slLeben = Make<Slider>("slLeben");
        Slider slShotLeft = Make<Slider>("slShotLeft");
        Slider slShotRight = Make<Slider>("slShotRight");
        Image imgGKugel = Make<Image>("ImgGKugel");
        TMP_Text txtGKugel = Make<TMP_Text>("TxtGKugel");

        Spiel spiel = new GameObject("Spiel").AddComponent<Spiel>();
        EndlessRandom endles = new GameObject("EndlessRandom").AddComponent<EndlessRandom>();
        spiel.cam = cam;
        spiel.goShip = ship;
        spiel.firePointL1 = firePointL1;
        spiel.firePointL2 = firePointL2;
        spiel.firePointL3 = firePointL3;
        spiel.firePointR1 = firePointR1;
        spiel.firePointR2 = firePointR2;
        spiel.firePointR3 = firePointR3;
        spiel.bullet = kugel;
        spiel.txt = txt;
        spiel.txt2 = txt2;
        spiel.slLeben = slLeben;
        spiel.slShotLeft = slShotLeft;
        spiel.slShotRight = slShotRight;
        spiel.ImgGKugel = imgGKugel;
        spiel.TxtGKugel = txtGKugel;
        spiel.endles = endles;

        endles.goShip = ship;
        endles.StartPos = startPos;
        // Gives each public TileBase field of EndlessRandom its own non-null tile named after the
        // field; a null tile would make Tilemap.SetTile remove the cell instead of storing it.
        foreach (var field in typeof(EndlessRandom).GetFields())
        {
            if (field.FieldType == typeof(TileBase))
                field.SetValue(endles, new TileBase { name = field.Name });
        }
        endles.tilmapBoden = boden;
        endles.tilmapKolidier = kolidier;
        endles.tilmapExtra = extra;
        endles.goEnemy1 = brigg;
        endles.goEnemy2 = fleute;
        endles.goEnemy3 = korvette;
    }

    private static T Make<T>(string name, bool active = true) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// The parent is set before the rotation because the rotation setter subtracts the parent's
    /// angle, so angle is a world angle; under an unrotated parent it becomes the local angle
    /// unchanged.
    /// </summary>
    private static Transform Child(GameObject parent, string name, float x, float y, float angle)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, y, 0);
        child.rotation = Quaternion.Euler(0, 0, angle);
        return child;
    }

    /// <summary>
    /// A trigger collider, so touching it sends OnTriggerEnter2D to both sides instead of
    /// OnCollisionEnter2D.
    /// </summary>
    private static GameObject Pickup(string name, int leben, int schussExtra)
    {
        GameObject gold = new GameObject(name);
        PickUp pickUp = gold.AddComponent<PickUp>();
        pickUp.Leben = leben;
        pickUp.SchussExtra = schussExtra;
        gold.AddComponent<Collider2D>().isTrigger = true;
        Engine.Prefab(gold);
        return gold;
    }

    private static GameObject Enemy(string name, int typ, int hp, GameObject kugel)
    {
        GameObject enemy = new GameObject(name);
        RoboPrefab robo = enemy.AddComponent<RoboPrefab>();
        robo.Typ = typ;
        robo.hp = hp;
        robo.shoot1 = true;
        robo.goMove = enemy;
        // goMove and firePoint lie inside the enemy's own tree, so each Instantiate copy gets its
        // own; bullet is outside it and stays the shared template.
        robo.firePoint = Child(enemy, "firePoint", 0, 0.6f, 0);
        robo.bullet = kugel;
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Collider2D>();
        Engine.Prefab(enemy);
        return enemy;
    }
}
