// The ad account's ids, read by ADManager (see the README's "Settings to fill in").
public static class Constants
{
    public const string appid = "YOUR_GDT_APP_ID";
    public const string rewardVideoPosId = "YOUR_REWARD_VIDEO_POS_ID";
}
