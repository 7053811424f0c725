/// <summary>
/// Requires each implementer to report its EnumClass.AdPlatfrom value through a single method.
/// </summary>
public interface IPlatfromFeed
{
    EnumClass.AdPlatfrom GetAdPlatfrom();
}
