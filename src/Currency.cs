/// <summary>
/// An amount in one of the game's currencies: coins (StarWallet) or energy.
/// </summary>
public class Currency
{
	public enum Type
	{
		Coins,
		Energy
	}

	public Type currencyType;
	public int amount;

	public Currency(Type _currencyType, int _amount)
	{
		currencyType = _currencyType;
		amount = _amount;
	}
}
