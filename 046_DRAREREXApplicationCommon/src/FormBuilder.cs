/*
 * Assembles the main form and keeps it in step with the application. Build initializes a
 * TemplateForm, adds a video monitor view pinned to the root pane, lets each non-null extender
 * decorate the form, and creates the search views. After that, size, skin and layout changes ask
 * every extender to recompute the monitor's minimum size, and UI option changes toggle tooltips.
 * The handlers read _form, so they rely on Build having run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Factories;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common
{
	public class FormBuilder : IDisposable
	{
		#region Private variables
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<FormBuilder>();

		private readonly IBusinessLayerProvider _businessProvider;
		private readonly IFrameTimer _animationTimer;
		private TemplateForm _form;
		/// <summary>
		/// Filled by Build in argument order with nulls skipped; these extenders receive the widget
		/// constraints and every minimum-size update.
		/// </summary>
		private readonly IList<IFormExtender> _extenders;
		#endregion

		#region Constructors
		public FormBuilder(IFrameTimer animationTimer, IBusinessLayerProvider businessProvider)
		{
			_animationTimer = Guard.ArgumentNotNull(animationTimer, "animationTimer");
			_businessProvider = Guard.ArgumentNotNull(businessProvider, "businessProvider");

			_extenders = new List<IFormExtender>();
			ControlsFactory = new UIControlsFactory();
			VideoControlsFactory = new VideoControlsFactory(ControlsFactory);

			// Subscribed at construction rather than in Build, so these handlers are live from the
			// start; Dispose removes them.
			_businessProvider.MainConfigurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
			_businessProvider.LayoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
		}

		#endregion

		public IVideoControlsFactory VideoControlsFactory { get; private set; }
		public IUIControlsFactory ControlsFactory { get; private set; }
		public IVideoMonitorView VideoMonitorView { get; private set; }

		public ISearchFragmensControlContainer SearchFragmentsView { get; private set; }
		public ISearchResultView SearchResultView { get; private set; }

		#region Public methods

		public void Build(TemplateForm form, IDragDropManager dragDropManager, params IFormExtender[] extenders)
		{
			// A repeated call is only logged, and the method still goes on to build with the new
			// form.
			if (_form != null)
			{
				Log.Error("Attempt to call the Build method for the second time.");
			}

			_form = Guard.ArgumentNotNull(form, "form");
			_form.InitializeComponent(_animationTimer, ControlsFactory, _businessProvider, dragDropManager);

			// The monitor view is created and added before the extenders run, so the constraint
			// step can pass it to each of them.
			VideoMonitorView = VideoControlsFactory.CreateVideoMonitorView(_businessProvider.MainConfigurationManager.UIOptions);
			_form.AddControls(VideoMonitorView);

			if (extenders != null)
			{
				foreach (var extender in extenders.Where(extender => extender != null))
				{
					_extenders.Add(extender);

					// Subscribing before Extend means a skin applied during Extend already
					// triggers a minimum-size update, and this extender is already in _extenders
					// to receive it.
					extender.SkinApplied += decorator_SkinApplied;
					extender.Extend(_form);
				}
			}

			// Runs after the loop so that every registered extender sets its constraints.
			setFormControlsConstraint();

			initializeSearchFragmentsView();
			
			// Hooked last because the handler calls SearchFragmentsView, which only exists once
			// the views above are built.
			form.ClientSizeChanged += form_ClientSizeChanged;
		}

		/// <summary>
		/// Both managers are null-checked before unsubscribing. The search result view is cast to
		/// IDisposable, and the cast throws if its type does not implement that interface.
		/// </summary>
		public void Dispose()
		{
			var configManager = _businessProvider.MainConfigurationManager;
			if (configManager != null)
			{
				configManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			}

			var layoutManager = _businessProvider.LayoutManager;
			if (layoutManager != null)
			{
				layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
			}

			((IDisposable)SearchResultView).Dispose();
		}
		#endregion

		#region Private methods
		private void initializeSearchFragmentsView()
		{
			var searchFragmentsViewBuilder = new SearchFragmentsViewBuilder();
			SearchFragmentsView = searchFragmentsViewBuilder.BuildSearchFragmentsControlContainer(ControlsFactory);
			SearchResultView = searchFragmentsViewBuilder.BuildSearchResultView(ControlsFactory);
		}
		#endregion

		#region EventHandlers

		private void decorator_SkinApplied(object sender, EventArgs e)
		{
			setVideoMonitorMinSize();
		}

		/// <summary>
		/// Minimum sizes are refreshed first, then the search fragments view gets the new client
		/// size.
		/// </summary>
		private void form_ClientSizeChanged(object sender, EventArgs e)
		{
			setVideoMonitorMinSize();
			SearchFragmentsView.OnClientSizeChanged(_form.ClientSize);
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Zero offsets on all four edges make the monitor fill the root pane, and extenders then
		/// add their constraints in registration order.
		/// </summary>
		private void setFormControlsConstraint()
		{
			// Sets constraint for VideoMonitorView
			_form.RootLayout.SetConstraint(Edge.Top, VideoMonitorView, 0, Edge.Top, _form.RootPane);
			_form.RootLayout.SetConstraint(Edge.Left, VideoMonitorView, 0, Edge.Left, _form.RootPane);
			_form.RootLayout.SetConstraint(Edge.Right, VideoMonitorView, 0, Edge.Right, _form.RootPane);
			_form.RootLayout.SetConstraint(Edge.Bottom, VideoMonitorView, 0, Edge.Bottom, _form.RootPane);

			foreach (var extender in _extenders)
			{
				extender.SetWidgetConstraints(_form.RootLayout, VideoMonitorView);
			}
		}

		private void layoutManager_CurrentLayoutChanged(object sender, DataEventArgs<Guid?> e)
		{
			setVideoMonitorMinSize();
		}

		/// <summary>
		/// Reads ClientSize once and hands that same size to each extender in turn. With no
		/// extenders this does nothing.
		/// </summary>
		private void setVideoMonitorMinSize()
		{
			var formSize = _form.ClientSize;
			foreach (var extender in _extenders)
			{
				extender.UpdateVideoMonitorMinSize(formSize);
			}
		}
		#endregion

		private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
		{
			// Only the UIOptions group matters here. ShowHints is read fresh from the manager, not
			// from the event data.
			if (e.Data == ConfigurationSettingsGroup.UIOptions)
			{
				_form.SetToolTipAvailability(_businessProvider.MainConfigurationManager.UIOptions.ShowHints);
			}
		}
	}
}
