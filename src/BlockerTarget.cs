/*
 * Attaches a blocker to the game camera with no local rotation and plays one of two crossing
 * animations, chosen 50/50.
 */
using UnityEngine;

public class BlockerTarget : OpponentTarget {
    void Start() {
        gameObject.transform.parent = Broker.GameCamera.transform;
        gameObject.transform.localRotation = Quaternion.identity;
        bool fromLeft = Random.Range(0, 2) == 0;
        animation.Play(fromLeft ? "BlockerLeftToRight" : "BlockerRightToLeft");
    }

    void Cleanup() {
        GameObject.Destroy(gameObject);
    }
}
