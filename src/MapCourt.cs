/*
 * Holds a Court and offers two empty virtual Initialize overloads for subclasses to fill.
 */
using UnityEngine;


public class MapCourt : GPBehavior {
	public Court court;
	
	public MapCourt() {
	}

	public virtual void Initialize(Court court) {
	}

	public virtual void Initialize(Court court, bool isUnLocked, bool isCompleted) {
	}
}
