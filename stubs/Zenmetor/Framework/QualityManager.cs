// Stands in for the maker's device-quality settings: this machine counts as a high-end device.
public static class QualityManager
{
	public static string Category;
	public static bool UseDynamicFont { get; set; }
	public static bool UseHiResFont { get; set; }
	public static bool UseExtraSounds { get; set; }
	public static bool UseExtraUISpecialEffects { get; set; }

	public static void SetupQualityCategoryForCurrentDevice()
	{
		Category = "High";
		UseDynamicFont = true;
		UseHiResFont = true;
		UseExtraSounds = true;
		UseExtraUISpecialEffects = true;
	}

	public static string DebugString()
	{
		return "Quality " + Category + ": dynamic font " + UseDynamicFont + ", hi-res font " + UseHiResFont + ", extra sounds " + UseExtraSounds + ", extra UI effects " + UseExtraUISpecialEffects;
	}
}

/// <summary>The Android quality tier; not an Android device, so unset.</summary>
public static class AndroidQualitySettings
{
	public static string Quality;
}
