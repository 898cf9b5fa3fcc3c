/*
 * Flashes glare sprites at random points. Begin spawns maxItems prefab children at zero scale into
 * a pool, and each one runs its own endless coroutine that waits, moves, scales up, holds and
 * scales back down. Stop ends the coroutines and plays every scale tween in reverse, destroying
 * each object when its tween finishes, so a later Begin builds a fresh pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class RandomGlare : GPBehavior {
    public int maxItems = 3;
    public float minDelay = 0.2f;
    public float maxDelay = 0.7f;
    public float minLifetime = 0.1f;
    public float maxLifetime = 0.2f;
    /// <summary>
    /// Local-space rectangle from which each flash position is drawn.
    /// </summary>
    public Rect spawnRect;
    public GameObject prefab;
    GameObject[] pool;
    
    public void Begin() {
        InitialSpawn();
    }
    
    public void Stop() {
        StopAllCoroutines();
        for (int i = 0; i < maxItems; ++i) {
            GameObject item = pool[i];
            TweenScale tween = item.GetComponent<TweenScale>();
            // Destroying in the finish callback lets the shrink play out first.
            tween.onFinished = OnStopTweenFinished;
            tween.Play(false);
        }
    }
    
    void OnStopTweenFinished(UITweener tweener) {
        Destroy(tweener.gameObject);
    }
    
    void InitialSpawn() {
        pool = new GameObject[maxItems];
        for (int i = 0; i < maxItems; ++i) {
            GameObject item = NGUITools.AddChild(gameObject, prefab);
            item.transform.localScale = Vector3.zero;
            pool[i] = item;
            StartCoroutine(Spawn(item));
        }
    }
    
    /// <summary>
    /// Each cycle waits 0.2 to 0.7 seconds by default, jumps to a random point in spawnRect and
    /// grows. It then stays 0.1 to 0.2 seconds and shrinks for the tween's duration before the next
    /// cycle.
    /// </summary>
    IEnumerator Spawn(GameObject instance) {
        TweenScale tweenScale = instance.GetComponent<TweenScale>();
        Transform instanceTransform = instance.transform;
        Vector3 localPosition = Vector3.zero;
        for (;;) {
            yield return new WaitForSeconds(
                Random.Range(minDelay, maxDelay));
            localPosition.x = Random.Range(spawnRect.xMin, spawnRect.xMax);
            localPosition.y = Random.Range(spawnRect.yMin, spawnRect.yMax);
            instanceTransform.localPosition = localPosition;
            instanceTransform.localScale = Vector3.zero;
            tweenScale.Play(true);
            yield return new WaitForSeconds(
                Random.Range(minLifetime, maxLifetime));
            tweenScale.Play(false);
            yield return new WaitForSeconds(tweenScale.duration);
        }
    }
}
