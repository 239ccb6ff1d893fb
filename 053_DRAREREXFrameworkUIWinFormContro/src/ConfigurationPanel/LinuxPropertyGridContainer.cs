/*
 * Hosts a ConfigurationPropertyGrid for Unix runs and sends each selection change and refresh
 * through SafeUpdateGrid. SafeUpdateGrid moves the grid out of the visible container into a hidden
 * panel of the same size, runs the update there, and puts the grid back. The nested grid sends its
 * own Refresh down the same path, and a flag stops a nested Refresh from starting a second move.
 * Its state hooks record collapsed items as slash-joined label paths so those items can be
 * collapsed again later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class LinuxPropertyGridContainer : PropertyGridContainer
    {
        private class LinuxConfigurationPropertyGrid : ConfigurationPropertyGrid
        {
            private readonly LinuxPropertyGridContainer _container;
            private bool _isRefreshing;

            public LinuxConfigurationPropertyGrid(LinuxPropertyGridContainer container)
            {
                _container = container;
            }

            /// <summary>
            /// Plain base refresh for callers already inside SafeUpdateGrid, such as RefreshGrid,
            /// so the override does not wrap the update twice.
            /// </summary>
            internal void BaseRefresh()
            {
                base.Refresh();
            }

            public override void Refresh()
            {
                // A Refresh reached while the flag is set, for example from inside the wrapped
                // update, goes straight to the base so no second move is nested.
                if (_isRefreshing)
                {
                    base.Refresh();
                }
                else
                {
                    _isRefreshing = true;
                    try
                    {
                        _container.SafeUpdateGrid(base.Refresh);
                    }
                    finally
                    {
                        // Cleared in finally so that an exception does not leave later Refresh
                        // calls skipping the wrapper.
                        _isRefreshing = false;
                    }
                }
            }

            /// <summary>
            /// Adds the path of each labelled item that is collapsed, and descends only into
            /// expanded items, so a collapsed item stands for its whole subtree. For example, an
            /// expanded category "Network" with a collapsed child "Proxy" yields "Network/Proxy".
            /// Items with an empty label are skipped along with their children, and items that
            /// raise ObjectDisposedException are passed over.
            /// </summary>
            protected override void collectItemsState(IEnumerable<GridItem> items, List<string> currentPath,
                HashSet<string> statePaths)
            {
                foreach (var item in items)
                {
                    try
                    {
                        if (item.Label.IsNullOrEmpty())
                        {
                            continue;
                        }

                        var path = new List<string>(currentPath) { item.Label };
                        if (!item.Expanded)
                        {
                            statePaths.Add(string.Join("/", path));
                        }

                        if (item.GridItems?.Count > 0 && item.Expanded)
                        {
                            collectItemsState(item.GridItems.Cast<GridItem>(), path, statePaths);
                        }
                    }
                    catch (ObjectDisposedException ex)
                    {
                    }
                }
            }

            /// <summary>
            /// Collapses each item whose path is in the set. Unlike collection, it recurses into
            /// every item with children whatever its expanded state, and it leaves unlisted items
            /// unchanged.
            /// </summary>
            protected override void restoreItemsState(IEnumerable<GridItem> items, List<string> currentPath,
                HashSet<string> statePaths)
            {
                foreach (var item in items)
                {
                    try
                    {
                        if (item.Label.IsNullOrEmpty())
                        {
                            continue;
                        }

                        var path = new List<string>(currentPath) { item.Label };
                        var statePath = string.Join("/", path);

                        if (statePaths.Contains(statePath))
                        {
                            item.Expanded = false;
                        }

                        if (item.GridItems?.Count > 0)
                        {
                            restoreItemsState(item.GridItems.Cast<GridItem>(), path, statePaths);
                        }
                    }
                    catch (ObjectDisposedException ex)
                    {
                    }
                }
            }
        }

        private readonly LinuxConfigurationPropertyGrid _grid;
        private readonly Panel _offscreenPanel;

        public LinuxPropertyGridContainer()
        {
            _grid = new LinuxConfigurationPropertyGrid(this)
            {
                Dock = DockStyle.Fill
            };
            // Never added to Controls, so a grid parked here stays hidden; its Size is copied
            // again before each use.
            _offscreenPanel = new Panel
            {
                Visible = false,
                Size = Size
            };

            Controls.Add(_grid);
        }

        public override ConfigurationPropertyGrid Grid
        {
            get { return _grid; }
        }

        /// <summary>
        /// Passes the new Enabled value to the grid while layout is suspended; ResumeLayout(false)
        /// skips an immediate layout pass.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            SuspendLayout();
            try
            {
                if (_grid != null)
                {
                    _grid.Enabled = Enabled;
                }

                base.OnEnabledChanged(e);
            }
            finally
            {
                ResumeLayout(false);
            }
        }


        public override object SelectedObject
        {
            get { return _grid.SelectedObject; }
            set
            {
                // Both the assignment and the expansion reset run off-screen, so the grid
                // reappears with its categories expanded and the default item selected.
                SafeUpdateGrid(() =>
                {
                    _grid.SelectedObject = value;
                    ResetCategoriesAndExpandableProperties();
                });
            }
        }

        public override void RefreshGrid(bool resetExpandedState = false)
        {
            SafeUpdateGrid(() =>
            {
                // BaseRefresh rather than Refresh, because Refresh would call SafeUpdateGrid again
                // while the grid is already parked.
                _grid.BaseRefresh();
                if (resetExpandedState)
                {
                    ResetCategoriesAndExpandableProperties();
                }
            });

        }

        /// <summary>
        /// Suspends layout on both the container and the grid, then parks the grid in the hidden
        /// panel and runs updateAction. After putting the grid back into Controls, the finally
        /// block resumes layout and forces a container layout pass.
        /// </summary>
        internal void SafeUpdateGrid(Action updateAction)
        {
            SuspendLayout();
            _grid.SuspendLayout();

            try
            {
                // Matching sizes lets the docked grid lay out at its on-screen dimensions while it
                // is parked.
                _offscreenPanel.Size = Size;

                Controls.Remove(_grid);
                _offscreenPanel.Controls.Add(_grid);

                updateAction();

                _offscreenPanel.Controls.Remove(_grid);
                Controls.Add(_grid);
            }
            finally
            {
                _grid.ResumeLayout(false);
                ResumeLayout(true);
            }
        }
    }
}
