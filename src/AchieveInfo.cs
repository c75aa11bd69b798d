/// <summary>
/// A skin unlocked at the end of a round.
/// </summary>
public class AchieveInfo
{
    public string AchievementName;
    public string RewardName;
    public string ItemName;
    public string ItemType;
}
