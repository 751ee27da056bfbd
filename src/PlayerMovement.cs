/*
 * Moves the player sideways by mouse or touch dragging while a game is playing.
 * OrthographicSizeChanged fits the camera to the screen aspect and sets the static side limits.
 * Update scales each frame's drag by dirXSpeed, stops the player against the nearest brick row and
 * clamps it to those limits.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement instance;
    public GameObject player;
    public Transform _transform;
    float far;
    Vector2 firstClickPosition;
    Vector3 mousePosition;
    /// <summary>
    /// Static and shared by both limits, set only by OrthographicSizeChanged and applied to the
    /// player's center, not its edges.
    /// </summary>
    public static float cameraLeftPosition;
    public static float cameraRightPosition;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        closestBricks = new List<Transform>();
        OrthographicSizeChanged();
    }
    public float limit = 7.6f;
    Vector2 lastMousePosition;
    List<Transform> closestBricks;
    /// <summary>
    /// Multiplier on the per-frame drag distance; UiManager overwrites it from the saved
    /// sensitivity slider.
    /// </summary>
    public float dirXSpeed = 3f;
    public void OrthographicSizeChanged()
    {
        float aspect = Camera.main.aspect;
        // Narrow screens get a larger camera, with limits at the visible half-width minus 0.5: for
        // aspect 0.45 the half-width is 19.5 × 0.45 = 8.775, giving limits of ±8.275.
        if (aspect < 0.5f)
        { 
            Camera.main.orthographicSize = 19.5f;
            Camera.main.transform.position = new Vector3(0f, 1.22f, -10f);
          cameraLeftPosition = Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect + 0.5f;
            cameraRightPosition = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect - 0.5f;
        }
        else if (aspect < 0.6f)
        {
            Camera.main.orthographicSize = 16f;
            Camera.main.transform.position = new Vector3(0f, 0f, -10f);
            cameraLeftPosition = Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect + 0.5f;
            cameraRightPosition = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect - 0.5f;

        }
        else if(aspect< 0.7f)
        {
            cameraLeftPosition = -8.5f;
            cameraRightPosition = 8.5f;
        }
        else
        {
          cameraLeftPosition = -8.5f;
          cameraRightPosition = 8.5f;
        }
        Debug.Log(cameraRightPosition);
    }
    void Update()
    {
        if (GameController.instance.gameState != GameStates.playing) return;

        // Recording the press point makes the first held frame measure its delta from where the
        // finger went down rather than from an older position.
        if (Input.GetMouseButtonDown(0))
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButton(0))
        {
            Vector2 currentMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dirX = currentMousePosition.x - lastMousePosition.x;

            float xPos = _transform.position.x + dirX * dirXSpeed;

            closestBricks = BrickCreatorScript.instance.GetClosestBlockLineToPlayer();
            if (closestBricks != null)
            {
                float playerRight = xPos + _transform.localScale.x / 2;
                float playerLeft = xPos - _transform.localScale.x / 2;
                // The first brick whose x span holds the leading edge stops the player flush
                // against it: a player 3 wide moving to xPos 5 (right edge 6.5) into a brick
                // spanning 6 to 8 gets xPos 6 − 1.5 = 4.5.
                for (int i = 0; i < closestBricks.Count; i++)
                {
                    Transform _t = closestBricks[i];
                    if (dirX > 0 && playerRight >= BlockGetMinX(_t) && playerRight <= BlockGetMaxX(_t))
                    {
                        xPos = BlockGetMinX(_t) - _transform.localScale.x / 2;
                        break;
                    }
                    else if (dirX < 0 && playerLeft <= BlockGetMaxX(_t) && playerLeft >= BlockGetMinX(_t))
                    {
                        xPos = BlockGetMaxX(_t) + _transform.localScale.x / 2;
                        break;
                    }
                }
            }
            if (xPos <= cameraLeftPosition)
            {
                xPos = cameraLeftPosition;
            }
            if (xPos >= cameraRightPosition)
            {
                xPos = cameraRightPosition;
            }
            _transform.position = new Vector3(xPos, _transform.position.y, 0);
            // Updating the reference every frame keeps dirX a per-frame delta rather than the
            // distance from the press.
            lastMousePosition = currentMousePosition;
        }

    }
    /// <summary>
    /// These treat localScale as the block's full width and height around its position.
    /// </summary>
    public float BlockGetMinX(Transform block)
    {
        return block.position.x - block.localScale.x / 2;
    }
    public float BlockGetMaxX(Transform block)
    {
        return block.position.x + block.localScale.x / 2;
    }

    public float BlockGetMinY(Transform block)
    {
        return block.position.y - block.localScale.y / 2;
    }
    public float BlockGetMaxY(Transform block)
    {
        return block.position.y + block.localScale.y / 2;
    }
}
