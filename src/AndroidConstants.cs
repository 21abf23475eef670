/// <summary>
/// Holds string constants that name achievements, each pairing a lowercase field with an uppercase
/// identifier prefixed "ACHIEVEMENT_ID_". Callers use these names instead of repeating the raw
/// identifier strings. Because the members are const, C# copies each value into any code that
/// references it when that code is compiled. Changing a value therefore only reaches code that is
/// recompiled against this class. Renaming a field breaks every reference to it, while the strings
/// themselves carry no logic here.
/// </summary>
public static class AndroidConstants
{
	public const string achievement_mashed_potatoes = "ACHIEVEMENT_ID_MASHED_POTATOES";
	public const string achievement_servus = "ACHIEVEMENT_ID_SERVUS";
	public const string achievement_heliodromus = "ACHIEVEMENT_ID_HELIODROMUS";
	public const string achievement_harpagon = "ACHIEVEMENT_ID_HARPAGON";
	public const string achievement_your_mantra = "ACHIEVEMENT_ID_YOUR_MANTRA";
	public const string achievement_perses = "ACHIEVEMENT_ID_PERSES";
	public const string achievement_servus_stultus = "ACHIEVEMENT_ID_SERVUS_STULTUS";
	public const string achievement_log_o_wood = "ACHIEVEMENT_ID_LOG_O_WOOD";
	public const string achievement_miles = "ACHIEVEMENT_ID_MILES";
	public const string achievement_wishful_thinking = "ACHIEVEMENT_ID_WISHFUL_THINKING";
	public const string achievement_force_to_be_reckoned = "ACHIEVEMENT_ID_FORCE_TO_BE_RECKONED";
	public const string achievement_hang_to_dry = "ACHIEVEMENT_ID_HANG_TO_DRY";
	public const string achievement_senex_iratus = "ACHIEVEMENT_ID_SENEX_IRATUS";
	public const string achievement_altitudo_luget = "ACHIEVEMENT_ID_ALTITUDO_LUGET";
	public const string achievement_easy_target = "ACHIEVEMENT_ID_EASY_TARGET";
	public const string achievement_leo = "ACHIEVEMENT_ID_LEO";
	public const string achievement_sestertius = "ACHIEVEMENT_ID_SESTERTIUS";
	public const string achievement_scrambled_eggs = "ACHIEVEMENT_ID_SCRAMBLED_EGGS";
	public const string achievement_bear_no_fruit = "ACHIEVEMENT_ID_BEAR_NO_FRUIT";
	public const string achievement_votum = "ACHIEVEMENT_ID_VOTUM";
	public const string achievement_corax = "ACHIEVEMENT_ID_CORAX";
	public const string achievement_nymphobus = "ACHIEVEMENT_ID_NYMPHOBUS";
}
