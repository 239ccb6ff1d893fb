/*
 * Builds menu items, one for each device node type listed in a factory method's creation
 * parameters, and creates a device node of the chosen type when an item is clicked.
 * BuildDeviceNodeTypeMenuItems has to run first: it fetches a new factory method and its
 * parameters and stores them in fields that the click handler later reads. A click writes the
 * item's Tag into the "DeviceNodeType" parameter and starts the factory's creation on a
 * thread-pool thread through delegate BeginInvoke. The creation callback records the Uid of each
 * created node in CreatedDeviceNodes, and Clear empties that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class DeviceNodeBuilder
    {
        #region Fields

        private readonly ITypedServiceProvider<IDeviceNode> _serviceProvider;
        private IConfigurableFactoryMethod _factoryMethod;
        private ISettings _createParameters;
        private readonly object _createdDeviceNodesLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Uids of the nodes created through this builder; the callback's Add and Clear both hold
        /// _createdDeviceNodesLock.
        /// </summary>
        public IList<string> CreatedDeviceNodes { get; private set; }

        #endregion

        #region Constructor

        public DeviceNodeBuilder(ITypedServiceProvider<IDeviceNode> serviceProvider)
        {
            _serviceProvider = serviceProvider;
            CreatedDeviceNodes = new List<string>();
        }

        #endregion

        #region Public methods

        public MenuItem[] BuildDeviceNodeTypeMenuItems()
        {
            // Each call replaces the factory method and parameters, so items built by an earlier
            // call write into and create from the newest pair.
            _factoryMethod = _serviceProvider.CreateFactoryMethod().ArgumentNotNull("factoryMethod");
            _createParameters = _factoryMethod.GetSafelyCreateParameters();

            return createDeviceNodeTypeMenuItems().ToArray();
        }

        public void Clear()
        {
            lock (_createdDeviceNodesLock)
                CreatedDeviceNodes.Clear();
        }

        #endregion

        #region Helper methods

        private IEnumerable<MenuItem> createDeviceNodeTypeMenuItems()
        {
            // The iterator is lazy; ToArray in the caller creates every item and attaches its
            // Click handler at once.
            foreach (var item in _createParameters.GetDeviceNodeTypeCollection().Select(
                    unit => new MenuItem { Text = unit.DisplayValue, Tag = unit.Value }))
            {
                item.Click += deviceNodeTypeMenuItem_Click;
                yield return item;
            }
        }

        private void deviceNodeTypeMenuItem_Click(object sender, EventArgs e)
        {
            // A click does nothing when no creation parameters are set.
            if (_createParameters == null)
                return;

            MenuItem menuItem = (MenuItem) sender;

            foreach (var item in _createParameters.PropertiesValue)
            {
                // Every property named "DeviceNodeType" gets the clicked item's Tag, which holds
                // the Value of the type chosen.
                if (item.Key.Name == "DeviceNodeType")
                    item.Value.Value = menuItem.Tag;
            }

            // BeginInvoke runs the creation on a thread-pool thread, so the click returns at once;
            // exceptions from the factory are caught and registered inside createDeviceNode.
            new Action<IConfigurableFactoryMethod>(createDeviceNode).BeginInvoke(_factoryMethod, null, null);
        }

        private void createDeviceNode(IConfigurableFactoryMethod factoryMethod)
        {
            try
            {
                factoryMethod.CreateObjectWith(createDeviceNodeCallBack);
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex,"[DeviceNodeBuilder] Factory method CreateObjectWith threw an exception.");
            }
         }

        private void createDeviceNodeCallBack(IComponentCreationParameters creationParameters)
        {
            // A null or empty Uid is not recorded.
            if (!String.IsNullOrEmpty(creationParameters.Uid))
                lock (_createdDeviceNodesLock)
                    CreatedDeviceNodes.Add(creationParameters.Uid);
        }

        #endregion
    }
}
