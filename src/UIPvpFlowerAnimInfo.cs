/*
 * Drives one panel of flower slots. Init places a flower Animation under every slot, and
 * SetFlowerToState snaps the flowers to a count without playback. PlayFlowerToState animates
 * toward a count one or two flowers at a time and returns how long to wait. curShowCount counts
 * shown flowers, curIndex is the slot used next, and visibility is only the canvas group's alpha.
 */
using UnityEngine;

public class UIPvpFlowerAnimInfo : MonoBehaviour
{

    [SerializeField]GameObject[] parentSlots;

    Animation[] anisFlower;

    [SerializeField]
    CanvasGroup canGrp;

    [SerializeField]
    Animation aniCanGrp;

    [SerializeField]
    int mIndex;

    /// <summary>
    /// Clamped to 0..sumCount-1, so after the last slot blooms it stays on that slot rather than
    /// moving past the array.
    /// </summary>
    int curIndex
    {
        get
        {
            return mIndex;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            if (value >= sumCount)
            {
                value = sumCount - 1;
            }
            mIndex = value;
        }
    }

    public int sumCount
    {
        get
        {
            return parentSlots.Length;
        }
    }

    public int curShowCount;

    void Start()
    {
        
    }

    public void Init(Animation prbFlower)
    {
        anisFlower = new Animation[parentSlots.Length];
        for (int i = 0; i < parentSlots.Length; i++)
        {
            anisFlower[i] = KMTools.AddChild<Animation>(parentSlots[i], prbFlower, true, false);
        }
    }

    public void SetActive(bool state)
    {
        // Changes alpha only, so the GameObject stays active while the panel is invisible.
        canGrp.alpha = state ? 1 : 0;
    }

    public float PlayActive(bool state)
    {
        string name = state ? "FlowerPanent@FadeIn" : "FlowerPanent@FadeOut";
        AnimationClip clip = aniCanGrp.GetClip(name);
        aniCanGrp.Play(name);
        return clip.length;
    }

    public void SetFlowerToState(int count)
    {
        curShowCount = count;
        // When count equals sumCount, the clamp leaves curIndex one below curShowCount, for
        // example 3 with 4 shown, so PlayOneFadeOut fades slot 3 directly.
        curIndex = count;
        for (int i = 0; i < anisFlower.Length; i++)
        {
            bool isBloom = i < count;
            string clipName = isBloom ? "BloomFinish@Flower" : "FadeOutFinish@Flower";
            anisFlower[i].Play(clipName);
            // Sample applies the clip's end pose at once instead of animating toward it.
            anisFlower[i].Sample();
        }
    }
    
    public float PlayFlowerToState(int count)
    {
        if (count < 0 || count > parentSlots.Length)
        {
            Debug.Log("设置了错误的数量");
            return 0;
        }

        // A target below the shown count fades out just one flower; a target above it blooms one,
        // or two with the second 0.5 s later.
        int sub = count - curShowCount;
        float waitTime = 0;
        if (sub < 0)
        {
            if (curShowCount == 0)
            {
                return 0;
            }
            return PlayOneFadeOut();
        }
        else if (sub > 0)
        {
            if (curShowCount == count)
            {
                return 0;
            }
            waitTime = PlayOneBloom();
            if (sub == 2)
            {
                float oldTime = waitTime;
                waitTime = 0.5f;
                // The second bloom is scheduled by method name 0.5 s later, so with a 0.8 s clip
                // the caller waits 1.3 s.
                Invoke("PlayOneBloom", waitTime);
                waitTime += oldTime;
            }
            return waitTime;
        }

        Debug.Log("设置的数量与当前的相等 count " + count + "  curIndex " + curIndex);
        return 0;

    }

    float PlayOneBloom()
    {
        if (curIndex < sumCount)
        {
            curShowCount++;
            anisFlower[curIndex].enabled = true;
            AnimationClip clip = anisFlower[curIndex].GetClip("Bloom@Flower");
            // Stopping first restarts the clip from its beginning if the flower is mid-animation.
            anisFlower[curIndex].Stop();
            anisFlower[curIndex].Play("Bloom@Flower");
            curIndex++;
            return clip.length;
        }
        return 0;
    }

    float PlayOneFadeOut()
    {
        // After blooms, curIndex points at the next empty slot, which equals curShowCount, so
        // stepping back selects the last shown flower. Example: with 2 shown, curIndex 2 becomes 1
        // and slot 1 fades.
        if (curIndex == curShowCount)
        {
            curIndex--;
        }

        if (0 <= curIndex)
        {
            curShowCount--;
            anisFlower[curIndex].Stop();
            AnimationClip clip = anisFlower[curIndex].GetClip("Fade@Flower");
            anisFlower[curIndex].enabled = true;
            anisFlower[curIndex].Play("Fade@Flower");
            return clip.length;
        }
        return 0;
    }

    void Update()
    {
    }

    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);


    }
    #endregion
}
