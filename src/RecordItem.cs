/// <summary>
/// One leaderboard row whose five properties are settable only within the class.
/// </summary>
public class RecordItem
{
	public RecordItem() { }

	public string n { get; private set; }

	public int p { get; private set; }

	public int s { get; private set; }

	public int sl { get; private set; }

	public int l { get; private set; }
}
