namespace MyFamily.Shared.Interfaces
{
	/// <summary>
	/// What an event tells of a person.
	/// </summary>
	public class PersonData
	{
	}
}
