/// <summary>
/// Declares two handlers, each receiving a CashItemInfo: one for normal cash items, one for
/// clock-in cash items.
/// </summary>
public interface IOnClickCashItem
{
    void OnClickNormalCashItem(CashItemInfo info);

    void OnClickClockInCashItem(CashItemInfo info);
}
