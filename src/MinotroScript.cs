/*
 * Drives one player character: it reads horizontal input and a jump key, moves a Rigidbody2D,
 * picks an animator controller from saved colour and animation choices, and handles pickups and
 * deaths through trigger collisions. Update gathers input, sets animation flags, applies
 * moving-platform pushes and refreshes hearts and coins; FixedUpdate applies velocity, jumps and
 * facing. Both raycast helpers cast the same downward ray against different layer masks, and
 * IsOnMovingPlatform also stores the platform's tag in status for Update. revive and SecondHeart
 * are set and cleared together, so the second heart sprite shows whether a revive is stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MinotroScript : MonoBehaviour
{
    [Header("Ray Cast :")]
    [SerializeField] LayerMask escenaryLayerMask;
    [SerializeField] LayerMask MovementPlatform;
    public float extraHeight;
    [Header("Vars Movimiento :")]
    public float speed;
    public float jumpForce;
    Vector2 inputVector;
    Rigidbody2D rb2D;
    CapsuleCollider2D cc2D;
    Animator anim;
    [Header("Inputs :")]
    public string AxisInputHorizontal;
    public KeyCode up;
    public KeyCode down;
    [Header("Saltos :")]
    public int doubleJumps;
    int tempJumps;
    bool canjump = true;
    /// <summary>
    /// One cached wait object is reused by every Jump coroutine; 0.4 seconds is the gap before an
    /// air jump is allowed.
    /// </summary>
    WaitForSeconds JumpDelay = new WaitForSeconds(0.4f);
    public animObj[] animations = new animObj[10];
    public string PlayerPrefAnimation;
    public string PlayerPrefColor;
    public int colour;
    public int animatium;
    public string PlayName;
    bool revive = false;
    string status;
    public float moveSpeedOnPlatform;
    public bool Heart;
    public bool SecondHeart;
    public SpriteRenderer HeartSP;
    public SpriteRenderer SecondHeartSP;
    public Sprite HeartOn, HeartOff;

    public Text Contador;
    public int Coins;

    [System.Serializable]
    public struct animObj{
         public RuntimeAnimatorController red;
         public RuntimeAnimatorController blue;
         public RuntimeAnimatorController yellow;
         public RuntimeAnimatorController pink;
    }
    void Start()
    {
        Heart = true;
        // Destroy takes effect at the end of the frame, so the rest of Start still runs on a
        // removed player.
        if(PlayerPrefs.GetInt(PlayName)== 1)
        {
            Heart = false;
            HeartSP.sprite = HeartOff;
            Destroy(gameObject);
        }
        rb2D = GetComponent<Rigidbody2D>();
        cc2D = GetComponent<CapsuleCollider2D>();
        anim = GetComponent<Animator>();
        tempJumps = doubleJumps;
        colour = PlayerPrefs.GetInt(PlayerPrefColor);
         animatium = PlayerPrefs.GetInt(PlayerPrefAnimation);
        // Colour codes map 0 red, 1 yellow, 2 blue, 3 pink; any other value leaves the Animator's
        // controller as it is.
        switch (colour)
        {
            case 0:
                GetComponent<Animator>().runtimeAnimatorController = animations[animatium].red;
                break;
            case 1:
                GetComponent<Animator>().runtimeAnimatorController = animations[animatium].yellow;
                break;
            case 2:
                GetComponent<Animator>().runtimeAnimatorController = animations[animatium].blue;
                break;
            case 3:
                GetComponent<Animator>().runtimeAnimatorController = animations[animatium].pink;
                break;
        }
        SecondHeart = false;

    }

    // Update is called once per frame
    void Update()
    {
        //Capturamos el input en su eje horizontal x
        inputVector.x = Input.GetAxis(AxisInputHorizontal);

        if (!IsGrounded())
            anim.SetBool("Jump", true);
        else
            anim.SetBool("Jump", false);

        // status is only written when the ray hits, so it holds the tag of the platform below; any
        // tag other than Left pushes right.
        if (IsOnMovingPlatform())
        {
            Debug.Log(status);
            if (status == "Left")
            {
                Debug.Log("izquierda");
                rb2D.AddForce(new Vector2(-moveSpeedOnPlatform, 0));
            }
            else
            {
                Debug.Log("derecha");
                rb2D.AddForce(new Vector2(moveSpeedOnPlatform, 0));
            }
        }

        if(SecondHeart)
            {
                SecondHeartSP.sprite = HeartOn;
            }
            else
            {
                SecondHeartSP.sprite = HeartOff;
            }
            // The first heart only ever turns off where the player is removed: at start when
            // flagged, or in the death path.
            if(Heart)
            {
                HeartSP.sprite = HeartOn;
            }
        Contador.text = "" + Coins;
    }

    private void FixedUpdate()
    {
        // Horizontal velocity is rebuilt from input every physics step, while vertical velocity is
        // kept so gravity and jumps carry over.
        rb2D.velocity = new Vector2(inputVector.x * speed, rb2D.velocity.y);

        // doble salto
        if (Input.GetKey(up) && IsGrounded())
        {
            // A ground jump ignores canjump and refills the air jumps. E.g. doubleJumps = 1: the
            // player leaves the ground with tempJumps 1, after 0.4 s a held up key spends it (1 to
            // 0), and further air jumps wait for the next landing.
            tempJumps = doubleJumps;
            canjump = false;
            StartCoroutine("Jump");
        }
        else if (Input.GetKey(up) && tempJumps > 0 && canjump)
        {
            tempJumps--;
            canjump = false;
            StartCoroutine("Jump");
        }

        //Derecha Izquierda
        if (rb2D.velocity.x > .1f)
        {
            // The 0.1 dead zone leaves walking off and facing unchanged when speed is near zero;
            // flipX true faces left.
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
            GetComponent<Animator>().SetBool("Walking", true);
        }
        else if (rb2D.velocity.x < -.1f)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
            GetComponent<Animator>().SetBool("Walking", true);
        }
        else
            GetComponent<Animator>().SetBool("Walking", false);

        // The ray drawn here has the same length IsGrounded and IsOnMovingPlatform use: half the
        // collider height plus extraHeight, cast from the centre.
        Debug.DrawRay(transform.position, Vector2.down * (cc2D.bounds.extents.y + extraHeight));
    }

    bool IsGrounded()
    {
        // E.g. a collider 1 unit tall gives extents.y 0.5; with extraHeight 0.1 the ray reaches
        // 0.6 below the transform position. Only colliders on escenaryLayerMask count.
        RaycastHit2D raycasthit = Physics2D.Raycast(transform.position,
            Vector2.down, cc2D.bounds.extents.y + extraHeight, escenaryLayerMask);
        return raycasthit.collider != null;
    }
    bool IsOnMovingPlatform()
    {
        RaycastHit2D raycasthit = Physics2D.Raycast(transform.position,
            Vector2.down, cc2D.bounds.extents.y + extraHeight, MovementPlatform);
        if (raycasthit.collider != null)
        {
            status = raycasthit.collider.gameObject.tag;
        }
        return raycasthit.collider != null;
    }

    IEnumerator Jump()
    {
        // Vertical velocity is set, not added, so every jump starts at jumpForce whatever the fall
        // speed.
        rb2D.velocity = new Vector2(rb2D.velocity.x, jumpForce);
        yield return JumpDelay;
        canjump = true;

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Kill"))
        {
            //Resurrección
            if (revive)
            {
                // Revival places the player one unit above PlataformSpawner's static
                // PlatformPosicion, the position the spawner last placed a platform at.
                rb2D.position = new Vector2(PlataformSpawner.PlatformPosicion.x, PlataformSpawner.PlatformPosicion.y + 1f); 
                revive = false;
                SecondHeart = false;
            }
            else
            {
                //Muerte definitiva
                Heart = false;
                HeartSP.sprite = HeartOff;
                Destroy(this.gameObject);
            }
        }
        //PowerUp Salto
        if (collision.CompareTag("JumpPorwerUp"))
        {
            // Refilling tempJumps makes the new air jump usable at once rather than after the next
            // landing.
            doubleJumps++;
            tempJumps = doubleJumps;
        }
        //PowerUp Corazón
        if (collision.CompareTag("HearthPowerUp"))
        {
            // revive is a flag, so collecting a second heart while one is stored adds nothing.
            revive = true;
            SecondHeart = true;
        }
        //Lootca monedas
        if (collision.CompareTag("1coin"))
        {
            Coins = Coins + 1; 
        }
        if (collision.CompareTag("5coin"))
        {
            Coins = Coins + 5; 
        }
        if (collision.CompareTag("10coin"))
        {
            Coins = Coins + 10; 
        }
        if (collision.CompareTag("15coin"))
        {
            Coins = Coins + 15; 
        }
    }
}
