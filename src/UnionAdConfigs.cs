/// <summary>
/// Groups three string constants named as ad configuration identifiers.
/// </summary>
public class UnionAdConfigs
{
    public const string td_id = "YOUR_TD_ID";
    public const string app_key = "YOUR_APP_KEY";
    public const string app_id = "YOUR_APP_ID";
}
