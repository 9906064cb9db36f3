/*
 * Exception for player errors, built only through internal constructors, with an optional
 * underlying cause.
 */
using System;

namespace Playout.Kernel
{
	/// <summary>
	/// Extends Exception
	/// </summary>
	public class PlayerException : Exception
	{
		/// <summary>
		/// Keeps the causing exception as InnerException so its stack trace survives.
		/// </summary>
		internal PlayerException(string message, Exception inner) : base(message, inner)
		{ }

		internal PlayerException(string message) : base(message)
		{ }
	}
}
