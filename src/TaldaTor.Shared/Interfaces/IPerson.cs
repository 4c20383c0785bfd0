namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// A person, as the shell's person commands take it.
	/// </summary>
	public interface IPerson
	{
	}
}
