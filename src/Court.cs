/*
 * Holds a court's data: name, king, owning city, royal level, promotion and sponsor ids, two
 * nearby cities and map geometry. Each id link resolves to null when the id is zero and otherwise
 * through a lookup on every read.
 */
using UnityEngine;

public class Court : GPBase {
    #region Explicitly Declared Values
    public int id;
    public string name;
    public int king;
    public int sp_city;
    public bool is_unnameable;
    public bool is_super;
    public int royal_level;
    
    public int promotion;
    public int sponsor;

    public int near_sp_city1;
    public int near_sp_city2;
    public Vector2 center;
    public Vector2 extents;
    public bool royalCanShoot;
    public string callout;
    /// <summary>
    /// Vector2.one serves as the no-value marker; while trueCenter equals it, Center returns
    /// center.
    /// </summary>
    public Vector2 trueCenter = Vector2.one;
    public LocalCanShoot localCanShoot;
    #endregion

    /// <summary>
    /// near_sp_city1, near_sp_city2 and localCanShoot are not copied and keep their current values.
    /// </summary>
    public void CopyData(Court court)
    {
        id = court.id;
        name = court.name;
        king = court.king;
        sp_city = court.sp_city;
        is_unnameable = court.is_unnameable;
        is_super = court.is_super;
        royal_level = court.royal_level;

        promotion = court.promotion;
        sponsor = court.sponsor;

        center = court.center;
        extents = court.extents;

        royalCanShoot = court.royalCanShoot;
        trueCenter = court.trueCenter;
        callout = court.callout;
    }

    public Sponsor Sponsor
    {
        get { return sponsor == 0 ? null : SponsorAgent.GetSponsorById(sponsor); }
    }

    public Promotion Promotion
    {
        get { return promotion == 0 ? null : PromotionAgent.GetPromotionById(promotion); }
    }

    public SPCity SPCity
    {
        get { return sp_city == 0 ? null : SPCityAgent.GetSPCityById(sp_city); }
    }

    public SPCity NearSPCity1
    {
        get { return near_sp_city1 == 0 ? null : SPCityAgent.GetSPCityById(near_sp_city1); }
    }

    public SPCity NearSPCity2
    {
        get { return near_sp_city2 == 0 ? null : SPCityAgent.GetSPCityById(near_sp_city2); }
    }

    public PlayerCourt King
    {
        get { return king == 0 ? null : PlayerCourtAgent.GetPlayerCourtById(king); }
    }

    public bool IsMPCourt
    {
        // A court without a city counts as multiplayer.
        get { return sp_city == 0; }
    }

    public Vector2 Center
    {
        get { return trueCenter == Vector2.one ? center : trueCenter; }
    }

    public bool CanShoot
    {
        // At royal level 0 the local state decides, true only for Yes; above 0 royalCanShoot
        // decides. Example: royal_level 2 with royalCanShoot false gives false even when
        // localCanShoot is Yes.
        get { return royal_level == 0 ? localCanShoot == LocalCanShoot.Yes : royalCanShoot; }
    }

    public enum LocalCanShoot
    {
        Yes,
        OutOfRange,
        SPCityLocked
    }
}
