/*
 * Handles a projectile's first contact with anything other than goSelf, and otherwise lets it
 * expire after ttl physics steps. A hit on a collider whose name starts with "Ship" subtracts
 * schaden from the shared Data.Hp whatever enemyFire says, and loads the "Lost" scene once Hp is
 * zero or below. A hit on a RoboPrefab counts only for fire not marked enemyFire. A kill bumps the
 * per-type counter and Points, drops the robot from Data.GoList, may spawn a pickup at its spot
 * and then destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bullet : MonoBehaviour
{
    private readonly System.Random zufall = new System.Random();
    public GameObject goSelf;
    public bool enemyFire = false;
    /// <summary>
    /// Counted down once per FixedUpdate, so the default 7 gives a lifetime of seven physics steps.
    /// </summary>
    public int ttl = 7;
    public int schaden = 1;
    public GameObject goGoldHerz;
    public GameObject goGoldKugel;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // goSelf is the shooter set by RoboPrefab.Shoot; when it is unset nothing matches, and
        // every contact counts as a hit.
        if (goSelf != collision.gameObject)
        {
            // Destroy is deferred to the end of the frame, so the damage handling below still
            // runs; any contact that passes the check above, even scenery, removes the bullet.
            Destroy(gameObject);
            if (collision.collider.name.StartsWith("Ship"))
            {
                Data.Hp -= schaden;
                if (Data.Hp <= 0)
                {
                    SceneManager.LoadScene("Lost");
                    return;
                }
            }
            else
            {
                RoboPrefab robo = collision.collider.GetComponent<RoboPrefab>();
                if (robo != null)
                {
                    if (enemyFire) return;
                    // trop marks a robot already brought to zero hp, so a second bullet landing
                    // before the robot's Destroy takes effect neither deals damage nor counts the
                    // kill again.
                    if (robo.trop) return;
                    robo.hp -= schaden;
                    if (robo.hp <= 0)
                    {
                        robo.trop = true;
                        if (robo.Typ == 1)
                            Data.Schiff1++;
                        else if (robo.Typ == 2)
                            Data.Schiff2++;
                        else if (robo.Typ == 3)
                            Data.Schiff3++;
                        // Taking the robot out of the list here keeps EndlessRandom.FixedUpdate
                        // from reading it after Die destroys it.
                        Data.GoList.Remove(robo.gameObject);
                        Data.Points++;

                        // Next(1, 46) returns 1 to 45, so a heart drops with chance 1/45, a ball
                        // with 1/45, and nothing otherwise.
                        int gewinn = zufall.Next(1, 46);
                        if (gewinn == 1)
                            CreateObject(robo.transform.position, goGoldHerz);
                        else if(gewinn == 2)
                            CreateObject(robo.transform.position, goGoldKugel);

                        robo.Die();
                    }
                }
            }
        }
    }

    private void CreateObject(Vector3 pos, GameObject gCreate)
    {
        // The drop has no parent, so localPosition is its world position; it is listed in
        // Data.GoList so PickUp can remove it again when collected.
        GameObject goNeu = Instantiate(gCreate);
        goNeu.transform.localPosition = pos;
        Data.GoList.Add(goNeu);
    }

    private void FixedUpdate()
    {
        ttl--;
        if (ttl <= 0)
        {
            Destroy(gameObject);
        }
    }
}
