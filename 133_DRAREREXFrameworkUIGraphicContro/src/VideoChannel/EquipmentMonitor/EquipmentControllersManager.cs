/*
 * Keeps a replaceable set of equipment controllers whose views are shown in a vertical container
 * and also handed to a subclass. SetEquipmentControllers first tears down the current set, then
 * starts each new controller, stores a cleanup closure for it, and adds all views to the container
 * and the subclass in one batch. StopEquipmentControllers clears the container and runs each
 * stored cleanup, removing it as it goes, so a second stop finds nothing left to run for that set.
 * Dispose does the same teardown, and enumeration yields the current controller list.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    abstract class EquipmentControllersManager : IEnumerable<IEquipmentController>, IDisposable
    {
        protected readonly IEquipmentView _equipmentView;
        private readonly IVerticalContainer _container;
        protected List<IEquipmentController> _controllers;

        /// <summary>
        /// Holds one cleanup per controller started by SetEquipmentControllers and not yet stopped;
        /// an entry is removed before it runs, so each cleanup runs once.
        /// </summary>
        private readonly ConcurrentDictionary<IEquipmentController, Action<IEquipmentController>> _controllersCleanup = 
            new ConcurrentDictionary<IEquipmentController, Action<IEquipmentController>>();

        protected EquipmentControllersManager(IEquipmentView equipmentView, IVerticalContainer container)
        {
            _equipmentView = equipmentView;
            _container = container;
            _controllers = new List<IEquipmentController>();
        }

        public void StopEquipmentControllers()
        {
            _container.Clear();
            foreach (var controller in _controllers)
            {
                // Controllers without an entry, such as those already stopped, are skipped here.
                if (_controllersCleanup.TryRemove(controller, out var cleanup))
                {
                    cleanup?.Invoke(controller);
                }
            }
        }

        public IEnumerator<IEquipmentController> GetEnumerator()
        {
            return _controllers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// AddEquipmentControls receives the whole batch once per set, and only when the batch is
        /// non-empty; RemoveEquipmentControl receives one view per cleanup.
        /// </summary>
        protected abstract void AddEquipmentControls(List<IMovableGraphicControl> controls);
        protected abstract void RemoveEquipmentControl(IMovableGraphicControl control);

        public void SetEquipmentControllers(IEnumerable<IEquipmentController> controllers)
        {
            // The old set must be stopped before _controllers is replaced, because the stop loop
            // walks _controllers to find the cleanups.
            StopEquipmentControllers();

            // Copied into a list so the input sequence is enumerated only once and later changes
            // to it do not affect this set.
            _controllers = controllers.ToList();
            var controlsToAdd = new List<IMovableGraphicControl>();
            foreach (var controller in _controllers)
            {
                StartController(controller);
                controlsToAdd.Add(controller.View);

                // The closure takes the controller as a parameter. If the same controller appears
                // twice in the input, it is started twice but keeps only one cleanup entry, since
                // the indexer overwrites.
                _controllersCleanup[controller] = 
                    c =>
                    {
                        StopController(c);
                        _container.RemoveControl(c.View);
                        RemoveEquipmentControl(c.View);
                    };
            }

            // With an empty input, neither the container nor the subclass is called.
            if (controlsToAdd.Any())
            {
                _container.AddControls(controlsToAdd);
                AddEquipmentControls(controlsToAdd);
            }
        }

        /// <summary>
        /// Virtual so subclasses can change how controllers are started and stopped; both are
        /// reached only through SetEquipmentControllers and the stored cleanups.
        /// </summary>
        protected virtual void StartController(IEquipmentController controller)
        {
            controller.Start();
        }

        protected virtual void StopController(IEquipmentController controller)
        {
            controller.Stop();
        }

        public void Dispose()
        {
            StopEquipmentControllers();
        }
    }    
}
