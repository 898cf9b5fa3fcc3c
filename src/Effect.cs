/*
 * An empty type used as the element of effect result lists.
 */
using UnityEngine;

public class Effect
{
}
