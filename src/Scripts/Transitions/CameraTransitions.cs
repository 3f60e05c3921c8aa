/*
 * Moves the main camera toward a room's anchor whenever GoToTarget changes rooms, easing position
 * and rotation each frame until both are within 0.01 of the target. The dig room is reached by
 * walking a chain of dig points one index at a time, and leaving it retraces the chain backwards.
 * AdvanceDigPosition and SetEndDigPoints deepen that walk, and points are appended as needed.
 * Per-room offsets pull the camera back along z on screens narrower than 1.6:1, and the custom
 * target and speeds override the dig approach.
 */
using UnityEngine;
using System;


public class CameraTransitions : MonoBehaviour {

    public enum CameraTargets { tunnels, tunnel1, tunnel2, tunnel3, tunnel4, ventMachine, dig }

    public Transform tunnels;

    public Transform tunnel1;

    public Transform tunnel2;

    public Transform tunnel3;

    public Transform tunnel4;

    public Transform ventMachine;

    public Transform dig;

    public Transform[] digPoints;

    public Transform[] digExplodedPoints;

    public Transform mainCamera;

    public Transform customCameraTarget;

    /// <summary>
    /// Holds the room targeted before the latest GoToTarget, which decides whether the next move
    /// must retrace the dig points.
    /// </summary>
    private Rooms lastRoom;

    private Rooms targetRoom;

    private Transform target;

    private bool isInTransition;

    /// <summary>
    /// Index of the deepest dig point to reach. It starts at 1, one step past the entrance point.
    /// </summary>
    private int targetDigPoint = 1;

    private int currentDigPoint;

    private Game game;

    private PlayerPreferences playerPrefs;

    public Vector3 resolutionOffsetTunnels = Vector3.zero;

    public Vector3 resolutionOffsetTunnel = Vector3.zero;

    public Vector3 resolutionOffsetVent = Vector3.zero;

    /// <summary>
    /// The offset in use for the current target. It is added to normal targets but subtracted from
    /// dig points.
    /// </summary>
    public Vector3 resolutionOffsetCurrent = Vector3.zero;

    /// <summary>
    /// A value of -1 keeps the defaults: a maximum speed of 90 and a slerp factor of 0.15.
    /// </summary>
    public float customMoveSpeed = -1f;

    public float customRotationSpeed = -1f;

    private bool isActive = true;

    private Vector3 currentVelocity = Vector3.zero;

	private void Start () {
        game = GameObject.FindWithTag("GameController").GetComponent<Game>();
        playerPrefs = GameObject.FindWithTag("PlayerPreferences").GetComponent<PlayerPreferences>();

        // Example: a 4:3 screen has a ratio of 1.333, so the tunnels offset is 0.267 * 5 = 1.33
        // along z, the single-tunnel offset is 0.67 and the vent offset is 0.27. Screens at 1.6 or
        // wider keep zero offsets.
        float currentRatio = (float)Screen.width / (float)Screen.height;
        if (currentRatio < 1.6f) {
            resolutionOffsetTunnels = new Vector3(0, 0, (1.6f - currentRatio) * 5f);
            resolutionOffsetTunnel = new Vector3(0, 0, (1.6f - currentRatio) * 2.5f);
            resolutionOffsetVent = new Vector3(0, 0, (1.6f - currentRatio) * 1f);
        }
	}

	private void Update () {
        if (!game.IsPaused && isActive) {
            if (isInTransition) {
                if (targetRoom == Rooms.dig) // when move toward to dig room
                {
                    // When the walk reaches one past the last point, a new point is appended one
                    // digStep along the last point's forward, with the same rotation, so the chain
                    // grows as the dig goes deeper.
                    if (currentDigPoint == digPoints.Length) // if need to create another point to go deeper (usually only when dig is active)
                    {
                        GameObject dp = new GameObject(currentDigPoint.ToString());
                        dp.transform.parent = dig;
                        dp.transform.localPosition = digPoints[digPoints.Length - 1].localPosition + digPoints[digPoints.Length - 1].forward * game.blockController.digStep;
                        dp.transform.localRotation = digPoints[digPoints.Length - 1].localRotation;
                        Array.Resize(ref digPoints, digPoints.Length + 1);
                        digPoints[digPoints.Length - 1] = dp.transform;
                    }

                    Vector3 digTargetPosition = customCameraTarget ? customCameraTarget.position : (digPoints[currentDigPoint].position - resolutionOffsetCurrent);
                    Quaternion digTargetRotation = customCameraTarget ? customCameraTarget.rotation : digPoints[currentDigPoint].rotation;

                    Vector3 pos = Vector3.SmoothDamp(mainCamera.position, digTargetPosition, ref currentVelocity, 0.25f, customMoveSpeed > -1 ? customMoveSpeed : 90f);
                    mainCamera.position = pos;
                    mainCamera.rotation = Quaternion.Slerp(mainCamera.rotation, digTargetRotation, customRotationSpeed > -1 ? customRotationSpeed : 0.15f);

                    // While descending, the next point is taken once the camera is within 1.5
                    // units, so intermediate points are passed without stopping. Only the final
                    // point needs the 0.01 match.
                    if (currentDigPoint < targetDigPoint) // if target is to descent
                    {
                        if (Vector3.Distance(mainCamera.position, digTargetPosition) < 1.5f) // at some point - target next point
                        {
                            currentDigPoint++;
                        }
                    } else
                    {                        
                        if (Vector3.Distance(mainCamera.position, digTargetPosition) < 0.01f) {
                            if (Quaternion.Angle(mainCamera.rotation, digTargetRotation) < 0.01f) {
                                isInTransition = false;

                                // The victory end fires only after the camera settles in dig, and
                                // only while the current night is below 5.
                                if (game.IsEnd && game.IsWin) {
                                    if (playerPrefs.CurrentNight < 5) {
                                        game.CameraVictoryEnd();
                                    }
                                }
                            }
                        }
                    }
                } else if (lastRoom == Rooms.dig) // when move away from dig
                {
                    // When leaving dig, the camera faces opposite each point's forward as it
                    // climbs back. Only at index 0 does it head for the room anchor, with the
                    // offset added.
                    Vector3 digTargetPosition = (currentDigPoint > 0 ? digPoints[currentDigPoint].position : (target.position + resolutionOffsetCurrent));
                    Quaternion digTargetRotation = (currentDigPoint > 0 ? Quaternion.LookRotation(-digPoints[currentDigPoint].forward) : target.rotation);

                    Vector3 pos = Vector3.SmoothDamp(mainCamera.position, digTargetPosition, ref currentVelocity, 0.25f, 90f);
                    mainCamera.position = pos;
                    mainCamera.rotation = Quaternion.Slerp(mainCamera.rotation, digTargetRotation, 0.1f);

                    if (currentDigPoint > 0) // move toward the beginning
                    {
                        if (Vector3.Distance(mainCamera.position, digTargetPosition) < 1.5f) // at some point - target next point
                        {
                            currentDigPoint--;
                        }
                    } else
                    { 
                        if (Vector3.Distance(mainCamera.position, digTargetPosition) < 0.01f) {
                            if (Quaternion.Angle(mainCamera.rotation, digTargetRotation) < 0.01f) {
                                isInTransition = false;
                            }
                        }
                    }
                } else { // move from other places
                    // Each frame closes 10% of the remaining gap, so the approach slows near the
                    // end and stops once both thresholds are met.
                    mainCamera.position = Vector3.Lerp(mainCamera.position, target.position + resolutionOffsetCurrent, 0.1f);
                    mainCamera.rotation = Quaternion.Slerp(mainCamera.rotation, target.rotation, 0.1f);

                    if (Vector3.Distance(mainCamera.position, target.position + resolutionOffsetCurrent) < 0.01f) {
                        if (Quaternion.Angle(mainCamera.rotation, target.rotation) < 0.01f) {
                            isInTransition = false;
                        }
                    }
                }
            }
        }
	}

    public void GoToTarget(Rooms room) {
        lastRoom = targetRoom;
        // Velocity is cleared so that SmoothDamp does not carry momentum over from the previous
        // move.
        currentVelocity = Vector3.zero;

        switch (room) {
            case Rooms.tunnels: {
                    if (lastRoom == Rooms.dig) {
                        // The climb out of dig starts from the deepest point reached, clamped to
                        // the last existing index.
                        currentDigPoint = Math.Min(targetDigPoint, digPoints.Length - 1);
                    }

                    target = tunnels;
                    resolutionOffsetCurrent = resolutionOffsetTunnels;
                }
                break;

            case Rooms.tunnel1: {
                    target = tunnel1;
                    resolutionOffsetCurrent = resolutionOffsetTunnel;
                }
                break;

            case Rooms.tunnel2: {
                    target = tunnel2;
                    resolutionOffsetCurrent = resolutionOffsetTunnel;
                }
                break;

            case Rooms.tunnel3: {
                    target = tunnel3;
                    resolutionOffsetCurrent = resolutionOffsetTunnel;
                }
                break;

            case Rooms.tunnel4: {
                    target = tunnel4;
                    resolutionOffsetCurrent = resolutionOffsetTunnel;
                }
                break;

            case Rooms.vent: {
                    target = ventMachine;
                    resolutionOffsetCurrent = resolutionOffsetVent;
                }
                break;

            case Rooms.dig: {
                    // Entering dig always starts from the first point.
                    currentDigPoint = 0;
                    target = dig;
                    resolutionOffsetCurrent = resolutionOffsetTunnels;
                }
                break;
        }

        targetRoom = room;
        isInTransition = true;
    }

    public void AdvanceDigPosition() {
        targetDigPoint++;
        isInTransition = true;
    }

    public void SetEndDigPoints() {
        // Appends the exploded points after the current chain and sets targetDigPoint one past the
        // last index. The descent therefore passes every exploded point, and Update then appends
        // one more step point, where the camera settles.
        int index = digPoints.Length;
        Array.Resize(ref digPoints, digPoints.Length + digExplodedPoints.Length);
        for (int i = index; i < digPoints.Length; i++) {
            digPoints[i] = digExplodedPoints[i - index];
        }

        targetDigPoint = digPoints.Length;
    }

    public bool IsActive {
        get { return isActive; }
        set { isActive = value; }
    }

    public Rooms GetTargetRoom() {
        return targetRoom;
    }

    public bool IsInTransition {
        get { return isInTransition; }
    }
}
