using UnityEngine;

class MenuSupercourtsButton : GPBehavior
{
	void OnClick()
	{
		// Any active promotion whose bundle is not current blocks entry. With no active
		// promotions, the view opens.
		bool superCourtBundlesUpToDate = true;
		foreach(Promotion promo in PromotionAgent.promotions.Values)
		{
			//do not ever check inactive promotions - they can never by up to date and we might get really old ones
			if(!promo.active) continue;
			if (!ResourcesAgent.BundleIsCurrent(promo.code_name))
			{
				superCourtBundlesUpToDate = false;
				break;
			}
		}
		
		if(!superCourtBundlesUpToDate)
		{
			// The menu stays open here, so the user can retry later.
			GenericPopup.Show("Updating", "Super Courts are updating right now.  Please come back in a minute.");
			return;
		}

		Menu.instance.Close();
		ViewManager.Push(typeof(SupercourtsView));
	}
}
