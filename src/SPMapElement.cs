/*
 * Marker element type for the single-player map, with no behaviour of its own.
 */
using UnityEngine;

class SPMapElement : ViewElement {}
