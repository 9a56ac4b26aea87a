/*
 * Pushes the player with a timed current while they stay inside this trigger. Every coolDown
 * seconds a burst starts: it writes force times direction into BasicMove.shoalForce for duration
 * seconds and then clears it. Each burst also spawns a random number of front and background fish
 * copies that drift for shoalAnimTimer seconds before being destroyed. Leaving the trigger clears
 * the force at once and pauses the countdown.
 */
using System.Collections;
using UnityEngine;

public class Shoal : MonoBehaviour
{
    public GameObject frontFish;
    public GameObject backgroundFish;

    [Header("Shoal")]
    public float force;
    public float duration;
    public float coolDown;
    public int direction;
    public bool active = false;
    public float windTimer = 0;
    public bool playerInRange = false;
    /// <summary>
    /// This timer counts down only while the player is in range and is not reset on exit, so a
    /// re-entry resumes where it stopped; the first burst waits for this starting value.
    /// </summary>
    public float coolDownTimer = 2.5f;

    BasicMove basicMove;

    [Header("Shoal Animation")]
    public int minimumFishes;

    public Vector2 Offset;
    public float minimumSpeed;
    public float shoalAnimTimer;

    void Start()
    {
        basicMove = BasicMove.instance;
    }

    void Update()
    {
        if (playerInRange)
        {
            coolDownTimer -= Time.deltaTime;

            if (coolDownTimer < 0)
            {
                active = true;
                StartCoroutine(FishAnimation());
                SoundManager.instance.ShoalSound();
                coolDownTimer = coolDown;
            }

            if (active)
            {
                // The force is written on every frame of a burst so the push stays applied; with
                // force 3 and direction -1, the player receives -3.
                basicMove.shoalForce = force * direction;
                windTimer += Time.deltaTime;
                // With duration 1.5 at 60 frames per second, the burst ends after about 90 frames,
                // when windTimer first exceeds 1.5.
                if (windTimer > duration)
                {
                    active = false;
                    windTimer = 0;
                    basicMove.shoalForce = 0;
                }
            }
        }


    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            basicMove.shoalForce = 0;
            playerInRange = false;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRange = true;
        }
    }

    IEnumerator FishAnimation()
    {
        // Integer Random.Range excludes its upper bound, so minimumFishes 10 gives between 10 and
        // 34 fish in each layer.
        int randomFishes = Random.Range(minimumFishes, minimumFishes + 25);
        GameObject[] frontFishes = new GameObject[randomFishes]; //Front array of fishes initialization
        GameObject[] backgroundFishes = new GameObject[randomFishes]; //Background array of fishes initialization
        for (int i = 0; i < frontFishes.Length; i++)
        {
            float scale = Random.Range(0.15f, 0.25f);
            float spreadX = Random.Range(-1f, 1f);
            float spreadY = Random.Range(-1.5f, 3.5f);
            // Each fish starts half a unit below this object plus Offset, spread up to one unit
            // sideways and between -1.5 and 3.5 units vertically.
            frontFishes[i] = Instantiate(frontFish, transform.position - new Vector3(0, 0.5f) + new Vector3(spreadX, spreadY) + (Vector3)Offset, Quaternion.identity);
            frontFishes[i].transform.localScale = new Vector3(scale, scale, 1f);
            // Sorting orders rise with the index, so later fish draw over earlier ones within the
            // layer.
            frontFishes[i].GetComponent<SpriteRenderer>().sortingOrder = i + 1;
        }

        for (int j = 0; j < backgroundFishes.Length; j++)
        {
            float scale = Random.Range(0.15f, 0.25f);
            float spreadX = Random.Range(-1f, 1f);
            float spreadY = Random.Range(-1.5f, 3.5f);
            // The extra z of 1 places these copies one unit further along z than the front layer.
            backgroundFishes[j] = Instantiate(backgroundFish, transform.position - new Vector3(0, 0.5f) + new Vector3(spreadX, spreadY) + (Vector3)Offset + new Vector3(0f, 0f, 1f), Quaternion.identity);
            backgroundFishes[j].transform.localScale = new Vector3(scale, scale, 1f);
            backgroundFishes[j].GetComponent<SpriteRenderer>().sortingOrder = j + 1;
        }

        float[] randomMovesX = new float[frontFishes.Length];
        float[] randomMovesY = new float[frontFishes.Length];
        // Both layers share one set of velocities, so fish i in front and fish i behind move in
        // step.
        for (int i = 0; i < frontFishes.Length; i++)
        {
            randomMovesX[i] = Random.Range(minimumSpeed, minimumSpeed - 5);
            randomMovesY[i] = Random.Range(0.1f, 0.25f);
        }

        //Move Fishes around until shoal Animation timer is over
        float moveTimer = 0;
        while (moveTimer < shoalAnimTimer)
        {
            for (int i = 0; i < frontFishes.Length; i++)
            {
                if (frontFishes[i] != null)
                {
                    Vector3 movement = new Vector3(randomMovesX[i], randomMovesY[i]);
                    frontFishes[i].transform.position += movement * Time.deltaTime;
                }
            }

            for (int i = 0; i < backgroundFishes.Length; i++)
            {
                if (backgroundFishes[i] != null)
                {
                    Vector3 movement = new Vector3(randomMovesX[i], randomMovesY[i]);
                    backgroundFishes[i].transform.position += movement * Time.deltaTime;
                }
            }

            moveTimer += Time.deltaTime;

            yield return null;
        }

        for (int i = 0; i < frontFishes.Length; i++)
        {
            if (frontFishes[i] != null)
            {
                // The 0.25 second delay keeps each fish visible briefly after it stops moving.
                Destroy(frontFishes[i], 0.25f);
            }
        }

        for (int i = 0; i < backgroundFishes.Length; i++)
        {
            if (backgroundFishes[i] != null)
            {
                Destroy(backgroundFishes[i], 0.25f);
            }
        }
    }
}
