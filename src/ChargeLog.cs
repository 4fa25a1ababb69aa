/// <summary>
/// Analytics record of a charge (payment point).
/// </summary>
public class ChargeLog
{
    public int chargeId;
    public int level;
    public int itemId;

    public ChargeLog(int chargeId, int level)
    {
        this.chargeId = chargeId;
        this.level = level;
    }

    public ChargeLog(int chargeId, int level, LogmentItemEnum item) : this(chargeId, level)
    {
        itemId = (int)item;
    }
}
