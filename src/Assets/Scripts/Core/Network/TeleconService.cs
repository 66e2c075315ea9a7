using System.Collections.Generic;

/// <summary>
/// Phone-card settings from the server config: which carriers (indexes into the carrier buttons)
/// are open for cash-in and cash-out, the card face values offered, and the multiplier that turns a
/// face value into Ring.
/// </summary>
public class TeleconService
{
    public List<int> telServiceIn { get; set; }

    public List<int> telServiceOut { get; set; }

    public List<long> telPriceIn { get; set; }

    public List<long> telPriceOut { get; set; }

    public float telPriceInMultiply { get; set; }

    public float telPriceOutMultiply { get; set; }
}
