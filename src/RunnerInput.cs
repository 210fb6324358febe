/*
 * Turns swipes of one tracked finger into lane, jump and drop commands on a RunnerPlayer. Start
 * derives every distance threshold from the world-space width of the screen's shorter side and
 * stores it squared, so it can be compared directly with Vector3.SqrMagnitude. Update calls
 * touchInput through updateAction while the game and tutorial are not paused. The component stays
 * disabled until Game.gameStarted fires, or is enabled at once when Game is not initialized.
 * Within one touch, Began resets the gesture state, Moved may send commands mid-drag, and Ended
 * sends one swipe from the whole displacement only when the drag sent nothing.
 */
using System;
using UnityEngine;

public class RunnerInput : MonoBehaviour {

    public enum MoveDirection { left = 1, right = 2, up = 3, down = 4, none = 0 }

    public RunnerPlayer m_player;

    public Camera castCamera;
    /// <summary>
    /// Static flag other code can read: true from a touch's Began phase (unless the in-game UI is
    /// hidden) until it ends or no touches remain.
    /// </summary>
    public static bool controlDown = false;

    /// <summary>
    /// Point that distances are measured from during a drag; it is moved to the current position
    /// after each sent move and on direction changes.
    /// </summary>
    Vector3 touchOrigin;
    Vector3 touchStartOrigin;

    /// <summary>
    /// All five thresholds are squared world distances once Start has run; the initial values here
    /// are replaced there.
    /// </summary>
    private float deadZone                  = 0.15f;
    private float firstMoveTreshold;
    private float doubleMoveTreshold;

    private float moveTreshold              = 1f;
    private float inverseMoveTreshold       = 1f;

    Action updateAction;

    MoveDirection lastSentDirection;
    MoveDirection lastFrameDirection;

    Compass compass;

    bool touchStarted                       = false;
    /// <summary>
    /// True once a move has been sent during the current drag; it suppresses the release swipe and
    /// limits further mid-drag moves to up/down reversals.
    /// </summary>
    bool alreadyReleased                    = false;

    VectorAverage averageVector;
    Vector3 lastFrame;

    public int targetTouchId;

    #region wire up and initialization

    void Start() {
        compass = gameObject.AddComponent<Compass>();
        averageVector = gameObject.AddComponent<VectorAverage>();
        averageVector.setFrameCount(5);

        if (m_player == null) {
            m_player = gameObject.GetComponent<RunnerPlayer>();
        }

        if (castCamera == null) {
            castCamera = Camera.main;
        }
        
        // The two points span the width of the shorter screen side in world units. Example: if
        // that span is 30, the move and first-move thresholds become 5 squared = 25, inverse 2
        // squared = 4, dead zone 1.2 squared = 1.44 and double 15 squared = 225.
        Vector3 origin = castCamera.ScreenToWorldPoint(Vector3.zero);
        Vector3 end = castCamera.ScreenToWorldPoint(new Vector3(Mathf.Min(Screen.width, Screen.height), 0, 0));

        float range = (origin - end).magnitude;

        this.moveTreshold = (range / 6f);
        this.firstMoveTreshold = (range / 6f);
        this.inverseMoveTreshold = (range / 15f);
        this.deadZone = (range / 25f);
        this.doubleMoveTreshold = (range / 2f);

        this.doubleMoveTreshold *= this.doubleMoveTreshold;
        this.firstMoveTreshold *= this.firstMoveTreshold;
        this.inverseMoveTreshold *= this.inverseMoveTreshold;
        this.moveTreshold *= this.moveTreshold;
        this.deadZone *= this.deadZone;

        this.updateAction = touchInput;

        // Disabled here so Update does nothing until enableInput runs from the game-start event,
        // or straight away when Game is not initialized.
        enabled = false;
        Game.gameStarted += enableInput;

        if(!Game.initialized) {
            enableInput();
        }
    }

    void Update() {
        if (!Game.paused && !TutorialItem.timePaused) {
            updateAction();
        }
    }

    private void OnDestroy() {
        // Unsubscribes from the static event so it does not keep calling a destroyed component.
        Game.gameStarted -= enableInput;
    }

    void enableInput() {
        enabled = true;
    }

    #endregion

    void editorInput() {
        controlDown = Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow);
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            m_player.jump();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            m_player.drop();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            m_player.moveLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            m_player.moveRight();
        }
    }

    bool movedEnoughMove(Vector3 _position) {
        return (Vector3.SqrMagnitude(touchOrigin - _position) > moveTreshold);
    }

    bool movedEnougDoubleMove(Vector3 _position) {
        return (Vector3.SqrMagnitude(touchOrigin - _position) > doubleMoveTreshold);
    }

    bool movedEnoughInverseMove(Vector3 _position) {
        return (Vector3.SqrMagnitude(touchOrigin - _position) > inverseMoveTreshold);
    }

    bool movedEnoughFirstMove(Vector3 _position) {
        return (Vector3.SqrMagnitude(touchOrigin - _position) > firstMoveTreshold);
    }

    bool movedEnoughSwipe(Vector3 _position) {
        return (Vector3.SqrMagnitude(touchOrigin - _position) > deadZone);
    }

    /// <summary>
    /// Classifies the displacement from touchOrigin by its larger axis; equal axes, including no
    /// movement, give none. Example: origin (0,0) to (1,3) gives x = -1 and y = -3, so the vertical
    /// axis wins and y &lt; 0 returns up.
    /// </summary>
    MoveDirection parseDirection(Vector3 _position) {
        float x = touchOrigin.x - _position.x;
        float y = touchOrigin.y - _position.y;

        if (Mathf.Abs(x) < Mathf.Abs(y)) {
            if(y != 0) {
                return (y < 0) ? MoveDirection.up : MoveDirection.down;
            }
            return MoveDirection.none;
        }

        else if (Mathf.Abs(x) > Mathf.Abs(y)) {
            if (x != 0) {
                return (x < 0) ? MoveDirection.right : MoveDirection.left;
            }
            return MoveDirection.none;
        }
        return MoveDirection.none;
    }

    MoveDirection parseTouchDirection(Vector3 _delta) {
        float x = _delta.x * -1f;
        float y = _delta.y * -1f;

        if (Mathf.Abs(x) < Mathf.Abs(y)) {
            if (y != 0) {
                return (y < 0) ? MoveDirection.up : MoveDirection.down;
            }
            return MoveDirection.none;
        }

        else if (Mathf.Abs(x) > Mathf.Abs(y)) {
            if (x != 0) {
                return (x < 0) ? MoveDirection.right : MoveDirection.left;
            }
            return MoveDirection.none;
        }
        return MoveDirection.none;
    }

    void touchInput() {

        if (Input.touchCount > 0) {

            // Only the finger whose fingerId equals targetTouchId is handled, and handling one of
            // its phases returns, so other fingers never change the gesture state.
            for (int i = 0; i < Input.touchCount; i++) {

                Touch touch = Input.GetTouch(i);

                if (touch.fingerId != targetTouchId) {
                    continue;
                }
                Vector3 position = castCamera.ScreenToWorldPoint(touch.position);

                // Every frame's raw screen delta goes into the averager, and the Moved branch
                // derives its direction from the averaged value.
                averageVector.insert(touch.deltaPosition);

                MoveDirection dir = MoveDirection.none;

                if (touch.phase == TouchPhase.Began) {
                    if (!DevOptionsHideIngameUi.hidden) {
                        controlDown = true;
                    }
                    
                    // Both the origin and the per-gesture state are reset, so a new touch starts
                    // with nothing sent.
                    logDistanceFromOrigin2(position);
                    alreadyReleased = false;
                    touchStarted = true;
                    touchOrigin = position;
                    touchStartOrigin = position;
                    lastFrameDirection = MoveDirection.none;
                    lastSentDirection = MoveDirection.none;

                    return;
                }

                if (touch.phase == TouchPhase.Ended && touchStarted) {

                    controlDown = false;

                    logDistanceFromOrigin(position);

                    // A release swipe is sent only when nothing was sent while dragging, and only
                    // past the dead zone, using the full displacement from the last origin.
                    if (!alreadyReleased) {
                        if (movedEnoughSwipe(position)) {
                            sendMove(parseDirection(position));
                            dir = lastSentDirection;
                        }
                    }
                    
                    // The averager is cleared so deltas from this gesture do not carry into the
                    // next one.
                    averageVector.clear();
                    return;
                }

                if (touch.phase == TouchPhase.Moved) {
                        dir = compass.ClosestDirectionTransfrom(averageVector.getCurrentAverage());
                        // A move needs the dead zone passed and a direction different from the
                        // last sent one; the first send then also needs the larger first-move
                        // distance.
                        if (movedEnoughSwipe(position) && dir != lastSentDirection) {
                            if (!alreadyReleased) {
                                if (movedEnoughFirstMove(position)) {
                                    alreadyReleased = true;
                                    sendMove(dir);
                                    touchOrigin = position;
                                }
                            }
                            else if (isInverseDirection(dir, lastSentDirection) && movedEnoughInverseMove(position)) {
                                alreadyReleased = true;
                                sendMove(dir);
                                touchOrigin = position;
                            }
                            if (isInverseDirection(lastFrameDirection, dir)) {
                                touchOrigin = position;
                            }
                        }
                    // Any change of frame-to-frame direction restarts distance measuring from
                    // here, so later moves are judged from the turn rather than from the touch
                    // start.
                    if (lastFrameDirection != dir && lastFrameDirection != MoveDirection.none) {
                        touchOrigin = position;
                    }
                    lastFrameDirection = dir;
                    return;
                }
            }
        }
        else {
            controlDown = false;
        }
    }

    void logDistanceFromOrigin(Vector3 point) {
    }

    void logDistanceFromOrigin2(Vector3 point) {
    }

    Vector3 directionToVector(MoveDirection _dir) {
        switch (_dir) {
            case MoveDirection.up:
                return Vector3.up;
            case MoveDirection.down:
                return Vector3.down;
            case MoveDirection.left:
                return Vector3.left;
            case MoveDirection.right:
                return Vector3.right;
            case MoveDirection.none:
                return Vector3.zero;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Only the up/down pair counts as inverse; left and right never do.
    /// </summary>
    bool isInverseDirection(MoveDirection _a, MoveDirection _b) {
       return ((_a == MoveDirection.down && _b == MoveDirection.up) || (_a == MoveDirection.up && _b == MoveDirection.down));
    }

    void sendMove(MoveDirection _direction) {
        // Recorded before dispatch, so a none direction is still stored even though it calls
        // nothing on the player.
        lastSentDirection = _direction;
        switch (_direction) {
            case MoveDirection.up:
                m_player.jump();
                return;
            case MoveDirection.down:
                m_player.drop();
                return;
            case MoveDirection.left:
                m_player.moveLeft();
                return;
            case MoveDirection.right:
                m_player.moveRight();
                return;
        }
    }

}
