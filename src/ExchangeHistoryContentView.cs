/// <summary>
/// Exchange container variant that only replaces the content title.
/// </summary>
public class ExchangeHistoryContentView : ExchangeContentView
{
    public override string GetContentTitle()
    {
        return "Lịch sử dổi thuỏng";
    }
}
