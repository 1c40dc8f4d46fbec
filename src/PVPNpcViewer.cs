/*
 * Holds the candidate NPC spots for one crowd view and hands out a random subset of them.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;

public class PVPNpcViewer : MonoBehaviour {
    [SerializeField]
    private Transform[] npcPos;

    private void Start() {
    }

    public List<Transform> GetRandomList(int count) {
        List<Transform> results = new List<Transform>(npcPos);

        // Removes random entries until count remain, keeping the original order; a count at or
        // above the array length returns every spot.
        while (count < results.Count) {
            results.RemoveAt(Random.Range(0, results.Count));
        }

        return results;
    }
}
