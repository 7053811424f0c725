/// <summary>
/// Declares no members, so implementing it adds nothing callable.
/// </summary>
public interface ICashItem
{
}
