/*
 * On wake, adds queueBump to the renderer's material render queue; zero leaves it unchanged.
 */
using UnityEngine;

class RenderQueue : GPBehavior
{
    public int queueBump = 0;

    void Awake()
    {
        renderer.material.renderQueue += queueBump;
    }
}
