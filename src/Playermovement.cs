/*
 * Moves the player sideways relative to the spline controller it follows. Each tick of the loop
 * chosen by updateType, MoveHorizontal turns input into the target offset
 * deltaXToSplineController, and Move clamps that target to ±deltaXLimit and eases the local x
 * toward it. In switch mode, a tap made after at least switchIntervalFrame ticks raises the speed
 * and flips the target to the other side. Otherwise touch drags and the A and D keys shift the
 * target continuously. Input is read only while ready and the spline speed is positive.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

public class Playermovement : MonoBehaviour
{
    /// <summary>
    /// Target local x offset from the spline controller; Move clamps it before use.
    /// </summary>
    public float deltaXToSplineController = 0;
    private float playerSplineSpeed;
    public UpdateType updateType;
    private Vector2 touched;
    private bool firstTouched;
    private bool moved;
    private Rigidbody rb;
    private bool ready;
    private CurvySpline spline;
    private SplineController splineController;
    private float offsetToSplineControllerZ;
    [SerializeField] private bool switchMode;
    [SerializeField] private AudioClip speedUpEffect;
    /// <summary>
    /// Counts MoveHorizontal calls, not rendered frames, so the real interval depends on the update
    /// loop in use.
    /// </summary>
    private int switchModeTimer;
    private int switchIntervalFrame = 10;
    [SerializeField] private float keyboardHorizontalScale = 4;
    [SerializeField] private float deltaXLimit = 2.4f;
    [SerializeField] private float touchMoveHorizontalScale = 1;
    [SerializeField] private float touchMoveHorizontalBaseScreenWidth = 640;
    public float switchModeDeltaX = 1.5f;
    [SerializeField] private float horizontalMoveSmooth = 6;
    public float PlayerSplineSpeed
    {
        get
        {
            return playerSplineSpeed;
        }
        set
        {
            playerSplineSpeed= value;
        }
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        ready = true;
        spline = CurvyMainGameController.Instance.roadPath;
        splineController = CurvyMainGameController.Instance.playerSplineController;
        offsetToSplineControllerZ = transform.position.z - splineController.transform.position.z;
    }

    private void OnSpawn()
    {
    }

    private void OnGameOver()
    {
        this.enabled = false;
    }

    private void FixedUpdate()
    {
        // In FixedUpdate mode Move still runs at zero speed, so the player keeps easing toward the
        // target; the other modes skip both steps then.
        if (updateType == UpdateType.FixedUpdate)
        {
            if (ready && playerSplineSpeed > 0)
            {
                MoveHorizontal();
            }
            Move();
        }

    }

    private void LateUpdate()
    {
        if (updateType == UpdateType.LateUpdate && ready && playerSplineSpeed > 0)
        {
            if (ready && playerSplineSpeed > 0)
            {
                MoveHorizontal();
            }
            Move();
        }
    }

    private void Update()
    {
        if (updateType == UpdateType.Update && ready && playerSplineSpeed > 0)
        {
            if (ready && playerSplineSpeed > 0)
            {
                MoveHorizontal();
            }
            Move();
        }
    }

    private void Move()
    {
        // Values written from anywhere are bounded here before use, e.g. 3 becomes 2.4 with the
        // default limit.
        if (deltaXToSplineController < -1f * deltaXLimit)
        {
            deltaXToSplineController = -1f * deltaXLimit;
        }
        else if (deltaXToSplineController > deltaXLimit)
        {
            deltaXToSplineController = deltaXLimit;
        }
        Vector3 playerLocalPosition = transform.localPosition;
        // Each call covers a fraction Time.deltaTime × horizontalMoveSmooth of the gap, e.g. 0.02
        // s × 6 closes 12% of it; LerpUnclamped overshoots if that fraction exceeds 1.
        playerLocalPosition.x = Mathf.LerpUnclamped(playerLocalPosition.x, deltaXToSplineController, Time.deltaTime * horizontalMoveSmooth);
        transform.localPosition = playerLocalPosition;
    }


    private void MoveHorizontal()
    {
        if (switchMode)
        {
            switchModeTimer++;
            // Taps are ignored until the timer reaches the interval; it keeps counting and resets
            // only on an accepted tap.
            if (switchModeTimer >= switchIntervalFrame)
            {
                bool isDown = Input.anyKeyDown || ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began));
                if (isDown)
                {
                    AudioManager.PlayEffect(speedUpEffect, 1);
                    CurvyMainGameController.Instance.UpPlayersSpeed();
                    switchModeTimer = 0;
                    // A positive offset becomes -switchModeDeltaX, and zero or negative becomes
                    // +switchModeDeltaX, so the first tap from the center goes right.
                    deltaXToSplineController = deltaXToSplineController > 0 ? (-1f * switchModeDeltaX) : switchModeDeltaX;
                }
            }
            return;
        }
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            // A touch seen first in a later phase only sets the reference point, so its first
            // movement does not jump from an old position.
            if (touch.phase == TouchPhase.Began || !firstTouched)
            {
                touched = touch.position;
                firstTouched = true;
                moved = false;

            }
            else if (touch.phase == TouchPhase.Moved)
            {
                moved = true;
                Vector2 deltaDistance = touch.position - touched;
                touched = touch.position;
                // The swipe speed in pixels per second is scaled to a 640-pixel-wide screen and
                // applied for this frame. On a 1280-pixel screen a 100-pixel move counts as 50.
                // A touch whose deltaTime is 0 gives no speed, so it moves nothing.
                if (touch.deltaTime > 0)
                {
                    deltaXToSplineController += touchMoveHorizontalBaseScreenWidth / Screen.width * touchMoveHorizontalScale * deltaDistance.x / touch.deltaTime * Time.deltaTime;
                }
            }
            else if (touch.phase == TouchPhase.Ended && !moved)
            {
                moved = false;
            }
        }
        else
        {
            // The keyboard is read only when there are no touches; A wins if both keys are held,
            // at keyboardHorizontalScale units per second, e.g. 4 × 0.5 s = 2.
            if (Input.GetKey(KeyCode.A))
            {
                deltaXToSplineController -= keyboardHorizontalScale * Time.deltaTime;

            }
            else if (Input.GetKey(KeyCode.D))
            {
                deltaXToSplineController += keyboardHorizontalScale * Time.deltaTime;
            }
        }
    }
}
