using UnityEngine.SceneManagement;
using UnityEngine;

public class PowersUp : MonoBehaviour
{
    public Rigidbody2D rb2D;
    float speed;
    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        speed = PlataformSpawner.speed;
    }

    // Update is called once per frame
    void Update()
    {
        // Falls at the spawner's speed, like platforms, so a power-up stays level with the
        // platform it spawned above.
        rb2D.MovePosition(new Vector2(rb2D.position.x, rb2D.position.y - speed));
        if (rb2D.position.y <= -6)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The power-up vanishes on touching a player; the player's own trigger applies the effect
        // based on this object's tag.
        if (collision.CompareTag("Player"))
        {
            Destroy(this.gameObject);
        }
    }
}
