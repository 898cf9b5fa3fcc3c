using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the court map. It loads a grid of tiles around the player, or a fixed 2x2 grid for the
/// Royal filter, requests the courts in that span and spawns those that fit on the map.
/// </summary>
public class MapLogic : GPBehavior {
	
	public GameObject map;
	
	public GameObject courtPrefab;
	public GameObject courtRoot;
	
	public GameObject[] planes;
	public GameObject[] royalPlanes;
	
	public GameObject Planes;
	public GameObject RoyalPlanes;
	
	public enum FilterType {
		Local,
		Pro,
		AllStar,
		MVP,
		Royal,
		Promotion,
		MELTANIACities // MELTANIACities is always a modal on top of Local; it has no associated map
	};
	public delegate void OnFiltered(FilterType filter);
	public static event OnFiltered onFiltered;
	public delegate void OnSearchFiltered(FilterType filter);
	public static event OnSearchFiltered onSearchFiltered;
	
	public delegate void OnZoomChanged(int zoom);
	public static event OnZoomChanged onZoomChanged;
	
	/// <summary>
	/// Static, so the filter and zoom survive the map object being destroyed and recreated.
	/// Listeners read them before any instance exists.
	/// </summary>
	private static FilterType filter;
	public static FilterType Filter {
		get {
			return filter;
		}
		// Listeners run before Refresh, so a ZoomButton can pull the zoom into the new filter's
		// range before tiles are requested.
		set {
			filter = value;
			if (onFiltered != null) onFiltered(value);
			if (instance != null) instance.Refresh();
		}
	}
	
	private static bool searchOnLocalFilter;
	public static bool SearchOnLocalFilter {
		get {
			return searchOnLocalFilter;
		}
		// This raises onSearchFiltered with the current filter but does not refresh the map.
		set {
			searchOnLocalFilter = value;
			if (onSearchFiltered != null) onSearchFiltered(filter);
		}
	}
	
	private float mapPixelRatio;
	private MapProjection mapProjection;
	
	public static MapLogic instance;
	
	private static ELMERIA.Config.StringOption mapURL;
	private static ELMERIA.Config.StringOption mapProtocol;
	private static ELMERIA.Config.StringOption mapPort;
	private static ELMERIA.Config.StringOption mapPath;

	private static int zoom = 14;
	private bool	updatesPaused = false;
	private string	baseURL;
	
	private Vector2					mapPixelOffset = Vector2.zero;
	/// <summary>
	/// There is one slot per tile plane: the 4x4 grid uses indices 0..15. A slot is nulled when its
	/// query is disposed, which is how a finished coroutine detects that it was cancelled.
	/// </summary>
	private WWW[]					pendingTileQueries = new WWW[16];
	private PinControl				pin;
	private MapControl				mapControl;
	/// <summary>
	/// Key of the latest court request. Responses carrying any other key are ignored.
	/// </summary>
	private int						currentGetCourtsKey = -1;

	private void Awake ()
	{
		MapLogic.instance = this;
		
		pin = GetComponent<PinControl>();
		mapControl = GetComponentInChildren<MapControl>();
			
		Messenger.onTransitionToShootingEnd += OnTransitionToShootingEnd;
		Messenger.onTransitionToMapStart += OnTransitionToMapStart;
		Messenger.onTransitionToMapEnd += OnTransitionToMapEnd;
		Messenger.onMapViewVisible += OnMapViewVisible;
		Messenger.onMapViewHidden += OnMapViewHidden;
		Messenger.onPromotionChanged += OnPromotionChanged;
		CourtAgent.onCourtsChanged += OnCourtsChanged;
		
		mapURL = ELMERIA.Config.GetString("mapURL");
		mapProtocol = ELMERIA.Config.GetString("mapProtocol");
		mapPort = ELMERIA.Config.GetString("mapPort");
		mapPath = ELMERIA.Config.GetString("mapPath");
		
		// Tile URLs are this base plus "zoom/x/y.png", so the configured path must end with a
		// separator.
		baseURL = mapProtocol + "://" + mapURL + ":" + mapPort + "/" + mapPath; 
	}
	
	private void Start ()
	{
		// With location disabled the map is never set up: no filter or zoom events and no location
		// subscriptions.
		if (GPLocationService.IsDisabled) {
			Messenger.OnLocationServiceDisabled();
			return;
		}
		
		Broker.gameMode = Broker.GameMode.MP;
		
		mapPixelRatio = map.transform.localScale.x;
		
		if (onFiltered != null) {
			onFiltered(filter);
		}
		if (onZoomChanged != null) {
			onZoomChanged(zoom);
		}
		
		GPLocationService.onStatusChanged += OnLocationStatusChanged;
		GPLocationService.onLocationChanged += OnLocationChanged;
		if (GPLocationService.FocusIsExplicit) {
			OnLocationChanged(GPLocationService.Location);
		} else if (GPLocationService.IsRunning) {
			OnLocationChanged(GPLocationService.Location);
		} else {
			GPLocationService.StartService(false);
		}
	}
	
	/// <summary>
	/// Child courts are cleared on every enable, so no courts from a previous visit stay on the
	/// map.
	/// </summary>
	void OnEnable ()
	{
		// destroy old game objects lazily (e.g. let the tween finish so objects are still there)
		foreach (Transform child in instance.courtRoot.transform) { 
			Destroy(child.gameObject);
		}
	}
	
	public void OnLocationStatusChanged (GPLocationService.Status oldStatus, GPLocationService.Status newStatus)
	{
		if (GPLocationService.IsDisabled) {
			Messenger.OnLocationServiceDisabled();
		}
	}
	
	public void OnLocationChanged (Vector2 location)
	{
		Refresh();
	}

	/// <summary>
	/// Rebuilds everything for the current filter, zoom and location: clears courts, resets the
	/// pin, requests courts, recenters the map and starts the tile downloads. It does nothing while
	/// paused.
	/// </summary>
	void Refresh ()
	{
		if (updatesPaused) return;
		
		// destroy old game objects lazily (e.g. let the tween finish so objects are still there)
		foreach (Transform child in instance.courtRoot.transform) { 
			Destroy(child.gameObject);
		}

		mapProjection = new MapProjection(2, zoom);
				
		pin.Reset();
		
		if (GPLocationService.FocusIsExplicit || GPLocationService.IsRunning) {
				
			bool isRoyal = (filter == FilterType.Royal);
			// Royal ignores the player's location and always shows tiles 0..1 at the world origin.
			Vector2 coords = isRoyal ? Vector2.zero : GPLocationService.Location;
			Vector2 realCoords = GPLocationService.RealLocation;
			
			// map pixel offset of current coords' flat projection
			mapPixelOffset = mapProjection.CoordinatesToPixel(coords);
			
			// number of equal tiles in the current zoom 
			float maxTiles = Mathf.Pow(2, (float)zoom);
			
			// world tile of current coords
			Vector2 centerTile = WorldToTileCoordinates(coords, maxTiles);
			float tileDecimalY = centerTile.y - (int)centerTile.y;
			float tileDecimalX = centerTile.x - (int)centerTile.x;
			// start at a corner tile around the current coords' tile whose corners intersect 'coords'
			// NOTE centering is offset by 0.5f to align with map drawn in script
			int tileLeft = isRoyal ? 0 : (int)centerTile.x - (tileDecimalX < 0.5f ? 2 : 1);
			int tileBottom = isRoyal ? 0 : (int)centerTile.y - (tileDecimalY < 0.5f ? 2 : 1);	
			// all planes are offset by one period
			int tileRight = isRoyal ? 2 : tileLeft + 4;
			int tileTop = isRoyal ? 2 : tileBottom + 4;
			
			// coordinates of bottom left tile
			Vector2 bottomLeft = new Vector2(isRoyal ? 1 : tileLeft + 2, isRoyal ? 1 : tileBottom + 2);
			Vector2 blCoords = TileToWorldCoordinates(bottomLeft, maxTiles);
			
			// coordinates of bottom right tile
			Vector2 bottomRight = new Vector2(tileRight, tileBottom);
			Vector2 brCoords = TileToWorldCoordinates(bottomRight, maxTiles);
			
			// span of loaded map in world coordinates
			Vector2 coordsSpan = 2 * (brCoords - blCoords);
			
			// query params
			Hashtable p = new Hashtable();
			p["lat"] = blCoords.y;
			p["lng"] = blCoords.x;
			p["latSpan"] = coordsSpan.y;
			p["lngSpan"] = coordsSpan.x;
			
			// The player only counts as present on the Local filter with live GPS and no promotion
			// active.
			p["playerIsHere"] = (Broker.CurrentPromotion == null && filter == FilterType.Local && GPLocationService.IsRunning); 
			p["playerLat"] = realCoords.y;
			p["playerLng"] = realCoords.x;
			p["promotionId"] = Broker.CurrentPromotion == null ? 0 : Broker.CurrentPromotion.id;	
			
			p["filter"] = Filter.ToString();
		
			WebRequest w = new WebRequest("playercourt/getcourts", p);
			w.Submit(false);
			// This key must be stored right after Submit so that OnCourtsChanged can reject stale
			// responses.
			currentGetCourtsKey = w.GetKey();

			// always center map
			map.transform.localPosition = new Vector3(-map.transform.localScale.x * (0.5f + tileDecimalX + (tileDecimalX < 0.5f ? 1 : 0)), 0, map.transform.localScale.z * (0.5f + tileDecimalY + (tileDecimalY < 0.5f ? 1 : 0)));
			// adjust mapControl bounds
			BoxCollider bc = (BoxCollider)mapControl.collider;
			bc.center = map.transform.localPosition + new Vector3(45, -0.6f, -45); // odd
			mapControl.Recenter();

			// Downloads still running from the previous grid are cancelled before new ones reuse
			// the same slots.
			DisposePendingTileQueries();
			NGUITools.SetActive(Planes, isRoyal ? false : true);
			NGUITools.SetActive(RoyalPlanes, isRoyal ? true : false);

			// Index i runs column-major across the window, 16 for the normal grid and 4 for Royal,
			// and must match the order of the planes and royalPlanes arrays.
			int i = 0;
			for (int x = tileLeft; x < tileRight; x++) {
				for (int y = tileBottom; y < tileTop; y++, i++) {
					// keep tile coords within max absolute tile range 
					string tileZXY = zoom + "/" +
						(x >= 0 ? x < maxTiles ? x : x - maxTiles : x + maxTiles) + "/" +
						(y >= 0 ? y < maxTiles ? y : y - maxTiles : y + maxTiles);
					string tileURL = baseURL + tileZXY + ".png";
					// Only the tile under the player's point releases the pin's wait for tiles.
					bool isLocalTile = (y == (int)centerTile.y && x == (int)centerTile.x);
					StartCoroutine(QueryTile(tileURL, tileZXY, isRoyal ? royalPlanes[i] : planes[i], i, isLocalTile));
				}
			}
		}
	}
	
	/// <summary>
	/// Pause and resume bracket several Filter or Zoom changes so that they cause a single Refresh
	/// instead of one per change.
	/// </summary>
	public static void PauseUpdates ()
	{
		MapLogic.instance.updatesPaused = true;
	}
	
	/// <summary>
	/// The first resume on a Pro, AllStar, MVP or Royal filter shows the Season interstitial once.
	/// Updates stay paused until its primary button is pressed.
	/// </summary>
	public static void ResumeUpdates ()
	{
		ELMERIA.Config.BoolOption seasonInterstitialShown = ELMERIA.Config.GetBool("seasonInterstitialShown");
		if (!seasonInterstitialShown) {
			switch (filter) {
				case FilterType.Pro:
				case FilterType.AllStar:
				case FilterType.MVP:
				case FilterType.Royal: {
					seasonInterstitialShown.Value = true;
					
					InterstitialView.content = "Season";
					InterstitialView.onPrimaryButton = delegate() {
						ViewManager.Pop();
						InternalResumeUpdates();
					};
					
					ViewManager.Push(typeof(InterstitialView));
					return;
				}
			}
		}
		
		InternalResumeUpdates();
	}
	
	private static void InternalResumeUpdates ()
	{
		MapLogic.instance.updatesPaused = false;
		MapLogic.instance.Refresh();
	}
	
	public void OnPromotionChanged ()
	{
		Refresh();
	}
	
	public static int Zoom {
		get {
			return zoom;
		}
		set {
			if (zoom != value) {
				zoom = value;
				
				if (onZoomChanged != null) {
					onZoomChanged(value);
				}

				if (MapLogic.instance != null) {
					MapLogic.instance.Refresh();
				}
			}
		}
	}

	/// <summary>
	/// A promotion that has ended resets the filter to Local after the popup is dismissed.
	/// </summary>
	private void OnCourtsChanged ()
	{
		// don't respond to court queries that were canceled
		if (WebAgent.currentRequest.GetKey() != currentGetCourtsKey) {
			return;
		}
		
		// if current promotion is no longer available
		if (filter == FilterType.Promotion && !Broker.CurrentPromotion.active) {
			GenericPopup.Show(Broker.CurrentPromotion.display_name, "This promotion is no longer available.");
			GenericPopup.onDismiss += OnPromotionNotAvailableDismissed;
		}
		
		// If the location is set explicitly or the filter is Royal, courts appear at once.
		// Otherwise they wait for the pin-drop animation to call OnPinDropped.
		if (GPLocationService.FocusIsExplicit || filter == FilterType.Royal) {
			// if the map is centered on the player, spawn the courts
			// if filter is supercourts, also jump (instead of waiting for tile to query/load)
			pin.Cancel();
			SpawnCourts();
		} else {
			// wait to spawn courts until after the pin has dropped
			pin.GotCourts();
		}
	}

	private void OnPromotionNotAvailableDismissed ()
	{
		GenericPopup.onDismiss -= OnPromotionNotAvailableDismissed;
		PauseUpdates();
		Broker.CurrentPromotion = null;
		Filter = FilterType.Local;
		ResumeUpdates();
	}
	
	private void OnPinDropped ()
	{
		pin.Dropped();
		SpawnCourts();
	}
	
	/// <summary>
	/// Creates court objects only for multiplayer courts whose full square lies within the loaded
	/// map extents.
	/// </summary>
	private void SpawnCourts ()
	{
		Vector2 mapExtents = new Vector2(map.transform.localScale.x * 2, map.transform.localScale.z * 2);
		// top left corner of local courts map 
		// NOTE map is pivoted at its center
		Vector3 localMapOrigin = new Vector3(map.transform.localPosition.x + map.transform.localScale.x * 1.5f, map.transform.localPosition.z - map.transform.localScale.z * 1.5f, 0);
		foreach (Court c in CourtAgent.Courts.Values) {
			// skip super courts
			if (!c.IsMPCourt) {
				continue;
			}
				
			// position map coordinates
			// pixel offset of current court's projection
			Vector2 center = mapProjection.CoordinatesToPixel(c.center) - mapPixelOffset;
			// court position in local map scale
			Vector3 courtPosition = new Vector3(center.x * mapPixelRatio, center.y * mapPixelRatio, 0);
			// projected MP court's width
			Vector2 extents = mapProjection.CoordinatesToPixel(c.center + c.extents) - mapPixelOffset;
			// given aspect ratio, width only
			float courtScale = System.Math.Abs(center.x - extents.x) * mapPixelRatio;
			
			// only spawn courts that would leave a pin visible (within the map rect) given the offset
			float courtSose = courtScale * 0.5f;
			Vector3 courtRelativePosition = courtPosition - localMapOrigin;
			if (courtRelativePosition.x - courtSose < -mapExtents.x || 
				courtRelativePosition.x + courtSose > mapExtents.x ||
				courtRelativePosition.y - courtSose < -mapExtents.y ||
				courtRelativePosition.y + courtSose > mapExtents.y) {
				
				continue;
			}
			
			GameObject g = NGUITools.AddChild(courtRoot, courtPrefab);
			Transform t = g.transform;
			t.localScale = Vector3.Scale(t.localScale, new Vector3(courtScale, courtScale, courtScale));
			t.localPosition = courtPosition;
			t.parent = courtRoot.transform;
			
			MPMapCourt mapCourt = g.GetComponent<MPMapCourt>(); 
			mapCourt.Initialize(c);
			UIEventListener.Get(mapCourt.colliderObject).onDrag += mapControl.OnExternalDrag;
		}
	}
	
	private void OnTransitionToShootingEnd()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	private void OnTransitionToMapStart()
	{
		gameObject.SetActiveRecursively(true);
		if (GPLocationService.FocusIsExplicit) {
			OnLocationChanged(GPLocationService.Location);
		} else if (GPLocationService.IsRunning) {
			OnLocationChanged(GPLocationService.Location);
		} else {
			GPLocationService.StartService(false);
		}
	}
	
	private void OnTransitionToMapEnd()
	{
	}
	
    private void OnMapViewVisible ()
    {
		pin.SetMapViewActive(true);
		if (GPLocationService.FocusIsExplicit || filter == FilterType.Royal) {
			pin.Cancel();
		}
    }
    
    private void OnMapViewHidden ()
    {
		pin.SetMapViewActive(false);
    }
	
	/// <summary>
	/// With an explicit location, a resume only refreshes the map. With live GPS, the service is
	/// stopped on pause and restarted on resume.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		// let local service run always
		// otherwise live tracking runs in background
		if (GPLocationService.FocusIsExplicit) {
			if (!pause) {
				OnLocationChanged(GPLocationService.Location);
			}
		} else if (pause) {
			GPLocationService.StopService();
		} else {
			GPLocationService.StartService(false);
		}
	}
	
	// NOTE must make sure we never subscribe or unsubscribe from anything during follow, since MapLogic may be resumed
	private void OnDestroy ()
	{ 
		Messenger.onTransitionToShootingEnd -= OnTransitionToShootingEnd;
		Messenger.onTransitionToMapStart -= OnTransitionToMapStart;
		Messenger.onTransitionToMapEnd -= OnTransitionToMapEnd;
		Messenger.onMapViewVisible -= OnMapViewVisible;
		Messenger.onMapViewHidden -= OnMapViewHidden;
		Messenger.onPromotionChanged -= OnPromotionChanged;
		CourtAgent.onCourtsChanged -= OnCourtsChanged;
		
		GPLocationService.onStatusChanged -= OnLocationStatusChanged;
		GPLocationService.onLocationChanged -= OnLocationChanged;
		
		// Search-on-local is cleared so that a new map starts without it.
		searchOnLocalFilter = false;
		
		pin.Cancel();
		DisposePendingTileQueries();
	}
	
	// applies the map projection
	public static Vector2 WorldToTileCoordinates (Vector2 worldCoordinates, float maxTiles)
	{
		Vector2 tile = Vector2.zero;
		float latitudeRads = worldCoordinates.y * Mathf.Deg2Rad;
		tile.x = (worldCoordinates.x + 180) / 360f * maxTiles;
		tile.y = (1 - Mathf.Log(Mathf.Tan(latitudeRads) + 1f / Mathf.Cos(latitudeRads)) / Mathf.PI) / 2f * maxTiles;
		return tile;
	}
		
	// reverses the map projection (shocker)
	public static Vector2 TileToWorldCoordinates (Vector2 tile, float maxTiles)
	{
		Vector2 worldCoordinates = Vector2.zero;
		worldCoordinates.x = tile.x / maxTiles * 360f - 180f;
		float inverseTanDegrees = Mathf.Atan(((float)System.Math.Sinh(Mathf.PI * (1 - 2 * tile.y / maxTiles))));
		worldCoordinates.y = inverseTanDegrees * Mathf.Rad2Deg;
		return worldCoordinates;
	}
		
	/// <summary>
	/// Takes a cached tile when one is available. Otherwise it downloads the tile into the plane's
	/// slot and caches it. A tile 8 pixels wide or less is treated as empty and is never shown.
	/// </summary>
	private IEnumerator QueryTile (string url, string tileZXY, GameObject plane, int planeNumber, bool isLocalTile)
	{
		MeshRenderer mesh = plane.GetComponent<MeshRenderer>();
		Texture cachedTile = MapTileCache.FindTile(tileZXY);
		
		if (cachedTile == null || cachedTile.width < 8) {
			WWW wwwMapTile = new WWW(url);
			pendingTileQueries[planeNumber] = wwwMapTile;
			yield return wwwMapTile;
			
			// check if query was disposed
			if (pendingTileQueries[planeNumber] != wwwMapTile) {
				yield break;
			}
			// The plane stays hidden unless the new tile is shown below.
			mesh.enabled = false;
			
			if (wwwMapTile.error == null) {
				Texture2D tileTexture = new Texture2D(1, 1, TextureFormat.RGB24, true);
				tileTexture.filterMode = FilterMode.Trilinear;
				tileTexture.anisoLevel = 4;
				tileTexture.wrapMode = TextureWrapMode.Repeat;
				tileTexture.mipMapBias = -0.1f;
				wwwMapTile.LoadImageIntoTexture(tileTexture);
				
				// check for empty image
				if (tileTexture.width > 8) {
					tileTexture.Apply(true, true); // update mipmaps and delete from memory;
					mesh.material.mainTexture = tileTexture;
					mesh.enabled = true;
					MapTileCache.AddTile(tileZXY, tileTexture);
				} else {
					Destroy(tileTexture);
				}
			}

			wwwMapTile.Dispose();
			pendingTileQueries[planeNumber] = null;
		} else {
			mesh.material.mainTexture = cachedTile; 
			mesh.enabled = true;
		}
		
		// A failed download on a plane that never had a texture leaves it without one.
		if (mesh.material.mainTexture != null) {
			mesh.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
		}
		
		if (isLocalTile) {
			pin.GotMapTiles();
		}
	}
	
	private void DisposePendingTileQueries ()
	{
		for (int i = pendingTileQueries.Length - 1; i >= 0; i--) {
			if (pendingTileQueries[i] != null) {
				pendingTileQueries[i].Dispose();
			}
			pendingTileQueries[i] = null;
		}
	}
	
	public static void DestroySpace ()
	{
		if (instance != null) {
			Destroy(instance.gameObject);
		}
	}
	
	/// <summary>
	/// Fades every court except the selected one and slides the map so the selected court is
	/// centred.
	/// </summary>
	public static void OutroUnselectedCourts ()
	{
		if (instance == null) {
			return;
		}
		
		// move map so selected area is centered
		Vector3 centerOffset = instance.mapControl.transform.localPosition;
		Transform selected = null;

		if (Broker.SelectedMapCourt != null) {		
			selected = Broker.SelectedMapCourt.transform;
			
			// invert
			Vector3 mapLocalPosition = selected.localPosition;
			centerOffset.x = -mapLocalPosition.x;
			// Court y maps onto the map control's z axis because the map lies in the XZ plane.
			centerOffset.z = -mapLocalPosition.y; // map uses local z-axis
		}
	
		// other courts fade
		Transform courtRoot = instance.courtRoot.transform;
		for (int i = 0, c = courtRoot.GetChildCount(); i < c; i++) {
			Transform court = courtRoot.GetChild(i);
			if (court != selected) {
				court.animation.Play("outro");	
			}
		}
		
		// animate move map control
		AnimateTo.Target(instance.mapControl.gameObject, centerOffset, Quaternion.identity, 1.0f, 0, "AnimateTo", null, 1, false);

		// pin fades
		instance.animation.Play("pinOutro");
	}
}
