/*
 * Builds and caches, for each CORBA struct type code, a factory that wraps struct values into
 * IDescribedEvent objects. It does this by generating C# source for the wrapper classes and
 * compiling it at run time. The public entry points go through FindFactory, which registers the
 * type's key mapping and then either returns a cached factory or compiles a new one; RegisterTypes
 * instead compiles every missing type of a batch into one assembly. Three static maps are shared:
 * factories by repository id, key2type from a key type's id to the struct that owns it, and
 * generated WrappedStruct descriptions. key2type and generated are handed to
 * WrappedStruct.Generate, so each type is registered in key2type before it is compiled.
 */
using System;
using System.Collections.Generic;    
using System.IO;
using System.Reflection;
using System.CodeDom.Compiler;

using omg.org.CORBA;

using TypeCode = omg.org.CORBA.TypeCode;

namespace CommonNotification
{
    public static class DescribedEvent
    {
        /// <summary>
        /// Factories keyed by struct repository id; the dictionary is also the lock that serialises
        /// registration and compilation.
        /// </summary>
        static Dictionary<string,IDescribedEventFactory> factories=new Dictionary<string, IDescribedEventFactory>();
        /// <summary>
        /// Maps the repository id of the type of a struct's "id" member to that struct's type code;
        /// the first struct registered for a key type keeps the entry.
        /// </summary>
        static Dictionary<string, TypeCode> key2type=new Dictionary<string,TypeCode>();

		/// <summary>
		/// Overloads without an index converter pass null to the factory.
		/// </summary>
		public static IDescribedEvent CreateDescribedEvent(TypeCode tc)
        {
            return FindFactory(tc).CreateDescribedEvent(null);
        }

		public static IDescribedEvent DescribeEvent(TypeCode tc, object theEvent)
        {
            return FindFactory(tc).DescribeEvent(theEvent,null);
        }

        public static IDescribedEvent CreateDescribedEvent(TypeCode tc, IIndexConverter indexConverter)
        {
            return FindFactory(tc).CreateDescribedEvent(indexConverter);
        }

        public static IDescribedEvent DescribeEvent(TypeCode tc, object theEvent, IIndexConverter indexConverter)
        {
            return FindFactory(tc).DescribeEvent(theEvent,indexConverter);
        }



        /// <summary>
        /// Acts only on struct codes; other kinds are ignored without error. Any member named "id"
        /// in any case whose type WrappedStruct.IsKeyTypeCode accepts makes this struct the owner
        /// of that key type. Example: struct A has "Id" of alias K, so key2type[K's id] = A; a
        /// later struct B with an "id" of type K leaves the entry on A.
        /// </summary>
        private static void RegisterTypeCode(TypeCode tc)
        {
            if (tc.kind() == TCKind.tk_struct)
            {
                string id = tc.id();
                
                lock (key2type)
                {
                    for (int i = 0; i < tc.member_count(); i++)
                    {
                        if (tc.member_name(i).ToLower() == "id")
                        {
                            TypeCode idField = tc.member_type(i);
                            if (WrappedStruct.IsKeyTypeCode(idField) && !key2type.ContainsKey(idField.id()))
                            {
                                key2type.Add(idField.id(), tc);
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Registers keys for every given code first, then compiles factories only for ids not yet
		/// cached, all into one assembly, and caches them. Returns null when nothing new needed
		/// compiling; otherwise returns the newly loaded assembly.
		/// </summary>
		public static Assembly RegisterTypes(TypeCode[] tcs)
        {
            lock (factories)
            {
                foreach(TypeCode tc in tcs)
                {
                    RegisterTypeCode(tc);
                }

                List<TypeCode> lTcs = new List<TypeCode>();

                foreach(TypeCode tc in tcs)
                {
                    if (!factories.ContainsKey(tc.id()))
                    {
                        lTcs.Add(tc);
                    }
                }

                // The parameter now holds only the missing codes, so tcs[i] and zfactories[i]
                // refer to the same type.
                tcs = lTcs.ToArray();

                if (tcs.Length == 0)
                {
                    return null;
                }

                Assembly asm;

                IDescribedEventFactory[] zfactories = CreateFactory(tcs, out asm);

                for (int i = 0; i < tcs.Length; i++)
                {
                    factories.Add(tcs[i].id(), zfactories[i]);
                }

                return asm;
            }
        }

		/// <summary>
		/// Non-struct codes throw an ArgumentException with no message. Both lookup and compilation
		/// run under the factories lock, so concurrent callers cannot compile the same type twice.
		/// </summary>
		private static IDescribedEventFactory FindFactory(TypeCode tc)
        {
            if (tc.kind() != TCKind.tk_struct)
            {
                throw new ArgumentException();
            }

            lock (factories)
            {
                RegisterTypeCode(tc);

                string id = tc.id();
                IDescribedEventFactory res;

                if (factories.TryGetValue(id, out res))
                {
                    return res;
                }
                else
                {
                    Assembly asm;

                    // Compiles a single-type assembly on a cache miss; the assembly itself is not
                    // kept here.
                    res = CreateFactory(new TypeCode[] { tc }, out asm)[0];

                    factories.Add(id, res);
                    return res;
                }
            }
        }

        /// <summary>
        /// Set before the search runs, so the assembly lookup below happens at most once per
        /// process.
        /// </summary>
        static bool hibernateChecked=false;
        static Assembly hibernateAsm=null;

        /// <summary>
        /// Searches the assemblies already loaded in the current AppDomain for
        /// NHibernate.Mapping.Attributes. The result is cached even when it is null, so loading
        /// that assembly later has no effect.
        /// </summary>
        private static Assembly NHibernateAssembly
        {
            get
            {
                lock (typeof(DescribedEvent))
                {
                    if (!hibernateChecked)
                    {
                        hibernateChecked=true;                    
                        Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                        foreach (Assembly asm in asms)
                        {
                            if (asm.FullName.Contains("NHibernate.Mapping.Attributes,"))
                            {
                                hibernateAsm = asm;
                                break;
                            }
                        }
                    }
                    return hibernateAsm;                
                }
            }
        }

        /// <summary>
        /// WrappedStruct descriptions by repository id, kept across compilations; an entry whose
        /// Assembly is still null has not been compiled yet.
        /// </summary>
        static Dictionary<string, WrappedStruct> generated=new Dictionary<string,WrappedStruct>();

        /// <summary>
        /// Writes a single source text: using directives, class bodies for every not-yet-compiled
        /// WrappedStruct, then one factory class per requested code, whose type name WriteFactory
        /// returns. It compiles that text to an assembly file, logs the source and any errors,
        /// loads the assembly, marks the pending structs as compiled into it, and creates each
        /// factory through its parameterless constructor. If loading fails, res_asm is null and an
        /// empty array is returned.
        /// </summary>
        private static IDescribedEventFactory[] CreateFactory(TypeCode[] tcs, out Assembly res_asm)
        {
            CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");

            string source;

            List<Assembly> requiredAssemblies = new List<Assembly>();
            
            requiredAssemblies.Add(typeof(IDescribedEventFactory).Assembly);
            requiredAssemblies.Add(typeof(System.ComponentModel.CategoryAttribute).Assembly);
            requiredAssemblies.Add(typeof(System.Windows.Forms.Design.FileNameEditor).Assembly);
            requiredAssemblies.Add(typeof(System.Drawing.Design.UITypeEditor).Assembly);
            requiredAssemblies.Add(typeof(OrbServices).Assembly);
            requiredAssemblies.Add(typeof(global::garvito.ngp.Common.Utils).Assembly);	
			requiredAssemblies.Add(typeof(global::garvito.ru.Notification.DateTime).Assembly);	

            var hibAsm = NHibernateAssembly;

            // The NHibernate reference, the DB alias and the flag passed to WriteClass appear only
            // when that assembly was found.
            if (hibAsm != null)
            {
                requiredAssemblies.Add(hibAsm);
            }


            string[] rCh = new string[tcs.Length];

            using (StringWriter sw = new StringWriter())
            {
                sw.WriteLine("using System;");
                sw.WriteLine("using System.IO;");
                sw.WriteLine("using System.Collections.Generic;");                
                sw.WriteLine("using System.Reflection;");
                sw.WriteLine("using System.ComponentModel;");
                sw.WriteLine("using System.ComponentModel.Design;");
                sw.WriteLine("using System.Windows.Forms.Design;");
                sw.WriteLine("using System.Drawing.Design;");
                sw.WriteLine("using CommonNotification;");
                sw.WriteLine("using CORBA = omg.org.CORBA;");

                if (hibAsm != null)
                {
                    sw.WriteLine("using DB = NHibernate.Mapping.Attributes;");    
                }

                for (int i = 0; i < tcs.Length; i++)
                {
                    TypeCode tc = tcs[i];
                    if (!generated.ContainsKey(tc.id()))
                    {
                        WrappedStruct ws = new WrappedStruct(tc);
                        // Generate receives the shared maps and the reference list, so it runs
                        // before the reference paths are collected below.
                        ws.Generate(key2type, generated, requiredAssemblies);
                    }
                }
                foreach (WrappedStruct ws in generated.Values)
                {
                    // Classes already compiled by an earlier call are not written again.
                    if (ws.Assembly == null)
                    {
                        ws.WriteClass(sw,hibAsm!=null);
                    }
                }
                for (int i = 0; i < tcs.Length; i++)
                {
                    WrappedStruct ws = generated[tcs[i].id()];
                    rCh[i] = ws.WriteFactory(sw);
                }

                source = sw.ToString();
            }
            // The compiler takes references as file paths, read here from each assembly's
            // Location.
            string[] assemblySourcesPaths = new string[requiredAssemblies.Count];
            for (int i = 0; i < assemblySourcesPaths.Length; i++)
            {
                assemblySourcesPaths[i] = requiredAssemblies[i].Location;
            }

            CompilerParameters compilerparams = new CompilerParameters(assemblySourcesPaths);
            
            compilerparams.GenerateExecutable = false;
            // The output goes to a file, which is why it is later loaded with LoadFrom using
            // PathToAssembly.
            compilerparams.GenerateInMemory = false;



            CompilerResults results = provider.CompileAssemblyFromSource(compilerparams, source);

            var sourceLines = source.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            for (int i = 0; i < sourceLines.Length; i++ )
            {
                // Appends a 1-based line marker to each logged line so the line numbers in
                // compiler errors can be matched to the source.
                sourceLines[i] += "// #" + (i + 1);
            }

            garvito.ngp.Common.Logging.Log.Info(
                    "Source text:{2}{0}{2}Assemplies:{2}- {1}",
                    string.Join(Environment.NewLine,sourceLines),
                    string.Join(Environment.NewLine+"- ",assemblySourcesPaths),
                    Environment.NewLine
                );

            garvito.ngp.Common.Logging.Log.Info(
                    "Error(s): {0}",
                    results.Errors.Count
                );

            foreach (CompilerError err in results.Errors)
            {
                garvito.ngp.Common.Logging.Log.Error(err.ToString());
            }

            // Any exception thrown while loading or marking is caught here and produces the empty
            // result.
            try
            {
                res_asm = Assembly.LoadFrom(results.PathToAssembly);

                foreach (WrappedStruct st in generated.Values)
                {
                    if (st.Assembly == null)
                    {
                        st.Assembly = res_asm;
                    }
                }
            }
            catch (Exception)
            {
                res_asm = null;
                return new IDescribedEventFactory[0];
            }

            IDescribedEventFactory[] res = new IDescribedEventFactory[tcs.Length];

            for (int i = 0; i < rCh.Length; i++)
            {
                Type factoryType = res_asm.GetType(rCh[i]);

                // Every generated factory type must have a public parameterless constructor; its
                // rCh entry gives the type name.
                res[i] = (IDescribedEventFactory)factoryType.GetConstructor(new Type[] { }).Invoke(new object[] { });
            }

            return res;
        }
    }
}
