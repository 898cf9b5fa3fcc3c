using UnityEngine;
using ELMERIA;

/// <summary>
/// This game object manages tutorial state.
/// </summary>
class SPTutorialLogic : GPBehavior
{
	public enum TutorialType { None, Shooting, Passing, Recovery, ShootingAdvance, Graduation }

	/// <summary>
	/// Index into courts of the court being played. Nothing in this file writes it, so it stays 0
	/// unless other code sets it.
	/// </summary>
	public static TutorialType activeTutorial = 0;
	public SPTutorialCourt[] courts;

#region Static methods

	private static bool configured = false;

	private static Config.BoolOption tutorialCompleted;
	private static Config.BoolOption tutorialVisible;

	public static bool IsCompleted
	{
		get
		{
			// The options are fetched lazily on first use, so the properties work before any
			// instance has run Start.
			if (configured == false)
				Configure();

			/// We only need to complete the first five levels to
			/// in order to complete the entire tutorial.
			if (tutorialCompleted == false && IsLevelCompleted(5))
				tutorialCompleted.Value = true;

			// The option converts to bool implicitly, so the stored value comes back after it may
			// just have been set above.
			return tutorialCompleted;
		}
	}

	public static bool IsVisible
	{
		get
		{
			if (configured == false)
				Configure();

			// An incomplete tutorial is always visible, whatever the visible option holds.
			return tutorialVisible || !IsCompleted;
		}
	}

	private static void Configure()
	{
		// Set before the options are fetched, so a reentrant call to IsCompleted or IsVisible does
		// not configure twice.
		configured = true;

		tutorialCompleted = Config.GetBool("tutorialCompleted");
		tutorialVisible = Config.GetBool("tutorialVisible");
	}

	private static SPCity FindTutorialCity(int id)
	{
		// Code names are "sp_tutorial_" plus a 1-based id, e.g. id 3 gives "sp_tutorial_3".
		SPCity city = SPCityAgent.FindSPCityByCodeName("sp_tutorial_" + id);
		return city;
	}

	/// <summary>
	/// This only works if the elements are in order in the tutorial map.
	/// </summary>
	public static bool IsLevelCompleted(int id)
	{
		// Throws if no city with that code name exists, because the result is dereferenced without
		// a null check.
		return FindTutorialCity(id).IsCompleted;
	}
#endregion

	private void Start()
	{
		/// If the tutorial is complete or has been told to
		/// never be visible, then we destroy this instance.
		if (IsVisible == false)
			Destroy(gameObject);

		/// We should run through the tutorial as normal, finishing
		/// all the courts, but we're going to change it when we go in
		/// in order to allow it to be played out of sequence.
		/// First we determine what the first court will be.
		int activeCourt = 0;

		// Reads the static option directly; this is safe only because IsVisible has already run
		// Configure.
		if (tutorialCompleted == false)
		{
			/// Since the tutorial could be played in
			/// any order we go through the tutorial
			/// backwards, looking for the most
			/// recently played court.
			for (int i = 5; i > 0; --i)
			{
				/// The last court always gets initialized
				/// here because this is the where we stop.
				/// We don't actually change the visible court index
				/// because we want to bypass the dialog and just go
				/// to the play screen.
				if (IsLevelCompleted(i) == true)
				{
					// The highest completed id wins. With courts 2 and 4 done, activeCourt is 4,
					// and courts 0 to 4 are marked done.
					activeCourt = i;
					break;
				}
			}
		}
		/// If the tutorial is completed, we can still get into it.
		/// We set the active court so we don't have to go
		/// through the linear part of the tutorial.
		/// So we make sure we enter the logic for the last court.
		else
			activeCourt = 5;

		/// And fill our local SPTutorialCourt
		/// objects with what they need to
		/// do their work.
		for (int i = 0; i < courts.Length; ++i)
		{
			/// The ID starts normally from 1 (not 0 as in
			/// arrays), and must be sequential.
			int id = i + 1; // court ID, e.g. sp_tutorial_1

			/// First is the reference to the court's
			/// challenget progress tracker separately,
			/// unused except to know if has been done.
			SPCity city	= FindTutorialCity(id);
			// The court lookup depends on SPCourtAgent and SPCityAgent already holding server
			// data.
			Court court = SPCourtAgent.FindCourtBySPCity(city);

			/// Then we should initilize with the court,
			/// a boolean saying whether it has been done
			/// and one saying whether it is interactive,
			/// and the later starts always as false.
			courts[i].Initialize(court, i <= activeCourt, false);

			/// We must also pass in the ID.
			courts[i].id = id;
		}

		/// If we have an actual court index, we highlight it
		/// with a glow effect. On the other hand, if the
		/// tutorial has been completed, all courts show as
		/// completed, and there is no effect anywhere.
		if (activeCourt != 5)
			courts[activeCourt].glow.active = true;
	}
}
