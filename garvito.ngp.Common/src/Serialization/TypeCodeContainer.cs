using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
using TypeCode = omg.org.CORBA.TypeCode;

namespace garvito.ngp.Common.Serialization
{
    /// <summary>
    /// A list of CORBA types kept in XML by their repository ids (&lt;type&gt;IDL:...:1.0&lt;/type&gt;). Reading
    /// an id back finds the loaded type that carries it.
    /// </summary>
    public class TypeCodeContainer
    {
        private TypeCode[] _typeCodes = new TypeCode[0];

        public TypeCodeContainer()
        {
        }

        public TypeCodeContainer(TypeCode[] typeCodes)
        {
            _typeCodes = typeCodes;
        }

        [XmlIgnore]
        public TypeCode[] TypeCodes
        {
            get { return _typeCodes; }
        }

        [XmlElement("type")]
        public string[] RepositoryIds
        {
            get
            {
                string[] ids = new string[_typeCodes.Length];
                for (int i = 0; i < ids.Length; i++)
                {
                    ids[i] = _typeCodes[i].id();
                }
                return ids;
            }
            set
            {
                List<TypeCode> typeCodes = new List<TypeCode>();
                // Mono's XmlSerializer sets null for a list with no <type> element.
                foreach (string id in value ?? new string[0])
                {
                    typeCodes.Add(OrbServices.GetSingleton().create_tc_for_type(FindType(id)));
                }
                _typeCodes = typeCodes.ToArray();
            }
        }

        private static Type FindType(string repositoryId)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null)
                    {
                        continue;
                    }
                    foreach (RepositoryIDAttribute attribute in type.GetCustomAttributes(typeof(RepositoryIDAttribute), false))
                    {
                        if (attribute.Id == repositoryId)
                        {
                            return type;
                        }
                    }
                }
            }
            throw new ArgumentException("No loaded type has the repository id " + repositoryId);
        }
    }
}
