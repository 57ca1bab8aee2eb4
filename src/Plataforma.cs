using UnityEngine.SceneManagement;
using UnityEngine;

public class Plataforma : MonoBehaviour
{
    public Rigidbody2D rb2D;
    float speed;

    public bool MovementPlatform;
    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        // The spawner's speed is read once, so changes to it only affect platforms spawned later.
        speed = PlataformSpawner.speed;
        // Picks left or right at random; the tag drives both the animation here and the push
        // direction in MinotroScript.
        if (Random.Range(0, 2) == 1)
        {
            tag = "Right";
        }
        else
        {
            tag = "Left";
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves by speed units every frame, e.g. 0.03 a frame, so the fall rate follows frame
        // rate.
        rb2D.MovePosition(new Vector2(rb2D.position.x, rb2D.position.y - speed));
        // Removed at y = -6 or below.
        if (rb2D.position.y <= -6)
        {
            Destroy(this.gameObject);
        }
        
        if (MovementPlatform)
        {
            if (tag == "Right")
            {
                GetComponent<Animator>().SetBool("right", true);
            }
            else
            {
                GetComponent<Animator>().SetBool("right", false);
            }
        }
    }
}
