// Stands in for NUnit 2's NUnit.Framework.ExpectedExceptionAttribute (NUnit 2.x is not served; NUnit 3 dropped it):
// the test passes only when its method throws an exception of the given type.
using System;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Commands;

namespace NUnit.Framework
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExpectedExceptionAttribute : NUnitAttribute, IWrapTestMethod
    {
        private readonly Type _exceptionType;

        public ExpectedExceptionAttribute(Type exceptionType)
        {
            _exceptionType = exceptionType;
        }

        public TestCommand Wrap(TestCommand command)
        {
            return new ExpectedExceptionCommand(command, _exceptionType);
        }

        private class ExpectedExceptionCommand : DelegatingTestCommand
        {
            private readonly Type _exceptionType;

            public ExpectedExceptionCommand(TestCommand innerCommand, Type exceptionType)
                : base(innerCommand)
            {
                _exceptionType = exceptionType;
            }

            public override TestResult Execute(TestExecutionContext context)
            {
                Type caught = null;
                try
                {
                    innerCommand.Execute(context);
                }
                catch (Exception ex)
                {
                    if (ex is NUnitException && ex.InnerException != null)
                        ex = ex.InnerException;
                    caught = ex.GetType();
                }
                if (caught == _exceptionType)
                    context.CurrentResult.SetResult(ResultState.Success);
                else
                    context.CurrentResult.SetResult(ResultState.Failure, string.Format("Expected {0} but was {1}", _exceptionType.Name, caught == null ? "no exception" : caught.Name));
                return context.CurrentResult;
            }
        }
    }
}
