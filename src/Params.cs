/// <summary>
/// Global tuning values, in seconds or counts, plus a helper that formats a seconds value as a
/// short countdown string.
/// </summary>
public static class Params
{
	public static int MATCH_TIME 					= 90;
	public static int NUM_MAX_PLAYERS 				= 8;
	public static int LIMIT_DAMAGE 					= 10;
	public static int MAX_NUMBER_UNIQUE_OBJECT 		= 20;
	public static int POTIONS_EFFECT_TIME 			= 15;
	public static int HOURGLASS_TIME 				= 10;
	public static int LIFE_GENERATION_TIME 			= 600;
	
	/// <summary>
	/// Examples: 450 gives "7m 30s", 3725 gives "1h 2m" (62.08 minutes, of which 2 past the hour),
	/// and 45 gives "45s". Fractions are dropped by the int casts.
	/// </summary>
	public static string getTime(float seconds) {
		float minutes = seconds / 60.0f;
		float hours = minutes / 60.0f;
		seconds = seconds % 60;
		float minutes_in_hour = minutes % 60;
		if ((int)minutes >= 60){
			return ((int)hours + "h "+((int)minutes_in_hour)  + "m");
		}else if ((int)minutes > 0) {
			return ((int)minutes + "m "+((int)seconds) + "s");
		} else {
			return ((int)seconds) + "s";
		}
	}	
}
