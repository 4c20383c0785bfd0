namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// What an event tells of a fact.
	/// </summary>
	public class FactData
	{
	}
}
