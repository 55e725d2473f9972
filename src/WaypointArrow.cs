/*
 * Draws screen markers for the current objective from ObjectiveManager. Each target gets one
 * Waypoint, which wraps a copy of waypointGameObject parented under this object. Each frame,
 * Update rebuilds the markers if the objective changed, refreshes targets for multi-target
 * objectives, and then lets each Waypoint place itself. A marker shows onscreenSprite at the
 * target's screen point, or offscreenSprite clamped inside a 64-pixel border and turned toward the
 * target.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class WaypointArrow : MonoBehaviour
{
    private List<Waypoint> waypointList;

    [SerializeField] private GameObject waypointGameObject;
    [SerializeField] private Sprite onscreenSprite;
    [SerializeField] private Sprite offscreenSprite;

    [Space(5)]
    [SerializeField] private ObjectiveManager objectiveManager;
    private Objective objective;
    /// <summary>
    /// This is the number of targets the markers were built for, and UpdateAllWaypointPositions
    /// loops this many times.
    /// </summary>
    private int multiObjectiveCount;

    private void Awake()
    {
        waypointList = new List<Waypoint>();
    }

    private void Start()
    {
        // Deactivating the object also stops Update from running.
        if (objectiveManager.objectives.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        objective = objectiveManager.GetCurrentObjective();
        // An objective without a waypoint gets no markers, but it is still stored, so Update does
        // not see it as a change next frame.
        if (!objective.hasWaypoint) return;
        CreateObjectiveWaypoints();
    }

    private void Update()
    {
        // This is a reference comparison, so markers are rebuilt only when the manager returns a
        // different Objective object.
        if(objectiveManager.GetCurrentObjective() != objective)
        {
            DestroyAllWaypoints();
            objective = objectiveManager.GetCurrentObjective();
            if(!objective.hasWaypoint) return;
            CreateObjectiveWaypoints();
        }

        if(objective.multipleObjectives)
        {
            // When targets drop out of multiObjectivePositions, all markers are rebuilt to match
            // the new count rather than removing specific ones.
            if(waypointList.Count > objective.multiObjectivePositions.Count)
            {
                DestroyAllWaypoints();
                CreateObjectiveWaypoints();
            }
            UpdateAllWaypointPositions();
        }

        foreach (Waypoint waypoint in waypointList)
        {
            waypoint.Update();
        }
    }

    public void CreateObjectiveWaypoints()
    {
        if(!objective.multipleObjectives)
        {
            CreateWaypoint(objective.transform.position);
            return;
        }

        multiObjectiveCount = objective.multiObjectivePositions.Count;
        for(int i = 0; i < multiObjectiveCount; i++)
        {
            CreateWaypoint(objective.multiObjectivePositions[i]);
        }
    }

    public Waypoint CreateWaypoint(Vector3 targetPosition)
    {
        GameObject waypointObject = Instantiate(waypointGameObject);
        waypointObject.SetActive(true);
        // Passing worldPositionStays as false keeps the prefab's local layout under this UI
        // parent.
        waypointObject.transform.SetParent(transform, false);

        Waypoint waypoint = new(targetPosition, waypointObject, onscreenSprite, offscreenSprite, objectiveManager);
        waypointList.Add(waypoint);
        return waypoint;
    }

    public void UpdateAllWaypointPositions()
    {
        for (int i = 0; i < multiObjectiveCount; i++)
        {
            // Copies by index, so marker i follows multiObjectivePositions[i].
            waypointList[i].targetPosition = objective.multiObjectivePositions[i];
        }
    }

    public void DestroyAllWaypoints()
    {
        for (int i = 0; i < waypointList.Count; i++)
        {
            waypointList[i].DestroySelf();
        }
        waypointList.Clear();
    }

    public void DestroyWaypoint(Waypoint waypoint)
    {
        waypointList.Remove(waypoint);
        waypoint.DestroySelf();
    }

    public class Waypoint
    {
        public Vector3 targetPosition;

        private GameObject waypointObject;
        private Sprite onscreenSprite;
        private Sprite offscreenSprite;
        private ObjectiveManager objectiveManager;
        private Objective objective;

        [SerializeField] private RectTransform waypointRectTransform;
        [SerializeField] private Image waypointImage;

        private Vector3 toPos;
        private Vector3 fromPos;

        public Waypoint(Vector3 targetPosition, GameObject waypointObject, Sprite onscreenSprite, Sprite offscreenSprite, ObjectiveManager objectiveManager)
        {
            this.targetPosition = targetPosition;
            this.waypointObject = waypointObject;
            this.onscreenSprite = onscreenSprite;
            this.offscreenSprite = offscreenSprite;
            waypointRectTransform = waypointObject.GetComponent<RectTransform>();
            waypointImage = waypointObject.GetComponent<Image>();
            this.objectiveManager = objectiveManager;
            Start();
        }

        public void Start()
        {
            OnNewTarget();
        }

        public void Update()
        {
            // These are the pixels kept clear at each screen edge, and a target inside this band
            // counts as off screen.
            float borderSize = 64f;
            Vector3 targetPositionScreenPoint = Camera.main.WorldToScreenPoint(targetPosition);
            // Behind the camera the projection comes out mirrored: turn it back and push it out to
            // the screen's edge on the target's side, so it counts as off screen.
            if (targetPositionScreenPoint.z < 0)
            {
                Vector3 centre = new Vector3(Screen.width, Screen.height, 0) / 2f;
                Vector3 away = centre - targetPositionScreenPoint;
                // Example on a 1920x1080 screen with centre (960,540): a mirrored point (1160,640)
                // gives away (-200,-100). The divisor is max(0.208, 0.185) = 0.208, so the point
                // becomes (0,60), on the left edge.
                targetPositionScreenPoint = centre + away / Mathf.Max(Mathf.Abs(away.x) / centre.x, Mathf.Abs(away.y) / centre.y);
            }
            if (targetPositionScreenPoint.x <= borderSize || targetPositionScreenPoint.x >= Screen.width - borderSize || targetPositionScreenPoint.y <= borderSize || targetPositionScreenPoint.y >= Screen.height - borderSize)
            {
                waypointImage.sprite = offscreenSprite;
                Vector3 cappedTargetScreenPosition = targetPositionScreenPoint;
                // Clamping keeps the marker inside the border, so an x of -300 becomes 64.
                cappedTargetScreenPosition.x = Mathf.Clamp(cappedTargetScreenPosition.x, borderSize, Screen.width - borderSize);
                cappedTargetScreenPosition.y = Mathf.Clamp(cappedTargetScreenPosition.y, borderSize, Screen.height - borderSize);

                RotateTowardsTargetPosition();

                waypointRectTransform.position = cappedTargetScreenPosition;
            }
            else
            {
                waypointImage.sprite = onscreenSprite;
                // Clears any rotation left from off-screen mode, so the on-screen sprite sits
                // upright.
                waypointRectTransform.localEulerAngles = Vector3.zero;

                waypointRectTransform.position = targetPositionScreenPoint;
            }
        }
        
        private void OnNewTarget()
        {
            objective = objectiveManager.GetCurrentObjective();
            if(!objective.hasWaypoint)
            {
                waypointRectTransform.gameObject.SetActive(false);
                return;
            }
            waypointRectTransform.gameObject.SetActive(true);
        }

        private void RotateTowardsTargetPosition()
        {
            toPos = targetPosition;
            // Both points are flattened to the same height, so the direction is measured in the
            // ground plane only.
            toPos.y = 1f;
            // The origin is the camera's follow target, so a CameraController must be on the main
            // camera.
            fromPos = Camera.main.gameObject.GetComponent<CameraController>().Target.position;
            fromPos.y = 1f;
            Vector3 dir = (toPos - fromPos).normalized;

            // Atan2 of z over x gives the angle from world +x, so a target due +z gives 90, and
            // negative angles are wrapped into 0 to 360.
            float angle = Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg;
            if(angle < 0)
            {
                angle += 360;
            }

            waypointRectTransform.localEulerAngles = new(0, 0, angle);
        }

        public void DestroySelf()
        {
            // Destroys only the marker object; removing this Waypoint from the list is left to the
            // caller.
            Destroy(waypointObject);
        }
    }
}
