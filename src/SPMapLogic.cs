/*
 * Builds and animates the single-player map. Awake picks the starting zoom from tutorial
 * completion and applies it at once. Start fixes the projection offset for the map centre and
 * subscribes to court updates; each update rebuilds all city pins, recentres the map panel and
 * redraws the dotted city links. Zoom 1 is the scaled-in view, where pins and links play staggered
 * intros; zoom 0 pulls the panel back, clamps its horizontal position and plays outros. A static
 * instance and a static zoom with its change event are shared with the zoom and division buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPMapLogic : GPBehavior
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened map.
    /// </summary>
    public static SPMapLogic instance;

    public GameObject plane;
    public GameObject map;
    public GameObject courtPrefab;
    public GameObject courtRoot;
    public GameObject cityLinksRoot;
    public UIAtlas mapAtlas;

	public GameObject mapPanel;
	public GameObject topPaddingObject;
	public GameObject lockIcon;

    /// <summary>
    /// Static, so the level carries over between map instances; outside SP mode, Awake leaves it
    /// unchanged.
    /// </summary>
    private static int zoom = 1;
    public static int Zoom
    {
        get { return zoom; }
        // Subscribers are notified only on an actual change, so setting the current level again
        // does nothing.
        set
        {
            if (zoom != value)
            {
                zoom = value;

                if (onZoomChanged != null)
                    onZoomChanged();
            }
        }
    }
    public static System.Action onZoomChanged;

    /// <summary>
    /// Map centre in degrees, passed to the projection as (longitude, latitude); every pin and link
    /// point is measured relative to its projected pixel.
    /// </summary>
    private float latitude = 38.2f;
    private float longitude = -95f;

    private int mapDimensionW = 350;
    private int mapDimensionH = 180;
    private Vector2 mapPixelOffset = Vector2.zero;
    /// <summary>
    /// Scale factors from projected pixels to map-panel units, computed in Awake.
    /// </summary>
    private float mapPixelRatioW;
    private float mapPixelRatioH;

    private MapProjection mapProjection;

    /// <summary>
    /// Holds up to two city ids at the boundary of completed progress; any slot left unfilled stays
    /// 0.
    /// </summary>
    private int[] edgeCities;

    /// <summary>
    /// False during Awake, so the first zoom application sets values directly instead of tweening
    /// them.
    /// </summary>
    private bool hasStarted = false;

    /// <summary>
    /// Filled by SPCityLinkAgent.UnlockedCities on each court update, then read for pin state and
    /// link dot colour.
    /// </summary>
    private HashSet<int> unlockedCities = new HashSet<int>();
    private HashSet<int> completedCities = new HashSet<int>();

    void Awake()
    {
        instance = this;

        if (Broker.gameMode == Broker.GameMode.SP)
        {
            if (!SPTutorialLogic.IsCompleted)
            {
                zoom = 0;
            }
            else
            {
                zoom = 1;
            }
        }

        onZoomChanged += OnZoomChanged;

        RemoteResourcesAgent.Initialize();

        mapPixelRatioW = 716800f / (float)mapDimensionW;
        mapPixelRatioH = 368640f / (float)mapDimensionH;
        mapProjection = new MapProjection(2, 3);

        // The zoom field is set directly above, so the handler is invoked explicitly here; the
        // setter would not fire for an unchanged level.
        onZoomChanged();
    }

    void Start()
    {
        hasStarted = true;

        Vector2 center = new Vector2(longitude, latitude);
        // The offset is set before subscribing to court updates, so every rebuild measures pins
        // from the projected map centre.
        mapPixelOffset = mapProjection.CoordinatesToPixel(center);

        SPCourtAgent.onSPCourtsChanged += OnSPCourtsChanged;

        RemoteResourcesAgent.SubmitSPData();

        if (SPTutorialLogic.IsCompleted)
        {
            NGUITools.SetActive(lockIcon, false);
        }
    }

    void OnDestroy()
    {
        onZoomChanged -= OnZoomChanged;
        SPCourtAgent.onSPCourtsChanged -= OnSPCourtsChanged;
        instance = null;
    }

    /// <summary>
    /// Redraws the link dots and grows them in; unlike IntroCourts, this does not check the zoom
    /// level.
    /// </summary>
    public void OnTransitionToSPFromMELTANIACourts()
    {
        DrawCityLinks();
        IntroCityLinks();
    }

    /// <summary>
    /// Applies the current zoom to the panel and the top padding, tweening over one second once
    /// started and setting values directly during Awake.
    /// </summary>
    void OnZoomChanged()
    {
		Vector3 newScale = Vector3.one;
		Vector3 newPosition = Vector3.zero;
		Vector3 oldPosition = mapPanel.transform.localPosition;

        switch (zoom)
        {
            case 0:
                newScale = Vector3.one;

				// Zoom 0 clamps panel x to the range -245 to 316 and fixes y at -162; for example,
				// -300 becomes -245 and 10 stays 10.
				if (oldPosition.x < -245f)
				{
					newPosition.x = -245f;
				}
				else if (oldPosition.x > 316f)
				{
					newPosition.x = 316f;
				}
				else
				{
					newPosition.x = oldPosition.x;
				}

				newPosition.y = -162f;

				Vector3 paddingScale = new Vector3(1330f, 219f, 1f);

				if (hasStarted)
				{
					TweenScale.Begin(topPaddingObject, 1f, paddingScale);
					TweenPosition tp = TweenPosition.Begin(mapPanel, 1f, newPosition);
					tp.method = UITweener.Method.EaseInOut;

					// Outros run only for a live zoom change, not during the initial setup in
					// Awake.
					OutroCourts();
				}
				else
				{
					topPaddingObject.transform.localScale = paddingScale;
					mapPanel.transform.localPosition = newPosition;
				}
                break;
            case 1:
                newScale = new Vector3(2, 2, 1);

				paddingScale = new Vector3(1330f, 100f, 1f);

				if (hasStarted)
				{
					TweenScale.Begin(topPaddingObject, 1f, new Vector3(1330f, 100f, 1f));
				}
				else
				{
					topPaddingObject.transform.localScale = paddingScale;
				}

                // Negating the panel position gives back the map point the panel was centred on,
                // so pins nearest the current view appear first; IntroCourts exits unless zoom is
                // 1.
                StartCoroutine(IntroCourts(-oldPosition));
                break;
        }

        if (hasStarted)
        {
            TweenScale ts = TweenScale.Begin(mapPanel, 1f, newScale);
            ts.method = UITweener.Method.EaseInOut;
        }
        else
        {
            mapPanel.transform.localScale = newScale;
        }
    }

    /// <summary>
    /// Walks the links in order and, for each link with exactly one completed end, records the
    /// uncompleted end. It stops after two. If both ends or neither end is completed, nothing is
    /// recorded.
    /// </summary>
    private void DetermineEdgeCities(out int[] edgeCities)
    {
        int edgeCityIndex = 0;
        edgeCities = new int[2];

        foreach (SPCityLink cityLink in SPCityLinkAgent.SPCityLinks)
        {
            bool sourceCompleted = ChallengeProgressTrackerAgent.IsSPCityCompleted(cityLink.source_city);
            bool destCompleted = ChallengeProgressTrackerAgent.IsSPCityCompleted(cityLink.destination_city);

            if (sourceCompleted && !destCompleted)
            {
                edgeCities[edgeCityIndex++] = cityLink.destination_city;
            }
            else if (!sourceCompleted && destCompleted)
            {
                edgeCities[edgeCityIndex++] = cityLink.source_city;
            }

            if (edgeCityIndex == 2) break;
        }
    }

    /// <summary>
    /// Rebuilds every pin from scratch. Old pins are destroyed, city state is refreshed, and each
    /// SP city court is placed by projection and created inactive. The panel is centred on the
    /// selected SP court, or otherwise on the favourite team's court.
    /// </summary>
    private void OnSPCourtsChanged()
    {
        foreach (Transform child in courtRoot.transform)
        {
            // Destroy is deferred to the end of the frame, so the old children still exist while
            // the new pins are added.
            Destroy(child.gameObject);
        }

        SPCityLinkAgent.UnlockedCities(unlockedCities, completedCities);

        SPCity playerFavoriteTeam = SPCityAgent.FindSPCityByTeam(PlayerAgent.LocalPlayer.favorite_team);
        Court playerFavoriteCourt = playerFavoriteTeam != null ? SPCourtAgent.FindCourtBySPCity(playerFavoriteTeam) : null;

        Vector3 centerCourtMapLocation = Vector3.zero;

        Court centerOnCourt;
        // The selected court is used only if it is a non-MP court with royal_level 0; otherwise
        // the favourite team's court is used, and it may be null.
        if (Broker.SelectedCourt != null && !Broker.SelectedCourt.IsMPCourt && Broker.SelectedCourt.royal_level == 0)
        {
            centerOnCourt = Broker.SelectedCourt;
        }
        else
        {
            centerOnCourt = playerFavoriteCourt;
        }

        DetermineEdgeCities(out edgeCities);

        foreach (Court court in SPCourtAgent.Courts.Values)
        {
            if (court.IsMPCourt)
                continue;

            SPCity city = court.SPCity;
            // Only MELTANIA team cities get pins.
            if (city.Team.type != Team.Type.SPCity)
                continue;

            // Projects the court to pixels, subtracts the map-centre offset, then scales each axis
            // by its ratio to get panel-local coordinates.
            Vector2 courtMapPointInPixels = mapProjection.CoordinatesToPixel(court.center) - mapPixelOffset;
            Vector3 courtMapPosition = new Vector3(courtMapPointInPixels.x * mapPixelRatioW, courtMapPointInPixels.y * mapPixelRatioH, 0f);

            GameObject courtObject = NGUITools.AddChild(courtRoot, courtPrefab);
            courtObject.name = city.display_name;

            Transform courtObjectTransform = courtObject.transform;
            courtObjectTransform.localPosition = courtMapPosition;
            courtObjectTransform.parent = courtRoot.transform;

            SPMapCourt mapCourt = courtObject.GetComponent<SPMapCourt>();
            mapCourt.Initialize(court, unlockedCities.Contains(court.sp_city), completedCities.Contains(court.sp_city));

            mapCourt.isEdgeCity = (edgeCities[0] == court.sp_city || edgeCities[1] == court.sp_city);

            // Intro order is measured from the favourite team's pin, not from the centred court;
            // if there is no such pin, the order is measured from the origin.
            if (playerFavoriteCourt != null && court.id == playerFavoriteCourt.id)
            {
                centerCourtMapLocation = courtMapPosition;
            }

            if (centerOnCourt != null && court.id == centerOnCourt.id)
            {
                // Moves the panel by the negative pin position, 180 units lower, then constrains
                // it to the bounds of the enclosing UIPanel.
                Transform mapTransform = mapPanel.transform;
                Vector3 position = -courtObjectTransform.localPosition;
                position.y -= 180f;
                mapTransform.localPosition = position;

                UIPanel panel = NGUITools.FindInParents<UIPanel>(mapPanel);
                panel.ConstrainTargetToBounds(mapTransform, true);
            }

            // Pins start hidden, and IntroCourts reveals them.
            NGUITools.SetActive(courtObject, false);
        }

        if (Broker.gameMode == Broker.GameMode.SP)
        {
            DrawCityLinks();
        }

        StartCoroutine(IntroCourts(centerCourtMapLocation));
    }

    /// <summary>
    /// Orders by ascending squared distance; equal distances come out in no fixed order.
    /// </summary>
    private int CompareDistance(KeyValuePair<float, GameObject> a, KeyValuePair<float, GameObject> b)
    {
        return a.Key.CompareTo(b.Key);
    }

    void IntroCityLinks()
    {
        Transform courtLinkRootTransform = cityLinksRoot.transform;
        int courtLinkCount = courtLinkRootTransform.GetChildCount();

        for (int i = 0; i < courtLinkCount; i++)
        {
            Transform linkTransform = courtLinkRootTransform.GetChild(i);
            // Each dot starts at zero scale and grows to 12x12 in 0.25 s.
            linkTransform.localScale = Vector3.zero;
            GameObject child = linkTransform.gameObject;
            child.active = true;

            TweenScale.Begin(child, 0.25f, new Vector3(12, 12, 1));
        }
    }

    /// <summary>
    /// Reveals pins one every 0.06 s, nearest to center first; for example, 20 pins take about 1.2
    /// s. It stops at the start, or after any pin, once zoom is no longer 1.
    /// </summary>
    IEnumerator IntroCourts(Vector3 center)
    {
        if (zoom != 1)
        {
            yield break;
        }

        IntroCityLinks();

        Transform courtRootTransform = courtRoot.transform;

        int courtCount = courtRootTransform.GetChildCount();
        KeyValuePair < float, GameObject >[] courtDistances = new KeyValuePair<float, GameObject>[courtCount];

        for (int i = 0; i < courtCount; i++)
        {
            Transform childTransform = courtRootTransform.GetChild(i);
            // Squared distance keeps the same order as true distance without a square root.
            float distance = (center - childTransform.localPosition).sqrMagnitude;
            courtDistances[i] = new KeyValuePair<float, GameObject>(distance, childTransform.gameObject);
        }

        Array.Sort(courtDistances, CompareDistance);

        for (int i = 0; i < courtCount; i++)
        {
            GameObject child = courtDistances[i].Value;
            // Pins replaced by a later court update are destroyed by now and skipped.
            if (child == null) continue;
            NGUITools.SetActive(child, true);
            child.animation.Play("intro");

            yield return new WaitForSeconds(0.06f);

            if (zoom != 1)
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Plays each pin's outro animation and shrinks every link dot to zero over 0.25 s, activating
    /// dots first so hidden ones also run the tween.
    /// </summary>
    void OutroCourts()
    {
        // outro court pins
        Transform courtRootTransform = courtRoot.transform;
        int courtCount = courtRootTransform.GetChildCount();

        for (int i = 0; i < courtCount; i++)
        {
            Transform childTransform = courtRootTransform.GetChild(i);
            childTransform.animation.Play("outro");
        }

        // outro city links
        Transform courtLinkRootTransform = cityLinksRoot.transform;
        courtCount = courtLinkRootTransform.GetChildCount();
        for (int i = 0; i < courtCount; i++)
        {
            GameObject child = courtLinkRootTransform.GetChild(i).gameObject;
            child.active = true;
            TweenScale.Begin(child, 0.25f, Vector3.zero);
        }
    }

    /// <summary>
    /// Replaces the link dots. It precomputes cubic Bezier weights for 100 samples, then for each
    /// link bends a curve between the two projected courts and drops a dot every 25 units of curve
    /// length.
    /// </summary>
    void DrawCityLinks()
    {
        foreach (Transform child in cityLinksRoot.transform)
        {
            Destroy(child.gameObject);
        }

        // t runs 0, 0.01 up to 0.99, so the last sample stops just short of the destination; at t
        // = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
        int iterations = 100;
        float step = 1f / iterations;
        float t = 0f;

        float[] q0s = new float[iterations];
        float[] q1s = new float[iterations];
        float[] q2s = new float[iterations];
        float[] q3s = new float[iterations];

        // Bezier Curve Calcuation

        for (int i = 0; i < iterations; i++)
        {
            float it = 1f - t;
            float itt = it * it;
            q0s[i] = itt * it;
            q1s[i] = itt * t * 3;

            float tt = t * t;
            q2s[i] = it * tt * 3;
            q3s[i] = tt * t;

            t += step;
        }

        Vector2 p0 = Vector2.zero;
        Vector2 p1 = Vector2.zero;
        Vector2 p2 = Vector2.zero;
        Vector2 p3 = Vector2.zero;


        foreach (SPCityLink cityLink in SPCityLinkAgent.SPCityLinks)
        {
            Court sourceCourt = SPCourtAgent.FindCourtBySPCity(cityLink.source_city);
            Court destinationCourt = SPCourtAgent.FindCourtBySPCity(cityLink.destination_city);

            // City To City SPCityLinks
            SPCity linkCity = SPCityAgent.GetSPCityById(cityLink.source_city);
            // Links are skipped when the source city is not an MELTANIA team city; the destination is
            // not checked.
            if (linkCity.Team.type != Team.Type.SPCity) continue;

            Vector2 sourcePoint = mapProjection.CoordinatesToPixel(sourceCourt.center) - mapPixelOffset;
            p0 = new Vector2(sourcePoint.x * mapPixelRatioW, sourcePoint.y * mapPixelRatioH);

            Vector2 destPoint = mapProjection.CoordinatesToPixel(destinationCourt.center) - mapPixelOffset;
            p3 = new Vector2(destPoint.x * mapPixelRatioW, destPoint.y * mapPixelRatioH);

            // Control points default to an offset of (0, -100) from each end when the link carries
            // no adjustment; a zero adjustment counts as none.
            float px = 0;
            float py = -100;
            Vector2 adjustment = new Vector2(px, py);

            p1 = p0 + (cityLink.map_adjustment_p1 == Vector2.zero ? adjustment : cityLink.map_adjustment_p1);
            p2 = p3 + (cityLink.map_adjustment_p2 == Vector2.zero ? adjustment : cityLink.map_adjustment_p2);

            Vector2 prev = Vector2.zero;
            Vector2 p = Vector2.zero;
            float rollingDistance = 0f;

            float DotDistance = 25f;
            for (int i = 0; i < iterations; i++)
            {
                prev = p;

                p = q0s[i] * p0 + q1s[i] * p1 + q2s[i] * p2 + q3s[i] * p3;

                // The first sample equals p0 while prev is still zero, so it is skipped. This also
                // skips any sample that follows a point exactly at the origin.
                if (prev == Vector2.zero) continue;

                // Accumulate distance and wait until DotDistance is hit to drop a dot for our city link
                rollingDistance += (p - prev).magnitude;
                if (rollingDistance < DotDistance) continue;

                // Any distance past 25 is discarded rather than carried into the next dot.
                rollingDistance = 0f;

                UISprite cityLink2City = NGUITools.AddSprite(cityLinksRoot, mapAtlas, "grey_link_dot");
                cityLink2City.depth = 1;
                // A dot uses the unlocked colour only if both linked cities are unlocked;
                // otherwise it uses the locked colour.
                cityLink2City.color = unlockedCities.Contains(cityLink.source_city) && unlockedCities.Contains(cityLink.destination_city) ? unlockedDotColor : lockedDotColor;
                Transform transform = cityLink2City.transform;
                transform.localScale = new Vector3(12, 12, 1);
                transform.localPosition = new Vector3(p.x, p.y, 0f);
                // Dots are created inactive, and IntroCityLinks or OutroCourts activate them.
                cityLink2City.gameObject.active = false;
            }
        }
    }

    /// <summary>
    /// The locked colour is red only and the unlocked colour is blue only, both at full alpha.
    /// </summary>
    Color lockedDotColor = new Color(153 * 0.003921569f, 0 * 0.003921569f, 0 * 0.003921569f, 1f);
    Color unlockedDotColor = new Color(0 * 0.003921569f, 0 * 0.003921569f, 153 * 0.003921569f, 1f);
}
