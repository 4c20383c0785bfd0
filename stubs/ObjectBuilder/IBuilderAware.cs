// A stand-in for the object builder's interface; no object builder calls it here.
namespace Microsoft.Practices.ObjectBuilder
{
	/// <summary>
	/// An object told when it has been built up and when it is torn down.
	/// </summary>
	public interface IBuilderAware
	{
		/// <summary>
		/// Called once the object is built up.
		/// </summary>
		void OnBuiltUp(string id);

		/// <summary>
		/// Called before the object is torn down.
		/// </summary>
		void OnTearingDown();
	}
}
