/*
 * Drives an enemy. While shoot1 or shoot2 is set, Update looks for a collider whose name starts
 * with "Ship" in a square around firePoint, turns goMove toward it, flags movement and a pending
 * shot, and halts within 3 units. FixedUpdate pushes goMove forward while it is moving and active,
 * and fires a bullet at most once per shot cycle. hp and trop are changed by Bullet, which calls
 * Die on a kill.
 */
using UnityEngine;

public class RoboPrefab : MonoBehaviour
{
    public GameObject goMove;
    public bool shoot1;
    public bool shoot2;
    public bool move;
    public bool isActive;
    public Transform firePoint;
    public GameObject bullet;
    public int Typ;
    public float bulletForce = 50;
    public int hp = 100;
    public float moveSpeed = 2f;
    public int shotFrequenz = 250;

    /// <summary>
    /// Half the side of the search square in world units: the square is 20 by 20, centred on
    /// firePoint.
    /// </summary>
    int range = 10;
    bool shootNow = false;
    Vector3 moveDir;
    public int posX;
    public int posY;
    /// <summary>
    /// Physics steps since the last shot window.
    /// </summary>
    int count;
    /// <summary>
    /// Set by Bullet when hp first reaches zero, so later hits are ignored.
    /// </summary>
    public bool trop; 
    private void Start()
    {
    }

    private void Update()
    {
        if (shoot1 || shoot2)
        {
            var fireX = firePoint.position.x;
            var fireY = firePoint.position.y;
            Vector3 GreaterCorner = new Vector3(fireX + range, fireY + range, 0f);
            Vector3 SmallerCorner = new Vector3(fireX - range, fireY - range, 0f);
            Collider2D[] colliders = Physics2D.OverlapAreaAll(GreaterCorner, SmallerCorner);
            Transform enemy = null;
            foreach (Collider2D c in colliders)
            {
                // Only the first matching collider in the returned array is used; the break below
                // ends the scan.
                if (c.name.StartsWith("Ship"))
                {
                    var rb = goMove.GetComponent<Rigidbody2D>();
                    enemy = c.transform;

                    Vector2 aimDirection = enemy.position - goMove.transform.position;
                    // Atan2 gives the world angle to the target, with 0 pointing right.
                    // Subtracting 90 makes 0 mean goMove's local up axis, which FixedUpdate moves
                    // along, and subtracting rb.rotation leaves the turn still needed. Example: a
                    // target straight right with rotation 0 gives -90, so the robot turns
                    // clockwise.
                    float aimAngle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg - 90f -
                                     rb.rotation;

                    // Within ±6 degrees no turn is made; otherwise the robot turns at 35 degrees
                    // per second, scaled by frame time.
                    if (aimAngle > 6f)
                    {
                        goMove.transform.Rotate(0f, 0f, 35 * Time.deltaTime);
                    }
                    else if (aimAngle < -6f)
                    {
                        goMove.transform.Rotate(0f, 0f, -35 * Time.deltaTime);
                    }

                    // shootNow stays set until the next shot window uses it, so losing sight of
                    // the ship does not cancel a pending shot.
                    shootNow = true;
                    move = true;
                    break;
                }
            }

            if (enemy != null)
            {
                // Distance is measured from this object, not from goMove. Within 3 units movement
                // stops and the rigidbody's velocity is zeroed, until a later Update sets move
                // again.
                if (Vector3.Distance(enemy.position, transform.position) < 3)
                {
                    move = false;
                    goMove.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                }

                if (move)
                {
                    moveDir = (enemy.position - transform.position).normalized;
                }
            }

        }
    }

    private void FixedUpdate()
    {
        if (move && isActive)
        {
            // Moves along goMove's local up; inside FixedUpdate, Time.deltaTime returns the fixed
            // step. isActive turns true only when a shot is fired here, so a robot that starts
            // inactive begins moving after its first shot.
            goMove.transform.Translate(Vector2.up * moveSpeed * Time.deltaTime);
        }

        // count runs from 0 up to shotFrequenz, so a shot window opens every shotFrequenz + 1
        // steps (251 by default), and a window with no pending shot is spent anyway.
        if (count < shotFrequenz)
        {
            count++;
            return;
        }

        count = 0;
        if (shootNow)
        {
            if (shoot1 || shoot2)
            {
                shootNow = false;
                isActive = true;
                Shoot();
            }
        }
    }

    public void Die()
    {
        Destroy(gameObject);
    }

    bool Shoot()
    {
        GameObject bull = Instantiate(bullet, firePoint.position, firePoint.rotation);
        Rigidbody2D rb = bull.GetComponent<Rigidbody2D>();
        Bullet bulletObj = bull.GetComponent<Bullet>();
        // enemyFire stops the bullet from hurting robots, and goSelf makes it ignore contact with
        // this object.
        bulletObj.enemyFire = true;
        bulletObj.goSelf = gameObject;
        // Impulse applies the whole force at once along firePoint's up axis.
        rb.AddForce(firePoint.up * bulletForce, ForceMode2D.Impulse);
        return true;
    }
}
