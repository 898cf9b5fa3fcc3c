/*
 * Only an empty Initialize; the class holds no state.
 */
using UnityEngine;


public static class SocialAchievementAgent {
	public static void Initialize() {}
}
