/*
 * Localizes WinForms containers and string resources at run time from satellite assemblies found
 * at <resource folder>\<Program.CurrentLanguage>\<ResourceName>.resources.dll. getResource loads
 * that assembly and builds a ResourceManager for a given type. LocalizeForm walks a form's type
 * hierarchy and copies resource values into the form's properties and into the properties of each
 * field's object. LocalizeResource and getStrResource apply the same lookup to a resources class,
 * and errors are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using Setup.Properties;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Setup.LocalizationForm
{
	public class LocalizableForm
	{
		private string PathToResourceFolder;
		private string ResourceName;
		
		public Assembly LoadAssembly(string cultureName)
		{
			// LoadFile throws when the file is absent, and the callers catch it. Example: folder
			// "Res", culture "ru" and name "Setup" give "Res\ru\Setup.resources.dll".
			return Assembly.LoadFile(Path.Combine(Path.Combine(PathToResourceFolder, cultureName), ResourceName + ".resources.dll"));
		}

		public string FormatResourceString(string appname, string locate, CultureInfo cultire)
		{
			// Example: ("Setup", "Forms", ru-RU culture) gives "Setup.Forms.ru-RU".
			return string.Format("{0}.{1}.{2}", appname, locate, cultire.Name);
		}
		
		Dictionary<ContainerControl,CultureInfo> formArray = new Dictionary<ContainerControl, CultureInfo>();

		public LocalizableForm(string processname, string pathToResourceFolder)
		{
			PathToResourceFolder = pathToResourceFolder;
			ResourceName = processname;
		}
		
		public LocalizableForm(string pathToResourceFolder)
		{
			PathToResourceFolder = pathToResourceFolder;
			string processname;
			processname = Process.GetCurrentProcess().MainModule.ModuleName;
			// The module name must contain ".exe", otherwise IndexOf returns -1 and Substring
			// throws; "Setup.exe" yields "Setup".
			ResourceName = processname.Substring(0, processname.IndexOf(".exe"));
		}
		
		public void Add(ContainerControl form, CultureInfo cultureInfo)
		{
			// Dictionary.Add throws on a form that is already registered.
			formArray.Add(form, cultureInfo);
		}
		
		public void Remove(ContainerControl form)
		{
			formArray.Remove(form);
		}
		
		public void LocalizeForm(ContainerControl form)
		{
			try
			{
				// Goes from the most derived type up to System.Object, so fields declared in each
				// base class are matched too. An exception at any level skips the remaining
				// levels.
				for (Type t = form.GetType(); t!=null; t=t.BaseType)
				{
					apply(form, getResource(t), t);
				}
			}
			catch (Exception ex)
			{
				Error(ex);
				return;
			}
		}
		
		public void LocalizeResource(Type resType)
		{
			try
			{
				// Overwrites the type's non-public static "resourceMan" field, so lookups through
				// that class then use the satellite manager, or null when no satellite resource
				// exists.
				resType.GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, getResource(resType));
			}
			catch (Exception ex)
			{
				Error(ex);
			}
		}
		
		public void Error(Exception e)
		{
            Log.Error(e, "");
		}
		
		private ResourceManager getResource(Type type)
		{
			Assembly asm = LoadAssembly(Program.CurrentLanguage);
			// Example: type Setup.MainForm and language "ru" give base name "Setup.MainForm.ru",
			// which is used only if "Setup.MainForm.ru.resources" is embedded.
			string s = type.FullName+"."+Program.CurrentLanguage;
			if (asm.GetManifestResourceInfo(s+".resources")!=null)
				return new ResourceManager(s, asm);
			else
				return null;
		}
		
		public string getStrResource(string strName)
		{
			string strRes="";
			try
			{
				// A null manager from getResource throws here, and that is logged as a warning.
				strRes = getResource(typeof(Resources)).GetString(strName);
			}
			catch (Exception ex)
			{
                Log.Warn(ex, "Unable to get string resource " + strName + ". Culture: " + Program.CurrentLanguage + ".");
			}
			// Both an exception and an empty satellite string fall back to the default resources.
			if (string.IsNullOrEmpty(strRes))
			    strRes = Resources.ResourceManager.GetString(strName);
			return strRes;
		}
		
		private void apply(ContainerControl form, ResourceManager resource, Type type)
		{
			applyFields(form, resource, type);
			applyProperties(form, null, resource, type);
		}
		
		private void applyFields(object o, ResourceManager resource, Type type)
		{
			if (o!=null && resource!=null && type!=null)
			{
				FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

				foreach(FieldInfo fi in fields)
				{
					// Each field's value gets the key prefix "<field name>.", so field button1 is
					// matched against keys such as "button1.Text".
					applyProperties(fi.GetValue(o), fi.Name + ".",resource, null);
				}
			}
		}
		
		private void applyProperties(object o, string strBase, ResourceManager resource, Type type)
		{
			if (o != null && resource != null)
			{
				if (type == null) type = o.GetType();
				// Properties of the form itself use the prefix "$this.".
				string strParam = string.IsNullOrEmpty(strBase) ? "$this." : strBase;
				
				foreach(PropertyInfo pi in type.GetProperties())
				{
					object newval = resource.GetObject(strParam + pi.Name);
					
					if (newval != null)
					{
						MethodInfo clear = pi.PropertyType.GetMethod("Clear");
						// A property counts as a collection when its type has Clear() and an Add
						// overload taking the found value's type.
						MethodInfo add = pi.PropertyType.GetMethod("Add",new Type[]{newval.GetType()});
						
						if (clear != null && add!=null)
						{
							object val = pi.GetValue(o, null);
							if (val!=null)
							{
							    clear.Invoke(val, null);
							    
							    // Items come from keys Name, Name1, Name2 and so on until one is
							    // missing, e.g. "comboBox1.Items", then "comboBox1.Items1".
							    int i = 1;
							    while (newval!=null)
							    {
								    add.Invoke(val, new object[]{newval});
								    newval = resource.GetObject(strParam + pi.Name + i.ToString());
								    i++;
							    }
							}
						}
						else
						{
							pi.SetValue(o, newval, null);
							// On the top level strBase is null, so the children of a form property
							// "Font" are looked up as "Font.<name>", without "$this.".
							applyProperties(newval, strBase + pi.Name + ".", resource, null);
						}
					}
				}
			}
		}
	}
}
