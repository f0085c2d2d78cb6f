namespace ChartboostSDK
{
	/** 
	 * An enumeration of possible error values for click-related methods. 
	 * 
	 * - Thrown by `didFailToLoadUrl:error:` when a URL redirects to a URL the SDK cannot follow
	 * - Thrown by `didFailToLoadUrl:error:` when the redirect fails.
	 * - Thrown by `ageGateFailure` when a click fails due to age gate failure.
	 * - Thrown by `didFailToLoadUrl:error:` when a click fails due to an internal error in the URI handler.
	 * 
	*/
	public enum CBClickError {

		/// <summary>
		/// Implicit values 0 to 3 follow the order of the list above, so reordering changes what
		/// each error maps to.
		/// </summary>
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}

	/** 
	 * An enumeration of the level types that can be sent when tracking levels. 
	 * 
	 * HIGHEST_LEVEL_REACHED,
	 * CURRENT_AREA,
	 * CHARACTER_LEVEL,
	 * OTHER_SEQUENTIAL,
	 * OTHER_NONSEQUENTIAL
	 * 
	*/
	public enum CBLevelType
	{
		/// <summary>
		/// Numbering starts at 1, so a default (zero) CBLevelType matches no member.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}

	/** 
	 * An enumeration defining the three possible behaviors the Chartboost interstitial ad can have on iOS status bar.
	 * Should be set via cacheInterstitial(String location, CBStatusBarBehavior statusBarBehavior) or showInterstitial(String location, CBStatusBarBehavior statusBarBehavior).
	 * Default value on iOS is CBStatusBarBehaviorRespectPreference. (0)
	 * 
	 * - Do not do anything (leave the status bar hidden or visible, depending in its state at the time of the presentation).
	 * - Respect the Chartboost.framework recommendation (visible on iOS < 7, hidden on iOS >=7).
	 * - Respect the status bar visibility preference in Chartboost.plist (REQUIRES CBUIViewControllerBasedStatusBarAppearanceSetting=NO in your plist).
	 * 
	*/
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Implicit values run 0, 1, 2 in the order the behaviours are listed above.
		/// </summary>
		Ignore,
		RespectButtons,
		Respect
	}
}
