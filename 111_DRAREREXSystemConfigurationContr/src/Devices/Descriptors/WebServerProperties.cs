/*
 * Presents a web server configuration as seven ValuePropertyDescriptor values for a property grid
 * and converts between them and WebServerCfg. RefillProperties writes a WebServerCfg into the
 * descriptors, the typed properties read and write the descriptor values, and the WebServer getter
 * builds a new WebServerCfg from them. The group is kept as a Group object resolved through the
 * IGroupManagerAdapter, and the root group stands for Guid.Empty in the configuration. The
 * descriptors are created once in the constructor, so the same instances back both the Properties
 * list and the typed accessors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Attributes;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;
using PropertyOrderAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.PropertyOrderAttribute;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class WebServerProperties 
    {
        /// <summary>
        /// The accessors below read and write these descriptors with a null component. The second
        /// constructor argument passed when creating them is false for the two flags, 0 for the
        /// port and string.Empty for the text fields and the group.
        /// </summary>
        private ValuePropertyDescriptor _user;
        private ValuePropertyDescriptor _activate;
        private ValuePropertyDescriptor _password;
        private ValuePropertyDescriptor _port;
        private ValuePropertyDescriptor _prefix;
        private ValuePropertyDescriptor _started;
        private ValuePropertyDescriptor _group;

        /// <summary>
        /// The list order (user, activate, password, port, prefix, started, group) differs from the
        /// order numbers given in their attributes.
        /// </summary>
        private readonly IList<ValuePropertyDescriptor> _properties;
        

        /// <summary>
        /// Maps group ids to Group objects and supplies the root group, both for the Group property
        /// and for the WebServer conversion.
        /// </summary>
        private IGroupManagerAdapter _grouConfigurationAdapter;

        public WebServerProperties(IGroupManagerAdapter grouConfigurationAdapter)
        {
            _grouConfigurationAdapter = Guard.ArgumentNotNull(grouConfigurationAdapter, "grouConfigurationAdapter");
            int order = 0;
            _properties = new List<ValuePropertyDescriptor>();
            createPropertyes(order);
        }

        public WebServerCfg WebServer
        {
            get
            {
                // The root group is reported as Guid.Empty. For example, a stored root group with
                // id R gives Group == Guid.Empty, while any other group keeps its own id. Each
                // read builds a new object and also normalises Prefix through its getter.
                return new WebServerCfg()
                           {
                               Active = Active,
                               Group = (Group == _grouConfigurationAdapter.GetRootGroup().Id) ? Guid.Empty : Group,
                               Password = Password,
                               Port = Port,
                               Prefix = Prefix,
                               Started = Started,
                               User = User
                           };
            }
        }

        public void RefillProperties(WebServerCfg webServer)
        {       
            // Every field is overwritten. Group goes through its setter, so an id the adapter
            // cannot resolve ends up stored as the root group.
            Password = webServer.Password;
            Port = webServer.Port;
            Prefix = webServer.Prefix;
            Started = webServer.Started;
            User = webServer.User;
            Active = webServer.Active;
            Group = webServer.Group;
        }


        public IEnumerable<ValuePropertyDescriptor> Properties
        {
            get
            {
                return _properties;
            }
        }

        public string User
        {
            get
            {
                // Returns the stored object's text; the descriptor starts with string.Empty.
                return _user.GetValue(null).ToString();
            }
            set
            {
                _user.SetValue(null, value);
            }
        }

        public bool Active
        {
            get
            {
                // The cast relies on the descriptor holding a bool, which createActivate starts as
                // false.
                return (bool) _activate.GetValue(null);
            }
            set
            {
                _activate.SetValue(null, value);
            }
        }

        public string Password
        {
            get
            {
                return _password.GetValue(null).ToString();
            }
            set
            {
                _password.SetValue(null, value);
            }
        }

        public int Port
        {
            get
            {
                return (int)_port.GetValue(null);
            }
            set
            {
                _port.SetValue(null, value);
            }
        }

        public string Prefix
        {
            get 
            {
                // Trims the stored prefix, adds a leading slash when it is missing, and writes the
                // result back, so reading changes the stored value. For example, " api " becomes
                // "/api", "/api" stays the same, and an empty prefix becomes "/".
                string result = _prefix.GetValue(null).ToString().Trim();
                if (!result.StartsWith(@"/"))
                {
                    result = @"/" + result;
                }
                _prefix.SetValue(null, result);
                return result;
            }            
            set
            {
                _prefix.SetValue(null, value);
            }
        }

        public bool Started
        {
            get
            {
                return (bool)_started.GetValue(null);
            }

            set
            {
                _started.SetValue(null, value);
            }
        }

        public Guid Group
        {
            get
            {
                // A null value means no group has been chosen yet, and it is reported as the root
                // group's id.
                object group = _group.GetValue(null);
                if (group ==null)
                {
                    return _grouConfigurationAdapter.GetRootGroup().Id;
                }

                // The descriptor holds a Group object, not a Guid, because its grid editor and
                // converter work on Group.
                Group selectedGroup = (Group)group;
                return selectedGroup.Id;
            }

            set
            {
                // An id the adapter does not resolve falls back to the root group.
                Group group = _grouConfigurationAdapter.GetGroupBy(value);
                if (group == null)
                {
                    group = _grouConfigurationAdapter.GetRootGroup();
                }

                _group.SetValue(null, group);
            }
        }

        private void createPropertyes(int order)
        {
            // The order numbers come out as activate 0, started 1, user 2, password 2, port 3,
            // prefix 4 and group 5, because user takes order without incrementing it.
            _activate = createActivate(order++);
            _started = createStarted(order++);
            _user = createUserName(order);
            _password = createPassword(order++);
            _port = createPort(order++);            
            _prefix = createPrefix(order++);
            _group = createGroup(order++);
           
            _properties.Add(_user);
            _properties.Add(_activate);
            _properties.Add(_password);
            _properties.Add(_port);
            _properties.Add(_prefix);
            _properties.Add(_started);
            _properties.Add(_group);
        }

        private ValuePropertyDescriptor createGroup(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_Group;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_Group;
            IList<Attribute> attribList = getAttributeList(name, order, description).ToList();
         
            // Adds a GroupSelectorEditor picker and a GroupConverter so the grid can edit and
            // display the stored Group object.
            attribList.Add(new EditorAttribute(typeof(GroupSelectorEditor),typeof(UITypeEditor)));
            attribList.Add(new TypeConverterAttribute(typeof(GroupConverter)));

            return new ValuePropertyDescriptor(name, string.Empty, attribList.ToArray());
        }

        /// <summary>
        /// Every descriptor gets the same category, so all seven share one grid section; each call
        /// builds a fresh array that callers may extend through ToList.
        /// </summary>
        private static Attribute[] getAttributeList(string displayName, int order, string description)
        {
            return new Attribute[] {
                new DisplayNameAttribute(displayName),
                new CategoryAttribute(StringResources.HostTypeDescriptor_WebServer_CategoryAttribute_Name),
                new PropertyOrderAttribute(order),
                new DescriptionAttribute(description)};
        }

       

        private ValuePropertyDescriptor createPassword(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_Password;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_Password;
            IList<Attribute> attribList = getAttributeList(name, order, description).ToList();
            // Marks the value as password text so the grid masks it.
            attribList.Add(new PasswordPropertyTextAttribute(true));
            return new ValuePropertyDescriptor(name, string.Empty, attribList.ToArray());
        }

        private ValuePropertyDescriptor createStarted(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_Started;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_Started;
            return new ValuePropertyDescriptor(name, false, getAttributeList(name, order, description));
        }

        private ValuePropertyDescriptor createActivate(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_Activate;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_Activate;
            return new ValuePropertyDescriptor(name, false, getAttributeList(name, order, description));
        }

        private ValuePropertyDescriptor createPrefix(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_Prefix;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_Prefix;
            return new ValuePropertyDescriptor(name, string.Empty, getAttributeList(name, order, description));
        }

        private ValuePropertyDescriptor createUserName(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_User;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_User;
            return new ValuePropertyDescriptor(name, string.Empty, getAttributeList(name, order, description));
            
        }

        private ValuePropertyDescriptor createPort(int order)
        {
            string name = StringResources.HostTypeDescriptor_WebServer_Port;
            string description = StringResources.HostTypeDescriptor_WebServer_Description_Port;
            // The port starts as int 0, which matches the int cast in the Port getter.
            return new ValuePropertyDescriptor(name, 0, getAttributeList(name, order, description));
        }
    }
}
