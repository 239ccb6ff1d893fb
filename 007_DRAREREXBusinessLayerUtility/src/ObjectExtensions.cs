using System;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// Executes an evaluator method on an input value that is not null. 
		/// Returns null otherwise
		/// </summary>
		/// <typeparam name="TInput">Type of the input value</typeparam>
		/// <typeparam name="TResult">Type of the output value</typeparam>
		/// <param name="input">Input value</param>
		/// <param name="evaluator">Evaluation method</param>
		/// <returns>
		/// TResult result of the evaluation if the input value is not null, null otherwise.
		/// </returns>
		public static TResult With<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator)
			where TResult : class
			where TInput : class
		{
			if (input == null)
			{
				return default(TResult);
			}
			return evaluator(input);
		}

		/// <summary>
		/// Executes an evaluator method on an input value that is not null. 
		/// Returns null otherwise
		/// </summary>
		/// <typeparam name="TInput">Type of the input value</typeparam>
		/// <typeparam name="TResult">Type of the output value</typeparam>
		/// <param name="input">Input value</param>
		/// <param name="evaluator">Evaluation method</param>
		/// <returns>
		/// TResult result of the evaluation if the input value is not null, null otherwise.
		/// </returns>
		public static TResult IfNotNull<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator)
			where TInput : class
		{
			// Unlike With, the result may be a value type; for null input it gives that type's
			// default, for example 0 for int.
			if (input == null)
			{
				return default(TResult);
			}
			return evaluator(input);
		}

		/// <summary>
		/// Exactly one of the two delegates runs: failureEvaluator for null input, evaluator
		/// otherwise.
		/// </summary>
		public static void IfNotNullWithElse<TInput>(this TInput input, Action<TInput> evaluator, Action failureEvaluator)
			where TInput : class
		{
			if (input == null)
			{
				failureEvaluator();
			}
			else
			{
				evaluator(input);
			}
		}

		public static void IfNotNullAction<TInput>(this TInput input, Action<TInput> evaluator)
			where TInput : class
		{
			if (input == null)
			{
				return;
			}

			evaluator(input);
		}

		public static TResult IfNotNullWithElse<TInput, TResult>(
			this TInput input, 
			Func<TInput, TResult> evaluator,
			Func<TResult> failureEvaluator)
			where TInput : class
		{
			if (input == null)
			{
				return failureEvaluator();
			}

			return evaluator(input);
		}
	}
}
