/*
 * Opens the super courts view only when every active promotion's bundle is current. Otherwise it
 * shows an updating popup and leaves the filter menu open.
 */
using UnityEngine;

class SuperCourtsButton : GPBehavior {

	public SuperCourtsButton () {
	}
	
	private void OnClick ()
	{
		bool updated = true;
		foreach (Promotion p in PromotionAgent.promotions.Values) {
			if (!p.active)
				continue;
			
			if (!ResourcesAgent.BundleIsCurrent(p.code_name)) {
				updated = false;
				break;
			}
		}
		if (!updated) {
			GenericPopup.Show("Updating", "Super Courts are updating right now.  Please come back in a minute.");
			return;
		}
		
		MPFilterButton.instance.Close();
		ViewManager.Push(typeof(SupercourtsView));
	}
}
