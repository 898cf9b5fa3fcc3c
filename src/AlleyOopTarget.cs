/*
 * Declares a CoachedTarget subtype whose Awake does nothing.
 */
using UnityEngine;

public class AlleyOopTarget : CoachedTarget {
	void Awake() {

	}
}
