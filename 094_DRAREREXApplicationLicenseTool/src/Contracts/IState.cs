/*
 * Declares a step of the tool's page flow: each state exposes its page and description and returns
 * the following or preceding state.
 */
using DRAREREX.Framework.UI.WinFormControls.LicenseTool.Contracts;
using System;

namespace DRAREREX.Application.LicenseTool.Contracts
{
    public interface IState : IDisposable
    {
        IPage Page { get; }

        string Description { get; }

        IState GetNextState();

        IState GetPreviousState();

        void ProcessFinalPageClosing();
    }
}
