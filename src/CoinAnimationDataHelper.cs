/// <summary>
/// Holds one coin category and amount for AnalysisAnimation's coin list, where the category is
/// matched as tip, fee, date_bonus or avatar.
/// </summary>
public class CoinAnimationDataHelper
{
    public string category;
    public int amount;

    public CoinAnimationDataHelper(string category, int amount)
    {
        this.category = category;
        this.amount = amount;
    }
}
