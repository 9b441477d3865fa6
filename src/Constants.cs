/// <summary>
/// The ad account's ids, read by ADManager. Placeholders: fill in the app id and the reward video
/// placement id of the ad account before a release build.
/// </summary>
public static class Constants
{
    public const string appid = "YOUR_GDT_APP_ID";
    public const string rewardVideoPosId = "YOUR_REWARD_VIDEO_POS_ID";
}
