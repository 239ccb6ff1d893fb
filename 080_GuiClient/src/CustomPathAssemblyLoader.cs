using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GuiClient
{
    /// <summary>
    /// Загрузчик сборок, поддерживающий сторонние каталоги с ассамблами.
    /// </summary>
    class CustomPathAssemblyLoader
    {
        /// <summary>
        /// список сторонних путей
        /// </summary>
        private readonly List<string> _path;

        /// <summary>
        /// стек загрузки
        /// </summary>
        Stack<string> _loaderStack = new Stack<string>();

        /// <summary>
        /// конструктор: подписка на событие необходимости разрешения зависимостей
        /// </summary>
        public CustomPathAssemblyLoader(List<string> path)
        {
            _path = path;
            // Both handlers stay subscribed for the life of the application domain.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += new ResolveEventHandler(CurrentDomain_ReflectionOnlyAssemblyResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }


        /// <summary>
        /// в каком контексте загружать библиотеку: обычном или в "режиме отражения"
        /// </summary>
        enum LoadContext
        {
            ReflectionOnly,
            Common
        };

        /// <summary>
        /// откуда грузить сборку
        /// </summary>
        enum LoadSource
        {
            From,
            Just
        }

        /// <summary>
        /// поиск сборок. 
        /// Необходим для поиска зависимостей в сторонних путях
        /// </summary>
        /// <param name="an">имя сборки, содержащее параметры FullName</param>
        /// <param name="c">контекст регистрации сборки</param>
        /// <returns>загруженная сборка</returns>
        Assembly tryLoad(string an, LoadContext c)
        {
            Assembly res;

            // контроль на зацикливание
            lock (_loaderStack)
            {
                // Only an immediate repeat of the same name is refused; a request that resolves
                // itself again while loading returns null instead of recursing endlessly.
                if (_loaderStack.Count == 0 || !an.Equals(_loaderStack.Peek()))
                    _loaderStack.Push(an);
                else
                    return null;
            }

            try
            {
                // пробуем загрузить по данному имени
                return loadAssembly(an, LoadSource.Just, c);
            }
            catch (Exception e)
            {
                // Only the simple name is kept, so version and key from the request are not
                // checked when probing the folders.
                AssemblyName aName = new AssemblyName(an);
                foreach (string path in _path)
                {
                    try
                    {
                        // пробуем загрузить по частичному имени из указанных путей
                        string assemblyFullPath = Path.Combine(path, aName.Name) + ".dll";
                        // The first folder where "<Name>.dll" loads wins, in the order the paths
                        // were given.
                        return loadAssembly(assemblyFullPath, LoadSource.From, c);
                    }
                    catch { }
                }
                // Rethrowing with "throw e" resets the stack trace to this method.
                throw e;
            }
            finally
            {
                // Pop runs on every path except the early refusal, which pushed nothing.
                lock (_loaderStack)
                    _loaderStack.Pop();
            }
        }

        /// <summary>
        /// обработчик события необходимости разрешения зависимостей в обычном контексте
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        { 
            return tryLoad(args.Name, LoadContext.Common);
        }

        /// <summary>
        /// обработчик события необходимости разрешения зависимостей в контексте регистрации "для отражения"
        /// </summary>
        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {
            return tryLoad(args.Name, LoadContext.ReflectionOnly);
        }

        /// <summary>
        /// загрузка сборки
        /// </summary>
        /// <param name="a">имя или путь</param>
        /// <param name="s">источник имени сборки: указанный диапазон или уже готовый путь</param>
        /// <param name="c">контекст</param>
        /// <returns>загруженная сборка</returns>
        static Assembly loadAssembly(string a, LoadSource s, LoadContext c)
        {
            // The context must match the requesting event, because the reflection-only resolve
            // must return a reflection-only assembly.
            if (c == LoadContext.ReflectionOnly)
            {
                if (s == LoadSource.From)
                    return Assembly.ReflectionOnlyLoadFrom(a);
                return Assembly.ReflectionOnlyLoad(a);
            }
            else
            {
                if (s == LoadSource.From)
                    return Assembly.LoadFrom(a);
                return Assembly.Load(a);
            }
        }
    }
}
