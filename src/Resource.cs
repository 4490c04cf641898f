/// <summary>
/// An amount of the two currencies. Sums and differences go member by member; a resource is
/// greater or equal to another only when both its gold and its cash are.
/// </summary>
public class Resource {
	public int gold;
	public int cash;

	public Resource()
	{
	}

	public Resource(int gold, int cash)
	{
		this.gold = gold;
		this.cash = cash;
	}

	public static Resource operator +(Resource a, Resource b)
	{
		return new Resource(a.gold + b.gold, a.cash + b.cash);
	}

	public static Resource operator -(Resource a, Resource b)
	{
		return new Resource(a.gold - b.gold, a.cash - b.cash);
	}

	// Each member is truncated to int: 5 cash times 1.5 gives 7.
	public static Resource operator *(Resource a, double rate)
	{
		return new Resource((int)(a.gold * rate), (int)(a.cash * rate));
	}

	public static bool operator >=(Resource a, Resource b)
	{
		return a.gold >= b.gold && a.cash >= b.cash;
	}

	public static bool operator <=(Resource a, Resource b)
	{
		return a.gold <= b.gold && a.cash <= b.cash;
	}
}
