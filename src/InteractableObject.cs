/*
 * Runs UnityEvents when the player enters or leaves the trigger, and runs onInteract once when the
 * player is inside with its activate flag set. After the interaction, no event fires again.
 * TranslateBy slides the model by a fixed world offset.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractableObject : MonoBehaviour
{
    [Space(5)]
    [SerializeField] bool ableToInteract = true;
    [SerializeField] UnityEvent onInteract;
    [SerializeField] UnityEvent onEnter;
    [SerializeField] UnityEvent onExit;
    [Space(5)]
    [SerializeField] Vector3 translateBy = new Vector3(0, 0, 0);
    [SerializeField] private float timeToTranslate = 2f;
    [SerializeField] GameObject objectModel;

    PlayerController player;

    [HideInInspector] public bool hasBeenInteractedWith;

    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }
    
    /// <summary>
    /// Checked every physics step while overlapping, so interaction happens when the player
    /// activates inside the zone, not on entry; afterwards both flags block the enter and exit
    /// events as well.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (hasBeenInteractedWith)
        {
            return;
        }

        if (other.CompareTag("Player") && ableToInteract && player.activate)
        {
            onInteract?.Invoke();
            hasBeenInteractedWith = true;
            ableToInteract = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !hasBeenInteractedWith && ableToInteract)
        {
            onEnter?.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && !hasBeenInteractedWith && ableToInteract)
        {
            onExit?.Invoke();
        }
    }

    /// <summary>
    /// Translates the assigned interactable object's model by its reference
    /// </summary>
    public void TranslateBy()
    {
        StartCoroutine(TranslateModel());
    }

    /// <summary>
    /// Moves the model over timeToTranslate seconds, ending exactly at the end position.
    /// </summary>
    private System.Collections.IEnumerator TranslateModel()
    {
        // Start and end are captured per call, so calling TranslateBy twice moves the model by
        // twice the offset.
        Vector3 initialPosition = objectModel.transform.position;
        Vector3 endPosition = initialPosition + translateBy;

        float t = 0;

        // t grows by deltaTime/timeToTranslate after each frame, e.g. 2 s at 60 fps adds about
        // 0.0083 per frame over roughly 120 frames; a timeToTranslate of 0 makes t infinite after
        // one frame, so the model snaps to the end.
        while (t < 1)
        {
            objectModel.transform.position = Vector3.Lerp(initialPosition, endPosition, t);
            yield return null;
            t += Time.deltaTime / timeToTranslate;
        }
        objectModel.transform.position = endPosition;
    }

    /// <summary>
    /// Re-enabling this alone does not restore interaction once hasBeenInteractedWith is true.
    /// </summary>
    public bool AbleToInteract
    {
        get { return ableToInteract; }
        set { ableToInteract = value; }
    }
}
