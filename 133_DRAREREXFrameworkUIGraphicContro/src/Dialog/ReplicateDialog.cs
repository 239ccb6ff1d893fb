/*
 * A dialog for picking a time range and a replication archive, which checks the range before
 * applying it. SetArchives turns replica and camera pairs into combo box items grouped by archive
 * display name. Replicas and the apply check both read the pairs behind the selected item. On
 * Apply, each selected replica's archive border is queried through its camera unless its archive
 * reports random recording. If the range ends at or before that border's end, a notification is
 * shown and the base apply step is skipped.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class ReplicateDialog : BaseTimeRangeDialog, IReplicateDialog
    {
        public const string SKIN_ID = "{E05F7A44-C423-4770-B77B-A437D5A2E9AB}";

        private readonly Label _archiveLabel = new Label();
        private readonly ComboBox _archiveComboBox = new ComboBox();
        private UniversalWidget _separator;
        /// <summary>
        /// Source for the check currently running; disposing a CancellationDisposable cancels its
        /// token, so replacing or disposing it stops a pending check.
        /// </summary>
        private CancellationDisposable _checkReplicaCancellationTokenSource;

        public ReplicateDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) 
            : base(skinId, factory, renderer)
        {
            Caption = StringResources.ReplicateDialog_Title;
        }

        public IEnumerable<IReplicationArchiveBinding> Replicas
            => selectedReplicas().Select(data => data.replicationArchive);

        public void SetArchives(IReadOnlyCollection<(IReplicationArchiveBinding Replica, ICameraAdapter Camera)> replicas)
        {
            // Example: pairs with display names A, A and B become two items, and item A carries
            // both of its pairs as its Data; items are sorted by text.
            var items = replicas.GroupBy(r => r.Replica.Archive.DisplayName)
                .Select(groups => new ItemDescription(groups.Key, groups, string.Empty))
                .OrderBy(b => b.Text)
                .ToList();

            _archiveComboBox.CreateItems(items);
            // With no replicas the selection becomes null, so selectedReplicas yields nothing and
            // the apply check passes.
            _archiveComboBox.SelectedData = items.FirstOrDefault()?.Data;
        }

        public override void Dispose()
        {
            // Cancels any check still awaiting, which then returns false.
            _checkReplicaCancellationTokenSource?.Dispose();

            base.Dispose();
        }

        protected override void OnSkinApplied()
        {
            // _separator stays null until the skin is applied; UpdateConstraint passes it to the
            // separator and button constraints.
            _separator = CreateSeparator();

            base.OnSkinApplied();
        }

        /// <summary>
        /// Being async void, this method catches its own exceptions, since nothing awaits it; base
        /// apply runs only after the check returns true.
        /// </summary>
        protected override async void ApplyButtonClicked()
        {
            try
            {
                var result = await checkSelectedRangeForReplicationAsync();

                if (!result)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return;
            }

            base.ApplyButtonClicked();
        }

        protected override void InitControls()
        {
            base.InitControls();

            ApplyButton.Text = StringResources.ReplicateDialog_ApplyButton_Text;

            _archiveLabel.Text = StringResources.ReplicateDialog_ArchiveLabel_Text;
            _archiveLabel.IsVisible = true;

            ContentPanel.Controls.Add(_archiveLabel);

            _archiveComboBox.IsVisible = true;

            ContentPanel.Controls.Add(_archiveComboBox);
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            var preferredSize = base.GetPreferredSize(proposedSize);
            // Example: buttons 80 and 90 wide keep the dialog at least 195 wide.
            var minWidth = ApplyButton.Width + CancelButton.Width;

            return new Size(Math.Max(preferredSize.Width, minWidth + 25), preferredSize.Height);
        }

        protected override void UpdateConstraint()
        {
            // Old constraints are dropped first so that repeated layout passes do not stack them.
            ContentPanelLayout.DiscardConstraints();

            SetPeriodConstraint();

            // The label and combo box sit in one row to the right of the period controls, and the
            // combo box stretches to the panel's right edge.
            ContentPanelLayout.SetConstraint(Edge.Left, _archiveLabel, 5, Edge.Right, PeriodSeparator);
            ContentPanelLayout.SetConstraint(Edge.Top, _archiveLabel, 0, Edge.Top, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Left, _archiveComboBox, 5, Edge.Right, _archiveLabel);
            ContentPanelLayout.SetConstraint(Edge.Top, _archiveComboBox, 0, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _archiveComboBox, 0, Edge.Right, ContentPanel);

            // The separator goes 10 below the combo box, and the buttons are anchored to the
            // separator.
            SetSeparatorConstraint(_separator, _archiveComboBox, 10);
            SetButtonsConstraint(_separator);
        }

        private async Task<bool> checkSelectedRangeForReplicationAsync()
        {
            try
            {
                // Starting a new check cancels any earlier one still running.
                _checkReplicaCancellationTokenSource?.Dispose();
                _checkReplicaCancellationTokenSource = new CancellationDisposable();

                var token = _checkReplicaCancellationTokenSource.Token;

                // Disabled to stop repeat clicks while awaiting; the finally block re-enables it
                // on every path.
                ApplyButton.IsEnabled = false;

                foreach (var data in selectedReplicas())
                {
                    var archive = data.replicationArchive.Archive.As<IArchiveDataSource>();

                    var isRandomRecording = await data.replicationArchive.Archive.CheckRandomRecordingSupportAsync(token);

                    // The token is checked after each await, so a check cancelled mid-loop returns
                    // false without showing a message.
                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }

                    if (isRandomRecording)
                    {
                        continue;
                    }

                    var replicaBorder = await data.camera.QueryArchiveBorderAsync(new[] { archive }, token);
                    // An empty border becomes DateTime.MinValue, so any range end passes for that
                    // replica.
                    var replicaBorderEnd = replicaBorder.IsEmpty() ? DateTime.MinValue : replicaBorder.End;

                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Example: with a border ending at 12:00, a range ending at 12:00 or earlier
                    // is rejected, and one ending at 12:01 passes.
                    if (TimeRange.End <= replicaBorderEnd)
                    {
                        DependencyInjector.ServiceLocator.GetInstanceOrDefault<INotificationPanelManager>()
                            .AddMessage(StringResources.ArchiveReplication_InvalidTimeRangeError, false);

                        return false;
                    }
                }

                return true;
            }
            catch (OperationCanceledException)
            {
                // nop
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                ApplyButton.IsEnabled = true;
            }

            return false;
        }

        private IEnumerable<(IReplicationArchiveBinding replicationArchive, ICameraAdapter camera)> selectedReplicas()
        {
            // The item's Data is the grouping made in SetArchives, read back as pairs; with no
            // selection an empty array is returned.
            return _archiveComboBox.SelectedData?.As<IEnumerable<(IReplicationArchiveBinding replicationArchive, ICameraAdapter camera)>>()
                   ?? Array.Empty<(IReplicationArchiveBinding replicationArchive, ICameraAdapter camera)>();
        }
    }
}
