namespace GuiClient
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using ConfiguratorInterface;

  using garvito.ngp.Common;

  /// <summary>
  /// Role control
  /// </summary>
  public class RoleControl : UserControl
  {
    #region Private Fields

    /// <summary>
    /// Manager instance
    /// </summary>
    private IManager manager;

    /// <summary>
    /// The role name.
    /// </summary>
    private string roleName;

    /// <summary>
    /// Users for role.
    /// </summary>
    private string[] users;

    /// <summary>
    /// This wrapper is separate from the one in GuiManagerNew. It finds the manager through the
    /// client helper's root container.
    /// </summary>
    private Robust<garvito.ru.InfraServer.GuiManager> _guiManager;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Role name label
    /// </summary>
    private Label labelName;

    /// <summary>
    /// Users list
    /// </summary>
    private ListBox listUsers;

    /// <summary>
    /// User name input
    /// </summary>
    private TextBox textUser;

    /// <summary>
    /// Add Button
    /// </summary>
    private Button buttonAdd;
    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RoleControl"/> class.
    /// </summary>
    /// <param name="roleName">
    /// The role name.
    /// </param>
    /// <param name="manager">
    /// The manager.
    /// </param>
    public RoleControl(string roleName, IManager manager)
    {
      this.roleName = roleName;
      this.manager = manager;
      // The controls exist only after InitializeComponent, so the label and button are set after
      // it.
      this.InitializeComponent();

      this.labelName.Text = roleName;
      // Starts disabled because the user box is empty. textUser_TextChanged enables it.
      this.buttonAdd.Enabled = false;

      _guiManager = new Robust<garvito.ru.InfraServer.GuiManager>(
          () =>
          {
            // The manager must be an IClientHelper or this cast throws. A missing or differently
            // typed object makes the factory return null.
            garvito.ru.InfraServer.SharedDatabaseManager databaseManager = ((IClientHelper)this.manager).RootContainer.FindExternalObject("SharedDatabaseManagement/Manager") as garvito.ru.InfraServer.SharedDatabaseManager;
            return databaseManager ==  null ? null : databaseManager.GetGuiManager();
          });

      // Users load once, here. On failure the error is logged and shown, and the whole control is
      // disabled. An invalid role name gets its own message.
      _guiManager.ExecuteMethod(
      guiManager =>
      {
        this.users = guiManager.EnumerateUsersForRole(roleName);
        this.listUsers.Items.AddRange(this.users);
      },
      e =>
        {
          string message;
          if (e is garvito.ru.InfraServer.GuiManager_package.InvalidRoleName)
          {
            message = "Invalid role name.";
          }
          else
          {
            message = "GUI manager error: " + e.Message;
          }

          // If communication with database failed then report it
          // and disable GUI
          Utils.Log(e);
          MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          this.Enabled = false;
        });
    }

    #endregion

    #region Methods

    /// <summary>
    /// Releases the resources used by the control.
    /// </summary>
    /// <param name="disposing">
    /// true if managed resources should be disposed; otherwise, false.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelName = new Label();
      this.listUsers = new ListBox();
      this.textUser = new TextBox();
      this.buttonAdd = new Button();
      this.SuspendLayout();
      // 
      // labelName
      // 
      this.labelName.AutoSize = true;
      this.labelName.Dock = DockStyle.Top;
      this.labelName.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.labelName.Location = new Point(0, 0);
      this.labelName.Name = "labelName";
      this.labelName.Size = new Size(118, 25);
      this.labelName.TabIndex = 4;
      this.labelName.Text = "Role.Name";
      // 
      // listUsers
      // 
      this.listUsers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      this.listUsers.FormattingEnabled = true;
      this.listUsers.Location = new Point(5, 28);
      this.listUsers.Name = "listUsers";
      this.listUsers.Size = new Size(226, 303);
      this.listUsers.TabIndex = 5;
      this.listUsers.KeyDown += this.listUsers_KeyDown;
      // 
      // textUser
      // 
      this.textUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.textUser.Location = new Point(5, 343);
      this.textUser.Name = "textUser";
      this.textUser.Size = new Size(170, 20);
      this.textUser.TabIndex = 6;
      this.textUser.TextChanged += this.textUser_TextChanged;
      // 
      // buttonAdd
      // 
      this.buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.buttonAdd.Location = new Point(181, 340);
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.Size = new Size(50, 23);
      this.buttonAdd.TabIndex = 7;
      this.buttonAdd.Text = "Add";
      this.buttonAdd.UseVisualStyleBackColor = true;
      this.buttonAdd.Click += this.buttonAdd_Click;
      // 
      // RoleControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.buttonAdd);
      this.Controls.Add(this.textUser);
      this.Controls.Add(this.listUsers);
      this.Controls.Add(this.labelName);
      this.Name = "RoleControl";
      this.Size = new Size(294, 384);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Event for Add Button click
    /// </summary>
    /// <param name="sender">
    /// reference to the Add Button object 
    /// </param>
    /// <param name="e">
    /// click event
    /// </param>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      _guiManager.ExecuteMethod(
      manager =>
      {
        // The list changes only after the server call returns without error, so it shows only
        // additions the server accepted.
        manager.AddRoleToUser(this.roleName, this.textUser.Text);
        this.listUsers.Items.Add(this.textUser.Text);
      },
      exc =>
      {
        Utils.Log(exc);
        MessageBox.Show("ERROR");
      });
    }

    /// <summary>
    /// Removes the selected user from the role when Delete is pressed
    /// </summary>
    /// <param name="sender">
    /// reference to the users list object 
    /// </param>
    /// <param name="e">
    /// KeyDown event
    /// </param>
    private void listUsers_KeyDown(object sender, KeyEventArgs e)
    {
      // Only Delete with a user selected removes anything.
      if (e.KeyCode != Keys.Delete || this.listUsers.SelectedItem == null)
        return;

      _guiManager.ExecuteMethod(
          manager =>
            {
              // The item leaves the list only once the server has removed the role.
              manager.RemoveRoleFromUser(
                  this.roleName, (string)this.listUsers.SelectedItem);
              this.listUsers.Items.Remove(this.listUsers.SelectedItem);
            },
          exc =>
            {
              Utils.Log(exc);
              MessageBox.Show("ERROR");
            });
    }

    /// <summary>
    /// Event for textUser control
    /// </summary>
    /// <param name="sender">
    /// reference to the textUser object 
    /// </param>
    /// <param name="e">
    /// TextChanged event
    /// </param>
    private void textUser_TextChanged(object sender, EventArgs e)
    {
      // Any non-empty text enables Add, including text made only of spaces.
      if (this.textUser.Text.Length == 0)
      {
        this.buttonAdd.Enabled = false;
      }
      else
      {
        this.buttonAdd.Enabled = true;
      }
    }

    #endregion
  }
}
