/*
 * A joystick service started with a command executor and released through IDisposable.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using System;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoystickService : IDisposable
    {
        void Start(IJoysticCommandExecutor service);
    }
}
