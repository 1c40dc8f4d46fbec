using UnityEngine;
using SonicBloom.Koreo;
using UnityEngine.UI;
public class UIRhyLaneNoteObj : MonoBehaviour
{
    [SerializeField]
    public Image img;

    KoreographyEvent trackedEvent;
    UIRhyLane laneController;
    UIRhyLaneCtrl gameController;

    public void Initialize(KoreographyEvent evt, UIRhyLane laneCont, UIRhyLaneCtrl gameCont)
    {
        trackedEvent = evt;
        laneController = laneCont;
        gameController = gameCont;
        UpdatePosition();
    }

    void Reset()
    {
        trackedEvent = null;
        laneController = null;
        gameController = null;
    }

    static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(from.x + ((to.x - from.x) * t), from.y + ((to.y - from.y) * t), from.z + ((to.z - from.z) * t));
    }

    // Update is called once per frame
    void Update()
    {
        if (gameController)
        {
            UpdatePosition();
        }

    }

    /// <summary>
    /// Places the note on its target's x, offset by how far its event lies from now, converted into
    /// units at noteSpeed. dir makes the note travel toward the target from either side.
    /// </summary>
    public void UpdatePosition()
    {
        float sampleDistance = gameController.SampleRate/ gameController.noteSpeed;
        var targetPos = laneController.TargetPosition;
        float dir = targetPos.x - laneController.SpawnPosition.x > 0 ? 1 : -1;
        targetPos.x += (gameController.DelayedSampleTime - trackedEvent.StartSample) / sampleDistance * dir;
        transform.position = targetPos;
        // A note that crosses the target pulses the centre and is pooled without counting as a
        // hit.
        if (dir > 0 && transform.position.x > laneController.TargetPosition.x || dir < 0 && transform.position.x < laneController.TargetPosition.x)
        {
            gameController.CenterEffect();
            laneController.ReturnNoteObjectToPool(this);
            Reset();
        }
    }

    public bool IsNoteHittable()
    {
        int hitWindow = gameController.HitWindowSampleWidth;
        return Mathf.Abs(GetCurNode()) <= hitWindow;
    }

    /// <summary>
    /// Positive means the event is still ahead; negative means it has passed.
    /// </summary>
    public int GetCurNode()
    {
        int myStartSample = trackedEvent.StartSample;

        // This uses a time that compensates for pitch changes and the lead-in property of GameController.
        int currentSampleTime = gameController.DelayedSampleTime;
        return myStartSample - currentSampleTime;
    }

    /// <summary>
    /// Determines whether this instance is missed.  
    /// 
    /// This is based on the distance in samples (current vs note) 
    /// and compares it against the hit window width in samples.
    /// </summary>
    /// <returns><c>true</c> if this instance is missed; otherwise, <c>false</c>.</returns>
    public bool IsNoteMissed()
    {
        bool isMissed = true;
        // A disabled, pooled note always counts as missed.
        if (this.enabled)
        {
            int myStartSample = trackedEvent.StartSample;

            // This uses a time that compensates for pitch changes and the lead-in property of GameController.
            int currentSampleTime = gameController.DelayedSampleTime;
            int hitWindow = gameController.HitWindowSampleWidth;
            isMissed = (currentSampleTime - myStartSample) > hitWindow;
        }
        return isMissed;
    }

    private void ReturnToPool()
    {
        if (laneController)
        {
            laneController.ReturnNoteObjectToPool(this);
            Reset();
        }
        else
        {
            // A note with no lane has already been returned, so a second return is only logged.
            Debug.Log("obj is push!!! ", gameObject);
        }
    }
    public void OnHit()
    {
        ReturnToPool();
    }

    public void OnClear()
    {
        ReturnToPool();
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
