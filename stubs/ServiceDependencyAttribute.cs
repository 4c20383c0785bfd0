// A stand-in for the Composite UI Application Block's attribute: it marks a parameter; no object builder reads it here.
using System;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Marks a parameter that the shell fills with a service of the work item.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
	public sealed class ServiceDependencyAttribute : Attribute
	{
	}
}
