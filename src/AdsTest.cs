/// <summary>
/// The game's Unity Ads settings.
/// </summary>
public class AdsTest {
	public static string UnityAdsId = "0000000";    //The game's id on Unity Ads: set it to the real one
}
