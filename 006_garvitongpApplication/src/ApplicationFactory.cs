/*
 * Scans an assembly for classes that carry NgpApplicationAttribute and implement
 * IApplicationFactory, and builds one through its public parameterless constructor. A class whose
 * attribute name equals the requested name is built at once, and its IsLicensed flag is reported
 * through the ref parameter. A class whose attribute has no name is kept as the fallback and is
 * built only when no exact match is found; isLicensed then stays false. If neither kind is found,
 * the method throws.
 */
using System;
using garvito.ngp.Common;
using System.Reflection;
using omg.org.CosNaming;
using garvito.ru.InfraServer;
using System.Runtime.Remoting;
using omg.org;

namespace garvito.ngp.Application {
    public static class ApplicationFactoryUtils {
        public static IApplicationFactory CreateFactory(Assembly assembly, string applicationName, ref bool isLicensed)
        {
            isLicensed = false;
          IApplicationFactory res = null;
          Type defaultType = null;
          // The scan stops at the first exact match, so classes after it are never checked for a
          // second unnamed attribute.
          foreach (Type t in assembly.GetTypes()) {
            object[] attrs = t.GetCustomAttributes(typeof(NgpApplicationAttribute), false);

            if (attrs.Length > 0) {
              foreach (Type it in t.GetInterfaces()) {
                if (it.Equals(typeof(IApplicationFactory))) {
                  foreach (NgpApplicationAttribute ngpAttr in attrs) {
                    if (ngpAttr.ApplicationName == applicationName) {
                      isLicensed = ngpAttr.IsLicensed;
                      res = (IApplicationFactory)t.GetConstructor(new Type[] { }).Invoke(new object[] { });
                      Utils.Log("Factory constructed {0}", t);
                      break;
                    }
                    else if (ngpAttr.ApplicationName == null) {
                      // Example: classes A [NgpApplication] and B [NgpApplication("x")]. A request
                      // for "x" builds B, while a request for "y" builds A. A second unnamed class
                      // seen before any exact match throws.
                      if (defaultType == null) {
                        defaultType = t;
                      }
                      else {
                        throw new ApplicationException("Duplicate default factory");
                      }
                    }
                  }
                  // Leaves the interface loop once IApplicationFactory is found, whether or not
                  // the name matched, and moves on to the next type.
                  break; // factory found
                }
              }
            }
            if (res != null) break; // exact factory found
          }
          if (res == null && defaultType != null) {
            res = (IApplicationFactory)defaultType.GetConstructor(new Type[] { }).Invoke(new object[] { });
          }
          if (res == null) {
            throw new ApplicationException("Factory not found");
          }
          return res;
        }
    }

    /// <summary>
    /// AllowMultiple is false, so each class has at most one such attribute and the inner loop over
    /// attrs runs at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple= false)]
    public class NgpApplicationAttribute : Attribute {
        private string applicationName;
        private bool isLicensed;

        public string ApplicationName {
            get { return applicationName; }
            set { applicationName = value; }
        }
        
        public bool IsLicensed {
            get { return isLicensed; }
            set { isLicensed = value; }
        }
        
        public NgpApplicationAttribute(string applicationName) {
            this.applicationName = applicationName;
        }

        /// <summary>
        /// Leaves ApplicationName null, which marks the class as the default factory.
        /// </summary>
        public NgpApplicationAttribute() {
        }
    }

}
