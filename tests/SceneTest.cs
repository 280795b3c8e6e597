/*
 * Base class for scene tests that share process-wide state, which is why the assembly turns off
 * parallel test runs. Its constructor moves the process into a fresh temporary folder, calls
 * Data.ReSetData, clears Engine.quit, calls Program.Register and loads the named scene. The
 * helpers find objects by name and place prefab copies relative to the ship.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest(string scene)
    {
        // A GUID-named folder becomes the working directory, so relative paths used during a test
        // resolve somewhere no earlier test has used.
        string folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Data.ReSetData();
        Engine.quit = false;
        Program.Register();
        Engine.Load(scene);
    }

    protected static T Get<T>(string name)
    {
        return Engine.Find(name).GetComponent<T>();
    }

    protected static GameObject Ship => Engine.Find("Ship");

    protected static GameObject Place(GameObject prefab, float dx, float dy)
    {
        GameObject placed = UnityEngine.Object.Instantiate(prefab);
        placed.transform.position = Ship.transform.position + new Vector3(dx, dy, 0);
        // Adding the copy to Data.GoList lets tests check whether the game later removed it.
        Data.GoList.Add(placed);
        return placed;
    }

    protected static Collider2D[] Near(string name)
    {
        Vector3 p = Ship.transform.position;
        // Takes a 20 by 20 square centred on the ship and keeps exact name matches, such as
        // "Kugel(Clone)" for spawned bullets.
        return Physics2D.OverlapAreaAll(new Vector2(p.x - 10, p.y - 10), new Vector2(p.x + 10, p.y + 10))
            .Where(c => c.name == name).ToArray();
    }
}
