/*
 * Exception carrying a message and an optional wrapped underlying cause.
 */
using System;

namespace Dorroza.State.Services
{
	public class StateException : Exception
	{
		public StateException( string message, Exception innerException = null ) : base( message, innerException )
		{
		}
	}
}
