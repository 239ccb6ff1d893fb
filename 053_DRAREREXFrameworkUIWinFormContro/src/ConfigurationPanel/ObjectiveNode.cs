/*
 * A tree node that holds a typed object in Tag and owns subscriptions that are disposed together
 * with it. Callers register subscriptions with AddSubscription, and Dispose releases them all at
 * once through a CompositeDisposable. The Text, ImageIndex, StateImageKey and ForeColor setters
 * write to the base node only when the value actually differs, so repeatedly assigning the same
 * value never touches the underlying TreeNode. ObjectiveNodes lists only child nodes of this same
 * generic type.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Windows.Forms;

    public class ObjectiveNode<T> : VirtualTreeNode<T>, IDisposable where T: class
    {
        private readonly CompositeDisposable _cleanup;

        /// <summary>
        /// Starts as true for every new node; nothing in this class reads or changes it.
        /// </summary>
        public bool Invalidated { get; set; } = true;

        public ObjectiveNode(
            string text,
            int imageIndex,
            int selectedImageIndex,
            bool hasChild,
            bool isLoaded,
            Func<TreeNode> loadingNodeCreator) :
        base(
            text, 
            imageIndex, 
            selectedImageIndex,
            hasChild,
            isLoaded,
            loadingNodeCreator)
        {
            _cleanup = new CompositeDisposable();
        }

        /// <summary>
        /// This hides the base Tag rather than overriding it, so code holding the node as a
        /// TreeNode sees the untyped base property.
        /// </summary>
        public new T Tag
        {
            // The as cast yields null when the base Tag holds an object that is not a T.
            get => base.Tag as T;
            set => base.Tag = value;
        }

        public new string Text
        {
            get => base.Text;
            set
            {
                if (base.Text != value)
                {
                    base.Text = value;
                }
            }
        }

        public new int ImageIndex
        {
            get => base.ImageIndex;
            set
            {
                if (base.ImageIndex != value)
                {
                    base.ImageIndex = value;
                }
            }
        }

        public new string StateImageKey
        {
            get => base.StateImageKey;
            set
            {
                if (base.StateImageKey != value)
                {
                    base.StateImageKey = value;
                }
            }
        }

        public new Color ForeColor
        {
            get => base.ForeColor;
            set
            {
                if (!value.Equals(base.ForeColor))
                {
                    base.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Children of any other node type are skipped.
        /// </summary>
        public IEnumerable<ObjectiveNode<T>> ObjectiveNodes =>
            Nodes.OfType<ObjectiveNode<T>>();

        public void AddSubscription(IDisposable subscription)
        {
            _cleanup.Add(subscription);
        } 

        /// <summary>
        /// Disposes every added subscription; a subscription added after this is disposed
        /// immediately by CompositeDisposable.
        /// </summary>
        public void Dispose() {
            _cleanup.Dispose();
        }
    }
}
