using UnityEngine;
using System.Collections.Generic;
using SonicBloom.Koreo;

/// <summary>
/// One note lane: spawns pooled notes ahead of their Koreography events and tracks them until hit,
/// cleared or passed.
/// </summary>
public class UIRhyLane : MonoBehaviour
{

    [EventID]
    public string eventId;

    [SerializeField]
    private Transform spawnTrans;
    [SerializeField]
    private Transform despawnTrans;

    [Tooltip("The archetype (blueprints) to use for generating notes.  Can be a prefab.")]
    [SerializeField]
    private UIRhyLaneNoteObj noteObjectArchetype;
    
    /// <summary>
    /// Target and despawn are the same point; notes hit their timing at the despawn transform.
    /// </summary>
    public Vector3 SpawnPosition
    {
        get
        {
            return spawnTrans.position;
        }
    }

    public Vector3 TargetPosition
    {
        get
        {
            return despawnTrans.position;
        }
    }

    public Vector3 DespawnPos
    {
        get
        {
            return despawnTrans.position;
        }
    }

    private UIRhyLaneCtrl gameController;

    private int pendingEventIdx = 0;
    private List<KoreographyEvent> laneEvents = new List<KoreographyEvent>();
    private List<UIRhyLaneNoteObj> trackedNotes = new List<UIRhyLaneNoteObj>();

    private List<UIRhyLaneNoteObj> noteObjectPool = new List<UIRhyLaneNoteObj>();

    public void Initialize(UIRhyLaneCtrl controller)
    {
        gameController = controller;
    }

    /// <summary>
    /// Works on a copy because OnClear takes each note out of trackedNotes while the loop runs.
    /// </summary>
    public void Reset()
    {
        pendingEventIdx = 0;
        laneEvents.Clear();

        // Return notes to pool.
        List<UIRhyLaneNoteObj> copy = new List<UIRhyLaneNoteObj>();
        copy.AddRange(trackedNotes);
        for (int i = 0; i < copy.Count; i++)
        {
            copy[i].OnClear();
        }
        trackedNotes.Clear();
    }

    /// <summary>
    /// Registers in Awake so the controller already knows every lane when its Start assigns the
    /// Koreography.
    /// </summary>
    void Awake()
    {
        Singleton<UIRhyLaneCtrl>.instance.AddNodeLane(this);
    }

    void Start()
    {
    }


    public void UpdateEvent()
    {
        if (laneEvents != null && laneEvents.Count > 0)
        {
            CheckSpawnNext();
        }
    }

    /// <summary>
    /// Travel time from spawn to target in samples. Example: 5 units at noteSpeed 10 takes 0.5 s,
    /// so 22050 samples at 44100 Hz.
    /// </summary>
    private int GetSpawnSampleOffset()
    {
        // Calculate the distance from where the notes will spawn and where they will write to in seconds.
        float distSpawnToWrite = Vector3.Distance(SpawnPosition, DespawnPos);
        double spawnOffsetInSeconds = distSpawnToWrite / gameController.noteSpeed;

        // Get that distance in samples so that events can be analyzed and notes spawned accordingly.
        int spawnOffsetInSamples = (int)(spawnOffsetInSeconds * gameController.SampleRate);
        return spawnOffsetInSamples;
    }

    /// <summary>
    /// Only the oldest tracked note can be hit, so inputs resolve in spawn order.
    /// </summary>
    public void CheckNoteHit()
    {
        if (trackedNotes.Count == 0)
        {
            return;
        }

        UIRhyLaneNoteObj curNodeObj = trackedNotes[0];
        if (trackedNotes.Count > 0 && curNodeObj.IsNoteHittable())
        {
            trackedNotes.Remove(curNodeObj);
            curNodeObj.OnHit();
        }
    }

    /// <summary>
    /// Spawns every pending event whose start falls within the travel lead time, so several notes
    /// can appear in one frame. Events must be sorted by StartSample.
    /// </summary>
    private void CheckSpawnNext()
    {
        int spawnOffsetInSamples = GetSpawnSampleOffset();
        int currentSampleTime = gameController.DelayedSampleTime;

        while (pendingEventIdx < laneEvents.Count && laneEvents[pendingEventIdx].StartSample < (currentSampleTime + spawnOffsetInSamples))
        {
            KoreographyEvent staySignal = laneEvents[pendingEventIdx];
            UIRhyLaneNoteObj instance = GetFreshNoteObject();

            instance.Initialize(staySignal, this, gameController);
            trackedNotes.Add(instance);
            pendingEventIdx++;
        }
    }

    /// <summary>
    /// Access for other classes to get a commonly-speced piece of NoteObject content.
    /// </summary>
    /// <returns>The note object.</returns>
    public UIRhyLaneNoteObj GetFreshNoteObject()
    {
        // Grab a piece from the pool if we have one.
        UIRhyLaneNoteObj newNoteObj;
        if (noteObjectPool.Count > 0)
        {
            newNoteObj = noteObjectPool[0];
            noteObjectPool.RemoveAt(0);
        }
        else
        {
            // If the pool has nothing for us, build a new one and...
            newNoteObj = KMTools.AddChild<UIRhyLaneNoteObj>(gameObject, noteObjectArchetype);
        }

        // ... we should enable it and return it.
        newNoteObj.img.sprite = pendingEventIdx % 2 == 0 ? gameController.sprNote1 : gameController.sprNote2;

        newNoteObj.gameObject.SetActive(true);
        newNoteObj.enabled = true;
        return newNoteObj;
    }

    /// <summary>
    /// Safe to call twice: the pool never gets duplicates, and the note leaves the tracked list if
    /// it is still there.
    /// </summary>
    public void ReturnNoteObjectToPool(UIRhyLaneNoteObj obj)
    {
        if (obj != null)
        {
            obj.enabled = false;
            obj.gameObject.SetActive(false);

            if (!noteObjectPool.Contains(obj))
            {
                noteObjectPool.Add(obj);
            }

            if (trackedNotes.Contains(obj))
            {
                trackedNotes.Remove(obj);
            }
        }
    }

    public void AddEventToLane(KoreographyEvent evt)
    {
        laneEvents.Add(evt);
    }

    /// <summary>
    /// Copies the track's events, since Reset clears the lane's list; a null list keeps the current events.
    /// </summary>
    public void AddEventsToLane(List<KoreographyEvent> list)
    {
        if (list == null)
        {
            return;
        }
        laneEvents = new List<KoreographyEvent>(list);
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
