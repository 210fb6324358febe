/// <summary>
/// An amount in one of the game's currencies; costs are given in coins (StarWallet) only.
/// </summary>
public class Currency
{
	public enum Type
	{
		Coins
	}

	public Type currencyType;
	public int amount;

	public Currency(Type _currencyType, int _amount)
	{
		currencyType = _currencyType;
		amount = _amount;
	}
}
