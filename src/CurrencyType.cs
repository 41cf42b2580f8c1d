/// <summary>
/// Currency kinds; SoftCurrency is the only one defined.
/// </summary>
public enum CurrencyType
{
    SoftCurrency
}
