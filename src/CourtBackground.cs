/*
 * Keeps one court backdrop under this object, loaded from "Courts/" plus the name from
 * GetCourtName, and swaps it when that name changes. Awake spawns the first one. ApplySkin either
 * plays that backdrop's intro once or, on a new name, reverses the old backdrop's intro, starts
 * the new intro halfway through and destroys the old backdrop at the end.
 */
using UnityEngine;

/*
** Spawn the court walls and banners.
*/
class CourtBackground : GPBehavior
{
    private bool didIntroAnimation;
    private string currentCourtPath = string.Empty;

    private GameObject background;
    private GameObject oldBackground;

    private void Awake()
    {
        currentCourtPath = "Courts/" + GetCourtName();
        background = SpawnBackground(currentCourtPath);
    }

    public void ApplySkin()
    {
        var courtPath = "Courts/" + GetCourtName();
        // On the same court only the first call plays the intro; later calls return at once.
        if (currentCourtPath == courtPath)
        {
            if (didIntroAnimation)
            {
                return;
            }
            didIntroAnimation = true;
            IntroBackground();
            return;
        }

        currentCourtPath = courtPath;
        oldBackground = background;
        background = SpawnBackground(currentCourtPath);
        var anim = oldBackground.animation;
        var state = anim["intro"];

        // Speed -1 starting from normalized time 1 runs the intro from its end back to its start.
        state.speed = -1f;
        state.normalizedTime = 1f;
        anim.Play("intro");

        // With a 2 s intro, the new intro starts at 1 s and the old backdrop is destroyed at 2 s.
        Invoke("IntroBackground", state.length/2f);
        Invoke("Cleanup", state.length);
    }

    private void IntroBackground()
    {
        background.animation.Play("intro");
    }

    private void Cleanup()
    {
        if (oldBackground)
        {
            Destroy(oldBackground);
        }
    }

    private static string defaultCourtBackground = null;
    
    public static string GetCourtName()
    {
        // The default name is read from config once and cached. It is used when no court is
        // selected or no team resolves, and teams resolve in the same order as in
        // CourtFloor.ApplySkin.
        if (defaultCourtBackground == null)
        {
            defaultCourtBackground = ELMERIA.Config.GetString("defaultCourtBackground");
        }
        string skin = defaultCourtBackground;
        if (Broker.SelectedCourt != null)
        {
            var court = Broker.SelectedCourt;
            Team team = null;
            var promotion = court.Promotion;
            var king = court.King;
            if (promotion != null)
            {
                team = promotion.Team;
            }
            else if (!court.IsMPCourt)
            {
                team = court.SPCity.Team;
            }
            else if (court.royal_level > 0)
            {
                team = TeamAgent.FindTeamByShortName(Team.RoyalTeams[court.royal_level]);
            }
            else if (king != null)
            {
                team = king.Player.FavoriteTeam;
            }
            if (team != null)
            {
                skin = team.code_name;
            }
        }

        return skin;
    }

    private GameObject SpawnBackground(string resource)
    {
        var prefab = ResourcesAgent.Load(resource) as GameObject;
        var go = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        var tr = go.transform;
        tr.parent = transform;
        tr.localPosition = Vector3.zero;
        tr.localRotation = Quaternion.identity;
        tr.localScale = Vector3.one;
        go.animation.clip = go.animation["intro"].clip;
        go.animation.Sample();
        return go;
    }
}
