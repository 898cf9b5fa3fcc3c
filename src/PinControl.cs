/*
 * Holds the pin back until it may drop. MapLogic resets it on every refresh, then reports that
 * tiles and courts have arrived, and map view visibility sets mapViewActive. Drop runs once all
 * three hold and dropped is false. While the view is visible and waiting, the wait indicator stays
 * on.
 */
using UnityEngine;

public class PinControl : GPBehavior
{
	public GameObject pin;
	public UISprite logo;

	private bool IsReadyToDrop {
		get {
			return mapViewActive && !waitingForMapTiles && !waitingForCourts && !dropped;
		}
	}
	
	private bool mapViewActive = false;
	private bool waitingForMapTiles = true;
	private bool waitingForCourts = true;
	private bool dropped = false;
	
	private void OnEnable ()
	{
		ResetState();
	}
	
	private void ResetState ()
	{
		pin.SetActiveRecursively(false);
		waitingForMapTiles = true;
		waitingForCourts = true;
		dropped = false;
	}
	
	public void Reset ()
	{
		ResetState();
		if (mapViewActive) {
			WaitIndicator.On();
		}
	}
	
	public void SetMapViewActive (bool active)
	{
		if (mapViewActive != active) {
			mapViewActive = active;

			if (!active) {
				WaitIndicator.Off();
			} else if (IsReadyToDrop) {
				Drop();
			} else if (!dropped) {
				WaitIndicator.On();
			}
		}
	}
	
	public void GotMapTiles ()
	{
		waitingForMapTiles = false;
		if (IsReadyToDrop) {
			Drop();
		}
	}
	
	public void GotCourts ()
	{
		waitingForCourts = false;
		if (IsReadyToDrop) {
			Drop();
		}
	}
	
	public void Dropped ()
	{
		dropped = true;
	}
	
	public void Cancel ()
	{
		WaitIndicator.Off();
	}
	
	private void Drop ()
	{
		WaitIndicator.Off();
		
		animation.Play("pinDrop");
		// Sampling applies the first frame of the animation at once, before the pin is activated.
		animation.Sample();

		pin.SetActiveRecursively(true);
		
		Team team = PlayerAgent.LocalPlayer.FavoriteTeam;
		if (team == null ) {
			logo.spriteName = "_default";
		} else {
			logo.spriteName = team.code_name;
		}
		logo.MakePixelPerfect();
	}
}
