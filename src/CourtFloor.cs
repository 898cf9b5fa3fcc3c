/*
 * Colors the court's line and fill pieces from the team tied to the selected court, and shows
 * either the wood or the asphalt floor. Awake applies the skin, then switches the asphalt texture
 * to bilinear filtering, and OnDestroy puts back the mode it found. Every collision with the floor
 * is reported as a bounce effect.
 */
using UnityEngine;

/*
** Spawn the court floor and set the current court.
*/
class CourtFloor : GPBehavior
{
    public GameObject edgeLine;
    public GameObject halfCourtLine;
    public GameObject threePointLine;
    public GameObject keyLine;
    public GameObject keyLowerSemicircleLine;
    public GameObject keyUpperSemicircleLine;
    public GameObject keyEdgeFill;
    public GameObject keyFill;
    public GameObject keyLowerSemicircleFill;
    public GameObject keyUpperSemicircleFill;
    public GameObject asphalt;
    public GameObject wood;
    public GameObject sidelineLeft;
    public GameObject sidelineRight;
    private Texture asphaltTexture;
    private FilterMode asphaltFilterMode;

    private void Awake()
    {
        ApplySkin();
        asphaltTexture = asphalt.renderer.material.mainTexture;
        asphaltFilterMode = asphaltTexture.filterMode;
        asphaltTexture.filterMode = FilterMode.Bilinear;
    }

    private void OnDestroy()
    {
        asphaltTexture.filterMode = asphaltFilterMode;
    }

    public void ApplySkin()
    {
        // With no selected court, every piece stays as authored in the scene.
        var court = Broker.SelectedCourt;
        if (court == null)
        {
            return;
        }

        Team team = null;
        var promotion = court.Promotion;
        var king = court.King;

        // Teams resolve in this order: the promotion's team, else the single-player city's team,
        // else the royal team named in Team.RoyalTeams at royal_level (found by short name), else
        // the king's favorite team. An MP court with none of these has no team.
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

        // Wood is the default and is kept only when a team's code name is not in the switch below.
        bool isWoodCourt = true;
        if (team != null)
        {
            edgeLine.renderer.material.color = team.edge_color;
            halfCourtLine.renderer.material.color = team.half_court_color;
            threePointLine.renderer.material.color = team.three_point_color;
            keyLine.renderer.material.color = team.key_line_color;
            keyLowerSemicircleLine.renderer.material.color = team.key_lower_semicircle_line_color;
            keyUpperSemicircleLine.renderer.material.color = team.key_upper_semicircle_line_color;

            // A fill with zero alpha is switched off rather than drawn transparent; this method
            // never switches a piece back on.
            if (team.key_edge_fill_color.a > 0.0f)
            {
                keyEdgeFill.renderer.material.color = team.key_edge_fill_color;
            }
            else
            {
                keyEdgeFill.active = false;
            }

            if (team.key_fill_color.a > 0.0f)
            {
                keyFill.renderer.material.color = team.key_fill_color;
            }
            else
            {
                keyFill.active = false;
            }

            if (team.key_lower_semicircle_fill_color.a > 0.0f)
            {
                keyLowerSemicircleFill.renderer.material.color = team.key_lower_semicircle_fill_color;
            }
            else
            {
                keyLowerSemicircleFill.active = false;
            }

            if (team.key_upper_semicircle_fill_color.a > 0.0f)
            {
                keyUpperSemicircleFill.renderer.material.color = team.key_upper_semicircle_fill_color;
            }
            else
            {
                keyUpperSemicircleFill.active = false;
            }

            // Both sidelines share one color and are shown or hidden together.
            if (team.sideline_color.a > 0.0f)
            {
                sidelineLeft.renderer.material.color = team.sideline_color;
                sidelineRight.renderer.material.color = team.sideline_color;
            }
            else
            {
                sidelineLeft.active = false;
                sidelineRight.active = false;
            }

            // These four code names get asphalt; every other team gets wood.
            switch (team.code_name)
            {
                case "driveway":
                case "park":
                case "field":
                case "college":
                    isWoodCourt = false;
                    break;
            }
        }
        else
        {
            // Without a team the floor is asphalt, line colors are left unchanged, and all fills
            // and sidelines are hidden.
            isWoodCourt = false;
            keyEdgeFill.active = false;
            keyFill.active = false;
            keyLowerSemicircleFill.active = false;
            keyUpperSemicircleFill.active = false;
            sidelineLeft.active = false;
            sidelineRight.active = false;
        }

        asphalt.active = !isWoodCourt;
        wood.active = isWoodCourt;
    }

    /// <summary>
    /// The event targets the object that hit the floor, not the floor itself.
    /// </summary>
    private new void OnCollisionEnter(Collision collision)
    {
        EffectsConduit.TriggerEvent(collision.gameObject, EffectEvent.Type.Bounced, string.Empty, 0);
    }
}
