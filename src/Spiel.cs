/*
 * Moves and fires the player's ship. Update reads input each frame into the movement vector and
 * two fire flags, and FixedUpdate acts on them: it moves the ship, fires three-bullet volleys from
 * either side and counts down a cooldown for each side. Game state lives in Data, which Start
 * resets. UpdateUI copies points, level, health and extra shots to the UI after each bullet and on
 * every 51st physics step.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class Spiel : MonoBehaviour
{
    /// <summary>
    /// Written in Update and read in FixedUpdate, so each physics step uses the latest input.
    /// </summary>
    private Vector2 movement;
    public Camera cam;
    public GameObject goShip;
    public Transform firePointL1;
    public Transform firePointL2;
    public Transform firePointL3;
    public Transform firePointR1; 
    public Transform firePointR2; 
    public Transform firePointR3; 
    public GameObject bullet;
    public float bulletForce = 10f;
    public TMP_Text txt;
    public TMP_Text txt2;
    public Slider slLeben;
    public Slider slShotLeft;
    public Slider slShotRight;
    public Image ImgGKugel;
    public TMP_Text TxtGKugel;
    private bool shotL;
    private bool shotR;
    /// <summary>
    /// Physics steps left before the left side may fire again. 0 means ready, and the slider shows
    /// this value.
    /// </summary>
    private int ShotTimeL = 0;
    private int ShotTimeR = 0;
    private readonly float moveSpeed = 3f;
    /// <summary>
    /// Counts physics steps so the level and the UI refresh only periodically.
    /// </summary>
    private int count = 0;
    public EndlessRandom endles;

    // Start is called before the first frame update
    void Start()
    {
        Data.ReSetData();
        UpdateUI();
    }

    void Update()
    {
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        if (movement.x > 0)
        {
            // Turns at 25 degrees per second whatever the frame rate. Right input turns clockwise.
            goShip.transform.Rotate(0, 0, -25 * Time.deltaTime);
        }
        else if (movement.x < 0)
        {
            goShip.transform.Rotate(0, 0, 25 * Time.deltaTime);
        }

        if (Input.GetButtonDown("Fire1"))
        {
            // Stays set while the button is held, so a press made during cooldown fires once the
            // cooldown reaches 0 unless the button is released first.
            shotL = true;
        }
        else if (Input.GetButtonUp("Fire1"))
        {
            shotL = false;
        }
        if (Input.GetButtonDown("Fire2"))
        {
            shotR = true;
        }
        else if (Input.GetButtonUp("Fire2"))
        {
            shotR = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    private void FixedUpdate()
    {
        if (movement.y > 0)
        {
            // Only forward input moves the ship, and down input is ignored.
            goShip.transform.Translate(Vector2.up * moveSpeed * Time.deltaTime);
        }
        endles.ChangePos();
        if (shotL && ShotTimeL == 0)
        {
            // Cleared at once so a held button fires one volley rather than repeating.
            shotL = false;
            // Each extra shot is spent on one volley and leaves only a one-step cooldown. For
            // example, ExtraSchuss 2 gives two quick volleys, then the 100-step wait.
            if (Data.ExtraSchuss > 0)
            {
                ShotTimeL = 1;
                Data.ExtraSchuss--;
            }
            else
            {
                ShotTimeL = 100;
            }
            // Kugeln fliegen links aus dem Schiff
            Shoot(firePointL1);
            Shoot(firePointL2);
            Shoot(firePointL3);
            slShotLeft.value = ShotTimeL;
        }
        else if (ShotTimeL > 0)
        {
            ShotTimeL--;
            slShotLeft.value = ShotTimeL;
        }
        if (shotR && ShotTimeR == 0)
        {
            shotR = false;
            if (Data.ExtraSchuss > 0)
            {
                ShotTimeR = 1;
                Data.ExtraSchuss--;
            }
            else
            {
                ShotTimeR = 100;
            }
            // Kugeln fliegen rechts aus dem Schiff
            Shoot(firePointR1);
            Shoot(firePointR2);
            Shoot(firePointR3);
            // Schussanzeige
            slShotRight.value = ShotTimeR;
        }
        else if (ShotTimeR > 0)
        {
            ShotTimeR--;
            slShotRight.value = ShotTimeR;
        }
        // Returns here 50 times, so the code below runs on the 51st step.
        if (count < 50)
        {
            count++;
            return;
        }
        count = 0;
        if (Data.Level < 100)
        {
            // Uses integer division, so 37 points gives level 4. Once the level reaches 100, it is
            // no longer recomputed.
            Data.Level = (Data.Points / 10) + 1;
        }
        UpdateUI();
    }

    private void Shoot(Transform firePoint)
    {
        GameObject proj = Instantiate(bullet, firePoint.position, firePoint.rotation);
        Rigidbody2D rb = proj.GetComponent<Rigidbody2D>();
        proj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("K3");

        Bullet bul = proj.GetComponent<Bullet>();
        bul.enemyFire = false;
        bul.goSelf = goShip;
        bul.ttl = 21;

        // An impulse along the fire point's up axis sets the bullet's launch direction.
        rb.AddForce(firePoint.up * bulletForce, ForceMode2D.Impulse);
        UpdateUI();
    }

    private void UpdateUI()
    {
        txt.text = Data.Points.ToString();
        txt2.text = Data.Level.ToString();
        slLeben.value = Data.Hp;
        // The extra-shot icon and its count are shown only while extra shots remain.
        if (Data.ExtraSchuss > 0)
        {
            TxtGKugel.text = Data.ExtraSchuss.ToString();
            TxtGKugel.gameObject.SetActive(true);
            ImgGKugel.gameObject.SetActive(true);
        }
        else
        {
            TxtGKugel.gameObject.SetActive(false);
            ImgGKugel.gameObject.SetActive(false);
        }
    }
}
