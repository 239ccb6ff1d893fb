/*
 * Shows one rule as a collapsible card. A header button toggles expand and collapse and holds a
 * remove button; below it sit a top-down panel of property views and an add-property button. The
 * add button's Click surfaces as BuildAndShowListRequested. The caller answers with
 * ShowPropertiesList, and picking a menu item raises AddRulePropertyRequested, after which the
 * caller is expected to call AddProperty. Every change recomputes the card height from the header,
 * the summed child heights and the add button. Layout is suspended on the card, its parent and
 * grandparent during each change.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Drawing;
   using System.Linq;
   using System.Windows.Forms;

   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
   using DRAREREX.Framework.UI.WinFormControls.Button;
   using DRAREREX.Framework.Utility;

   public class BaseRuleView : ThemeableUserControl, IRuleView
   {
      public const string BACKGROUND_SKIN_ID             = "{8E7E00D1-B577-4003-99A8-2DBEE6F254D4}";
      public const string REMOVE_BUTTON_SKIN_ID          = "{E5925353-D21E-4734-8942-624B332FA609}";
      public const string PROPERTY_REMOVE_BUTTON_SKIN_ID = "{3DF41682-A811-438A-ACD2-DC98B5660CAB}";

      private const string PROPERTIES_SEPARATOR_NAME = "properties_separator";

      private IContainer                     components;
      private CustomFlowLayoutPanel          _propertiesPanel;
      private Panel                          _topPanel;
      private System.Windows.Forms.Button    _addNewPropertyButton;
      private ContextMenuStrip               _contextMenu;
      private CustomRegionCustomFontsButton  btnRuleHeader;
      private SimpleImageButton              _removeButton;

      private readonly List<IRulePropertyView> _properties;
      private bool                             _isExpanded;

      public event      DataEventHandler<IRulePropertyView> AddRulePropertyRequested;
      /// <summary>
      /// Subscribes straight to the button's Click, so handlers receive the button, not this view,
      /// as sender.
      /// </summary>
      public event      EventHandler                        BuildAndShowListRequested
      {
         add    { _addNewPropertyButton.Click += value; }
         remove { _addNewPropertyButton.Click -= value; }
      }
      public event      EventHandler                        RemoveRequested
      {
         add    { _removeButton.Click += value; }
         remove { _removeButton.Click -= value; }
      }

      public  BaseRuleViewStyle Style      { get; set; }

      public string   Description
      {
         get { return btnRuleHeader.Description; }
         set { btnRuleHeader.Description = value; }
      }

      public string   RuleName
      {
         get { return btnRuleHeader.Title; }
         set { btnRuleHeader.Title = value; }
      }

   private bool IsExpanded
      {
         get { return _isExpanded; }
         set
         {
            // Acts only on a real change. Because _isExpanded starts false, the constructor's
            // assignment of true runs expand once.
            if(_isExpanded != value)
            {
               _isExpanded = value;
               suspendLayout();

               if(_isExpanded)
               {
                  expand();
               }
               else
               {
                  collapse();
               }

               resumeLayout();
            }
         }
      }

      public Control Control
      {
          get { return this; }
      }

      public BaseRuleView() : this(string.Empty)
      {
      }

      public BaseRuleView(string skinId)
      {
         InitializeComponent();

         SkinId     = skinId;
         _properties = new List<IRulePropertyView>();

         _contextMenu.ItemClicked += contextMenu_ItemClicked;

         btnRuleHeader.Click += (sender, args) => { IsExpanded = !IsExpanded; };
         IsExpanded           = true;
      }

      protected override void Dispose(bool disposing)
      {
         if(disposing && components != null)
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         components            = new System.ComponentModel.Container();
         _propertiesPanel      = new CustomFlowLayoutPanel();
         _addNewPropertyButton = new CustomRegionCustomFontsButton(CustomRegionCustomFontsButton.ADD_PROPERTY_BUTTON_SKIN);
         _topPanel             = new Panel();
         _removeButton         = new SimpleImageButton(REMOVE_BUTTON_SKIN_ID);
         btnRuleHeader         = new CustomRegionCustomFontsButton(CustomRegionCustomFontsButton.BLUE_BUTTON_SKIN);
         _contextMenu          = new ContextMenuStrip(components);
         _topPanel.SuspendLayout();
         SuspendLayout();

         _addNewPropertyButton.Dock     = DockStyle.Bottom;
         _addNewPropertyButton.Location = new Point(0, 0);
         _addNewPropertyButton.Margin   = new Padding(0);
         _addNewPropertyButton.Name     = "_addNewPropertyButton";
         _addNewPropertyButton.Size     = new Size(300, 31);
         _addNewPropertyButton.TabIndex = 0;
         _addNewPropertyButton.UseVisualStyleBackColor = true;

         _propertiesPanel.Dock          = DockStyle.Fill;
         _propertiesPanel.FlowDirection = FlowDirection.TopDown;
         _propertiesPanel.Location      = new Point(0, 48);
         _propertiesPanel.Name          = "_propertiesPanel";
         _propertiesPanel.Size          = new Size(300, 50);
         _propertiesPanel.TabIndex      = 0;
         _propertiesPanel.WrapContents  = false;

         _topPanel.Controls.Add(btnRuleHeader);
         _topPanel.Dock     = DockStyle.Top;
         _topPanel.Location = new Point(0, 0);
         _topPanel.Name     = "_topPanel";
         _topPanel.Size     = new Size(300, 48);
         _topPanel.TabIndex = 2;

         _removeButton.Location = new Point(5, 5);
         _removeButton.Name     = "_removeButton";
         _removeButton.TabIndex = 3;
         _removeButton.TabStop  = false;

         btnRuleHeader.Description        = "";
         btnRuleHeader.DescriptionPadding = new Padding(0);
         btnRuleHeader.Dock               = DockStyle.Fill;
         btnRuleHeader.Location           = new Point(0, 0);
         btnRuleHeader.Margin             = new Padding(0);
         btnRuleHeader.Name               = "btnRuleHeader";
         btnRuleHeader.Size               = new Size(300, 48);
         btnRuleHeader.TabIndex           = 3;
         btnRuleHeader.Title              = "";
         btnRuleHeader.TitlePadding       = new Padding(0);
         btnRuleHeader.UseVisualStyleBackColor = true;
         btnRuleHeader.Controls.Add(_removeButton);

         _contextMenu.Name = "_contextMenu";
         _contextMenu.Size = new Size(61, 4);

         AutoScaleDimensions = new SizeF(6f, 13f);
         AutoScaleMode       = AutoScaleMode.Font;
         Controls.Add(_addNewPropertyButton);
         Controls.Add(_propertiesPanel);
         Controls.Add(_topPanel);
         _addNewPropertyButton.SendToBack();
         Name = "BaseRuleView";
         Size = new Size(200, 209);
         _topPanel.ResumeLayout(false);
         _topPanel.PerformLayout();
         ResumeLayout(false);
      }

      public void AddNewRequestEnabled(bool enabled)
      {
         _addNewPropertyButton.Enabled = enabled;
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);

         updateSize();
      }

      protected override void OnSkinApplied()
      {
         base.OnSkinApplied();

         // The right padding reserves room for the remove button, which updateSize places
         // RemoveButtonOffset.X pixels from the header's right edge.
         btnRuleHeader.TitlePadding       = new Padding(10, 7, Style.RemoveButtonOffset.X, 0);
         btnRuleHeader.TitleAlignment     = StringAlignment.Near;
         btnRuleHeader.DescriptionPadding = new Padding(10, 2, Style.RemoveButtonOffset.X, 5);
         btnRuleHeader.DescriptionAlignment = StringAlignment.Near;

         _propertiesPanel.CompositeBackgroundImage = Style.BackgroundImage;

         // Separators added before a Style existed got no image; this pass gives them one.
         applySkinToSeparators();
         updateLayout();
      }

      public void AddProperty(IRulePropertyView property)
      {
         Control control = property as Control;
         if(control != null)
         {
            // A separator goes in before every property except the first, so separators only sit
            // between properties.
            if(_properties.Count > 0)
            {
               addSeparatorToPropertiesPanel();
            }

            _propertiesPanel.Controls.Add(control);
            // Width is matched at insert time; later resizes are handled by updateSize.
            control.Width = _propertiesPanel.ClientSize.Width;

            _properties.Add(property);
         }

         // Runs even when the property is not a Control and nothing was added.
         updateLayout();
      }

      public void ShowPropertiesList(Dictionary<IRulePropertyView, string> propertiesList)
      {
         if(_contextMenu.Items.Count > 0)
         {
            _contextMenu.Items.Clear();
         }

         foreach(var property in propertiesList)
         {
            // The key travels in Tag so contextMenu_ItemClicked can recover which view was picked.
            ToolStripMenuItem item = new ToolStripMenuItem(property.Value) { Tag = property.Key };
            _contextMenu.Items.Add(item);
         }

         _contextMenu.Show(_addNewPropertyButton, 0, _addNewPropertyButton.Height);
      }

      public void RemoveProperty(IRulePropertyView propertyView)
      {
         Control control = propertyView as Control;

         if(_propertiesPanel.Controls.Contains(control))
         {
            // Must run before the control is removed, since it finds the separator by the
            // control's current index.
            removeSeparatorFromPropertiesPanel(control);
            _propertiesPanel.Controls.Remove(control);
         }

         if (_properties.Contains(propertyView))
         {
            _properties.Remove(propertyView);
         }

         updateLayout();
      }

      private void updateSize()
      {
         if(Style != null && Width != 0)
         {
            // PropertyOffset becomes the right margin, and the child width is derived from it.
            // Example: Width 300 with margins 0 and 10 gives children 290 px.
            _propertiesPanel.Margin = new Padding(_propertiesPanel.Margin.Left, _propertiesPanel.Margin.Top, Style.PropertyOffset, 0);

            int panelWidth = Width - _propertiesPanel.Margin.Horizontal;

            int oldHeight = getChildControlsHeightSum(_propertiesPanel);

            foreach(Control control in _propertiesPanel.Controls)
            {
               control.Width = panelWidth;
            }

            // 2 - magic number for fixing padding
            Size prefferedSize = new Size(_propertiesPanel.Width - Style.PropertyOffset +2, _addNewPropertyButton.Height);
            _addNewPropertyButton.MaximumSize = prefferedSize;

            _removeButton.Location = new Point(_topPanel.Right - Style.RemoveButtonOffset.X, _topPanel.Height/2 - _removeButton.Height/2);

            // Children may change height when their width changes. In that case the card is
            // re-expanded so its height matches the new sum.
            if(_isExpanded && oldHeight != getChildControlsHeightSum(_propertiesPanel))
            {
               expand();
            }
         }
      }

      /// <summary>
      /// Outer containers are suspended first and resumed last (see resumeLayout), so the nested
      /// calls stay balanced.
      /// </summary>
      private void suspendLayout()
      {
         if(Parent != null)
         {
            if(Parent.Parent != null)
            {
               Parent.Parent.SuspendLayout();
            }

            Parent.SuspendLayout();
         }

         SuspendLayout();
      }

      private void resumeLayout()
      {
         ResumeLayout();
         if(Parent != null)
         {
            Parent.ResumeLayout();
            if(Parent.Parent != null)
            {
               Parent.Parent.ResumeLayout();
            }
         }
      }

      /// <summary>
      /// Always expands, even if the card was collapsed, and this does not update _isExpanded.
      /// </summary>
      private void updateLayout()
      {
         suspendLayout();

         expand();

         resumeLayout();
      }

      private void addSeparatorToPropertiesPanel()
      {
         Control separator = new Control();
         separator.Location  = new System.Drawing.Point(0, 0);
         separator.Margin    = new Padding(1, 0, 0, 0);
         separator.Name      = PROPERTIES_SEPARATOR_NAME;

         _propertiesPanel.Controls.Add(separator);

         applySkitToSeparator(separator);
      }

      /// <summary>
      /// Removes only a control named as a separator directly above the given one. A control at
      /// index 0 has nothing above it, so nothing is removed.
      /// </summary>
      private void removeSeparatorFromPropertiesPanel(Control propertyControl)
      {
         int controlIndex = _propertiesPanel.Controls.IndexOf(propertyControl);

         if(controlIndex > 0)
         {
            Control control = _propertiesPanel.Controls[controlIndex - 1];

            if(control.Name == PROPERTIES_SEPARATOR_NAME)
            {
               _propertiesPanel.Controls.Remove(control);
            }
         }
      }

      private void applySkinToSeparators()
      {
         foreach (Control control in _propertiesPanel.Controls)
         {
            if(control.Name == PROPERTIES_SEPARATOR_NAME)
            {
               applySkitToSeparator(control);
            }
         }
      }

      private void applySkitToSeparator(Control separator)
      {
         // The BackgroundImage check makes repeated calls a no-op once the image is loaded. The
         // size comes from the resource, not the image.
         if(Style != null && separator.BackgroundImage == null)
         {
            separator.BackgroundImage = new Bitmap(ResourceManager.GetResource(Style.PropertiesSeparatorImage));
            separator.Size = ResourceManager.GetResourceSize(Style.PropertiesSeparatorImage);
         }
      }

      private void contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs eventArgs)
      {
         var propertyView = eventArgs.ClickedItem.Tag as IRulePropertyView;
         if(propertyView != null)
         {
            _propertiesPanel.Controls.Remove(_addNewPropertyButton);

            onAddRulePropertyRequested(new DataEventArgs<IRulePropertyView>(propertyView));
         }
      }

      private void onAddRulePropertyRequested(DataEventArgs<IRulePropertyView> e)
      {
         var callback = AddRulePropertyRequested;
         if(callback != null) callback(this, e);
      }

      private void expand()
      {
         // Example: a header of 48, children of 30 + 2 + 30 and an add button of 31 give a height
         // of 141. The width is kept.
         Size = new Size(Size.Width, _topPanel.Height + getChildControlsHeightSum(_propertiesPanel) + _addNewPropertyButton.Height );

         _propertiesPanel.Visible    = true;
         _addNewPropertyButton.Visible = true;
      }

      private void collapse()
      {
         _propertiesPanel.Visible    = false;
         _addNewPropertyButton.Visible = false;

         Size = new Size(Size.Width, _topPanel.Height);
      }

      private int getChildControlsHeightSum(Control control)
      {
         // Every child counts, separators included.
         return control.Controls.Cast<Control>().Sum(ctrl => ctrl.GetFullHeight());
      }
   }
}
