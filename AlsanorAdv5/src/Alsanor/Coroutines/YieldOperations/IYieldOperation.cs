using System;
using System.Collections;

namespace Alsanor.Coroutines.YieldOperations
{
	/// <summary>
	/// Protocol of YieldOperations.
	/// YieldOperations are special IEnumerator which can modify the resulting value of the preceeding yield statement.
	/// They can explicitly be used by the use in routines in the form of "yield return new SomeYieldOperation()".
	/// However, YieldOperations are the central concept of the coroutines framework and are also implicitly used
	/// for plain .Net(1.0) http requests.
	/// </summary>
	public interface IYieldOperation : IEnumerator
	{
        /// <summary>
        /// Provides the underlying context to which the YieldOperation is attached.
        /// </summary>
        EnumerationContext Context { get; }
        
		/// <summary>
		/// If the underlying <see cref="Context"/> is continued this method is called. 
		/// Usually it is used to collect the result of the preceeding yield-statement in the main body of a routine.
		/// 
		/// Please notice that the result of the continuation has to be a valid value of the preceeding yield-statement's result.
		/// </summary>
		/// <returns>The result of the preceeding yield statement.</returns>
		object GetContinuation ();

		/// <summary>
		/// Implements the try/catch feature of coroutines.
		/// Implements this method to guard the current context.
		/// </summary>
		/// <returns><c>true</c>, if the exception can be handled, <c>false</c> otherwise.</returns>
		/// <param name="e">The exception to be checked.</param>
		bool HandlesException (Exception e);

		/// <summary>
		/// If the current context was catching the given exception this method is called.
		/// Implement this method in order to manipulate/change the exception that is then thrown.
		/// 
		/// The context might be interupted due to whatever happenes in this method. if you want or need to continue in case
		/// of an exception please just use the try-catch functionality all over the place.
		/// </summary>
		/// <returns>None, but the exception to throw instead of the passed <c>e</c> parameter.</returns>
		/// <param name="e">Exception.</param>
		object HandleException( Exception e );

		/// <summary>
		/// This method is the counterpart to the <code>try { } finally { }</code> statement.
		/// It's always called when the YieldOperation finishes, or the underlying context is interupted or broken uppon handling of an exception.
		/// </summary>
		void Finally();
  	}
}
