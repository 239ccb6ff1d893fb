/*
 * Shows one editable ELogLevel property per service in a PropertyGrid and reads the edited levels
 * back. ShowServicesInGrid must run first: it builds a new CustomContainer keyed by each service's
 * ProgrammaticName and binds it to the grid; GetLogLevels returns an empty dictionary before that.
 * Edits to the "gui" service's level are re-raised as GuiClientLogLevelChanged, carrying the old
 * and new level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate
{
	
	public class ServicesLogLevelContainer
	{
		private PropertyGrid _grid;

		private CustomContainer _container;

		
		public ServicesLogLevelContainer()
		{
		}

		
		
		/// <summary>
		/// Raised only for the property named "gui", and only when a handler is attached.
		/// </summary>
		public event ServicesLogLevelContainer.NewLogLevelEventHandler GuiClientLogLevelChanged;

		
		public void ShowServicesInGrid(ServiceCfg[] serviceCfgs, PropertyGrid grid)
		{
			this.MakeNewContainer(serviceCfgs);
			this.AssignContainerToGrid(grid);
		}

		
		public Dictionary<string, ELogLevel> GetLogLevels()
		{
			Dictionary<string, ELogLevel> dictionary = new Dictionary<string, ELogLevel>();
			if (this._container != null)
			{
				foreach (PropertyDescriptor prop in this._container.GetProperties())
                {
					KeyValuePair<string, ELogLevel> keyValuePair = this.PropDescriptorToServiceNameAndLogLevelValue(prop);
					// Keys are ProgrammaticNames; Add would throw if two services shared one.
					dictionary.Add(keyValuePair.Key, keyValuePair.Value);
				}

			}
			return dictionary;
		}

		
		private KeyValuePair<string, ELogLevel> PropDescriptorToServiceNameAndLogLevelValue(PropertyDescriptor prop)
		{
			return new KeyValuePair<string, ELogLevel>(prop.Name, (ELogLevel)prop.GetValue(null));
		}

		
		private void MakeNewContainer(ServiceCfg[] serviceCfgs)
		{
			this._container = new CustomContainer();
			foreach (ServiceCfg serviceCfg in serviceCfgs)
			{
				this.AddServiceToContainer(serviceCfg);
			}
		}

		
		private void AssignContainerToGrid(PropertyGrid grid)
		{
			// Detaches the previous grid first, so a rebind neither leaves it showing the old
			// container nor attaches the handler twice.
			if (this._grid != null)
			{
				this._grid.PropertyValueChanged -= this.grid_PropertyValueChanged;
				this._grid.SelectedObject = null;
			}
			this._grid = grid;
			this._grid.SelectedObject = this._container;
			this._grid.PropertyValueChanged += this.grid_PropertyValueChanged;
		}

		
		private void AddServiceToContainer(ServiceCfg serviceCfg)
		{
			// Reads with message boxes enabled, so an unreadable level is reported to the user and
			// shown as Unknown; the last argument is true only when the read level is None.
			ELogLevel servicelogLevel = LogRotateUtils.GetServiceLogLevel(serviceCfg, true);
			this._container.AddProperty<ELogLevel>(serviceCfg.ProgrammaticName, serviceCfg.DisplayName, servicelogLevel, servicelogLevel == ELogLevel.None);
		}

		
		private void grid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			// The casts hold because AddServiceToContainer adds only ELogLevel properties.
			ELogLevel oldLogLevel = (ELogLevel)e.OldValue;
			ELogLevel newLogLevel = (ELogLevel)e.ChangedItem.Value;
			ServicesLogLevelContainer.NewLogLevelEventArgs arg = new ServicesLogLevelContainer.NewLogLevelEventArgs(oldLogLevel, newLogLevel);
			if (this.PropDescriptorToServiceNameAndLogLevelValue(e.ChangedItem.PropertyDescriptor).Key == "gui" &&
			    this.GuiClientLogLevelChanged != null)
			{
				this.GuiClientLogLevelChanged(arg);
			}
		}

		public delegate void NewLogLevelEventHandler(ServicesLogLevelContainer.NewLogLevelEventArgs e);

		
		public class NewLogLevelEventArgs : EventArgs
		{
			
			public NewLogLevelEventArgs(ELogLevel oldLogLevel, ELogLevel newLogLevel)
			{
				this.OldLogLevel = oldLogLevel;
				this.NewLogLevel = newLogLevel;
			}

			
			public ELogLevel OldLogLevel { get; private set; }

			public ELogLevel NewLogLevel { get; private set; }
		}
	}
}
