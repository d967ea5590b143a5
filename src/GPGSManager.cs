/*
 * Holds seven public string constants, each named for an achievement. Since they are const members
 * of a static class, callers read them through the type name without an instance, and they cannot
 * change at run time.
 */
using UnityEngine;

public static class GPGSManager {
	public  const string achievement_dangerous_dave = "ACHIEVEMENT_ID_PLACEHOLDER_1";
	public  const string achievement_jason_vs_jason = "ACHIEVEMENT_ID_PLACEHOLDER_2";
	public  const string achievement_dave_the_untouchable = "ACHIEVEMENT_ID_PLACEHOLDER_3";
	public  const string achievement_got_my_eyes_on_valuables = "ACHIEVEMENT_ID_PLACEHOLDER_4";
	public  const string achievement_killed_the_killer = "ACHIEVEMENT_ID_PLACEHOLDER_5";
	public  const string achievement_i_spare_no_one = "ACHIEVEMENT_ID_PLACEHOLDER_6";
	public  const string achievement_davita = "ACHIEVEMENT_ID_PLACEHOLDER_7";
}
