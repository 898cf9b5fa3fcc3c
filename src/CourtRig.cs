/*
 * Instantiates the normal or the tutorial camera rig prefab as a child of this object. It chooses
 * the tutorial rig when a tutorial is active.
 */
using UnityEngine;

/*
** Instantiate the proper camera rig.
*/
class CourtRig : GPBehavior
{
	public GameObject rig;
	public GameObject tutorialRig;

    private void Awake()
    {
        GameObject go;
        bool tutorial = SPTutorialLogic.activeTutorial != SPTutorialLogic.TutorialType.None;

        var court = Broker.SelectedCourt;
        if (court != null && court.IsMPCourt)
        {
            var king = court.King;
            // An MP court with promotion 0 and no king, or a king without a favorite team, also
            // gets the tutorial rig.
            if (court.promotion == 0)
            {
                if (king == null || king.Player.FavoriteTeam == null)
                {
                    tutorial = true;
                }
            }
        }

        if (tutorial)
        {
            go = Instantiate(tutorialRig) as GameObject;
        }
        else
        {
            go = Instantiate(rig) as GameObject;
        }
        go.transform.parent = transform;
    }
}
